// Scene "Main": a new game plays its intro into the tutorial; a save made from the pause menu
// loads back through the "Load" scene.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MainTests : Play
    {
        void NewGame()
        {
            SaveSystem.savePath = null;
            GameplayManager.playerName = "Tester";
            Engine.LoadNow("Main");
        }

        [Fact]
        public void NewGamePlaysTheIntroIntoTheTutorial()
        {
            NewGame();
            Do("wait 2");
            Assert.DoesNotContain("HUD/", Screen());
            Do("wait 8");
            string screen = Screen();
            Assert.Contains("Canvas/HUD/HealthText \"100 / 100\"", screen);
            Assert.Contains("Canvas/HUD/CurrentQuest/QuestName \"Awakening\"", screen);
            Assert.Contains("Tutorial/Start01/Text", screen);
            Assert.DoesNotContain("Tutorial/Start02/Text", screen);
            Assert.False(PlayerController.instance.canMove);
        }

        [Fact]
        public void ASaveFromThePauseMenuLoadsBack()
        {
            NewGame();
            Do("wait 15", "press Escape", "click NewSave", "frames 2");
            string file = Directory.GetFiles(Path.Combine(dataDir, "Saves")).Single();
            var saved = JsonUtility.FromJson<DataContainer>(File.ReadAllText(file));
            Assert.Equal("Tester", saved.saveInfo.playerName);
            Assert.Equal(98, saved.playerData.hunger);

            Do("wait 8", "press Escape");
            Assert.Equal(97, PlayerStats.instance.currentHunger);
            Assert.Contains("LoadList/SaveSlot(Clone)/Description \"Tester ", Screen());
            Do("click LoadList/SaveSlot(Clone)", "wait 5");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Equal(file, SaveSystem.savePath);
            Assert.Equal(98, PlayerStats.instance.currentHunger);
            Assert.True(PlayerController.instance.canMove);
        }
    }
}
