// Scene "Main": a new game plays its intro into the tutorial; a save made from the pause menu
// loads back through the "Load" scene.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the main scene from a fresh start and through a full save-and-load round trip. The
    /// intro test loads Main without skipping the intro and checks the HUD and the first tutorial
    /// window once it has played. The save test builds up state by taking and using items, saves
    /// from the pause menu, overwrites the same slot, loads it from the load list, and then loads
    /// an edited file to show that saves with changed contents still load. Saves are read back as
    /// DataContainer JSON from the Saves folder under dataDir.
    /// </summary>
    public class MainTests : Play
    {
        /// <summary>A new game as "Tester", its intro left to play (NewGame also skips it).</summary>
        void StartIntro()
        {
            // The name is set before the scene loads so that the new game picks it up.
            GameplayManager.playerName = "Tester";
            Engine.LoadNow("Main");
        }

        [Fact]
        public void NewGamePlaysTheIntroIntoTheTutorial()
        {
            StartIntro();
            // Two seconds in, the intro still hides the HUD.
            Do("wait 2");
            Assert.DoesNotContain("HUD/", Screen());
            // After ten seconds the HUD and the first tutorial window are shown, and movement
            // stays locked until the window is dismissed.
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
            foreach (var item in new[] { "Helmet", "BackpackLamp", "SmallMeal" }) Do("hover World/" + item, "press E");
            // A right click on slots 0 and 1 wears the helmet and the lamp, so the meal is the
            // only stack left in the inventory.
            Do("click Inventory/Slots/Slot0 right", "click Inventory/Slots/Slot1 right", "hold W", "wait 1", "release W", "wait 6", "press Escape");
            // Escape pauses the game by setting timeScale to zero.
            Assert.Equal(0, Time.timeScale);
            Do("click NewSave", "frames 2");
            string file = Directory.GetFiles(Path.Combine(dataDir, "Saves")).Single();
            var saved = JsonUtility.FromJson<DataContainer>(File.ReadAllText(file));
            Assert.Equal(("Tester", 98), (saved.saveInfo.playerName, saved.playerData.hunger));
            // The ids of the help messages already shown are saved in order.
            Assert.Equal(new[] { 1, 2 }, saved.displayedGuiMessages);

            // Over the same slot, after a walk; then the player eats and walks on before loading it.
            Do("wait 8", "hold D", "wait 1", "release D", "press Escape");
            Assert.Equal(97, PlayerStats.instance.currentHunger);
            // Clicking the existing slot overwrites that save instead of adding a file, which
            // OnlySave confirms.
            Do("click SaveList/SaveSlot(Clone)", "frames 2");
            saved = OnlySave();
            Assert.True(Vector3.Distance(PlayerController.instance.transform.position, saved.playerData.position) < 0.05f);
            // Eating and walking after the save change the state, and loading the save has to undo
            // those changes.
            Do("wait 1", "click Inventory/Slots/Slot0 right", "hold D", "wait 1", "release D", "press Escape");
            Assert.Contains("LoadList/SaveSlot(Clone)/Description \"Tester ", Screen());
            Do("click LoadList/SaveSlot(Clone)", "wait 5");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Assert.Equal(file, SaveSystem.savePath);
            Assert.True(PlayerController.instance.canMove);
            var position = PlayerController.instance.transform.position;
            Assert.Equal((saved.playerData.position.x, saved.playerData.position.z), (position.x, position.z));
            // Hunger is back to the saved 97, not the value left after eating.
            Assert.Equal(97, PlayerStats.instance.currentHunger);
            Assert.Equal("Small Meal 3", string.Join(" ", Inventory.instance.items.Select(i => i.item.name + " " + i.amount)));
            Assert.Equal((5, "Backpack Lamp"), (PlayerArmor.instance.defense, PlayerBackpackExtensions.instance.backpackInventory.items.Single().item.name));
            // The loaded time may run ahead of the saved time by at most five seconds, expressed
            // as a fraction of gameDayTime.
            Assert.InRange(DayNightCycle.instance.currentTime - saved.currentTime.time, 0, 5 / DayNightCycle.gameDayTime);
            Assert.Null(GameObject.Find("World/Helmet"));

            // A save made before a quest was added, naming a camp no longer there, loads whole.
            saved.questContainer.questsData.RemoveAt(0);
            // Camp id 99 matches no camp in the scene.
            saved.craftingContainer.activeBases.Add(99);
            // The added message id has to reach the loaded help list, giving 1, 2 and 3.
            saved.displayedGuiMessages.Add(3);
            File.WriteAllText(file, JsonUtility.ToJson(saved));
            Do("press Escape", "click LoadList/SaveSlot(Clone)", "wait 5");
            Assert.Equal(new[] { 1, 2, 3 }, HelpNotification.instance.displayedMessages);

            // Delete on the load list removes both the file and its slot.
            Do("press Escape", "click LoadList/SaveSlot(Clone)/Delete", "frames 1");
            Assert.Empty(Directory.GetFiles(Path.Combine(dataDir, "Saves")));
            Assert.DoesNotContain("LoadList/SaveSlot(Clone)", Screen());
        }
    }
}
