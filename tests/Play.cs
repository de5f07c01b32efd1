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

        /// <summary>Closes the intro's two tutorial windows by holding Skip.</summary>
        protected void SkipIntro() => Do("wait 5", "hold Space", "wait 1", "release Space", "wait 1", "hold Space", "wait 1", "release Space");

        /// <summary>A new game as "Tester" at the given level, past its intro and its two tutorial windows.</summary>
        protected void NewGame(DifficultyLevel level = DifficultyLevel.Normal)
        {
            (GameplayManager.playerName, GameplayManager.currentDifficultyLevel) = ("Tester", level);
            Engine.LoadNow("Main");
            SkipIntro();
        }

        protected static Transform Player => PlayerController.instance.transform;

        /// <summary>Puts an item (a Resources path) into the inventory, undamaged.</summary>
        protected static void Give(string item, int amount = 1) => Inventory.instance.AddItemToInventory(Resources.Load<Item>(item), amount, 100);

        /// <summary>The inventory, slot by slot: "slot:namexamount".</summary>
        protected static string Items() => string.Join(" ", Inventory.instance.items.OrderBy(i => i.slotID).Select(i => i.slotID + ":" + i.item.name + "x" + i.amount));

        /// <summary>A notice shown now or waiting for its turn.</summary>
        protected static bool Noticed(string text) => Notification.instance.notificationText.text == text || Notification.instance.messages.Any(m => m.text == text);

        /// <summary>The one save in the data folder.</summary>
        protected DataContainer OnlySave() => JsonUtility.FromJson<DataContainer>(File.ReadAllText(Directory.GetFiles(Path.Combine(dataDir, "Saves")).Single()));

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
