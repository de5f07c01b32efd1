// The base of every test: a fresh game started as the host starts it, with its own data folder,
// driven by the host's commands.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class Play : IDisposable
    {
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter output = new StringWriter();
        protected Session session;

        protected Play()
        {
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir);
            UnityEngine.Debug.output = TextWriter.Null;
            // As in a fresh process: the game's statics hold their initial values.
            GameplayManager.currentDifficultyLevel = DifficultyLevel.Normal;
            GameplayManager.isLocked = false;
            GameplayManager.playerName = "ScrapGuy";
            LanguageManager.lang = "en";
            PlayerStats.deathType = DeathType.None;
            SaveSystem.savePath = null;
            session = new Session(output);
        }

        /// <summary>Runs host commands, one a line.</summary>
        protected void Do(params string[] commands)
        {
            foreach (var c in commands) session.Run(c);
        }

        /// <summary>What `show` prints now.</summary>
        protected string Screen()
        {
            output.GetStringBuilder().Clear();
            session.Run("show");
            return output.ToString();
        }

        protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
        protected static GameObject At(string path) => Session.Find(path);

        public void Dispose()
        {
            var errors = Engine.errors.ToArray();
            Engine.Reset();
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
            Assert.True(errors.Length == 0, "game code threw: " + string.Join("\n", errors.Select(e => e.ToString())));
        }
    }
}
