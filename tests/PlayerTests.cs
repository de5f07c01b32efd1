// Scene "Main": the player moves, reads the tutorial, survives, sees the day go by,
// picks up, arranges and uses items, and opens the player menu.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays the main scene through the player's own controls: movement and camera, footsteps,
    /// tutorial windows, hunger and oxygen, the day cycle, pick-ups, inventory and chest handling,
    /// item use and the player menu. Most tests start from NewGame and reach places by holding keys
    /// for set times, so the distances and timings in the asserts depend on the player's speeds.
    /// Take picks up named World objects by hovering them and pressing E, and the inventory is
    /// compared as text of slot, name and amount. Several tests set hunger, oxygen or the time of
    /// day directly to reach a state quickly.
    /// </summary>
    public class PlayerTests : Play
    {
        /// <summary>
        /// Items are taken in the order given, so they fill the slots in that order.
        /// </summary>
        void Take(params string[] items)
        {
            foreach (var i in items) Do("hover World/" + i, "press E");
        }

        [Fact]
        public void MoveRunAutoRunAndTheCameraFollowsTurnsAndZooms()
        {
            NewGame();
            var cam = Camera.main.transform;
            // walked is read as the absolute z, so the player starts at z zero.
            Do("hold W", "wait 2", "release W", "wait 1");
            float walked = Player.position.z;
            var dust = Player.GetComponent<PlayerFootsteps>().forestRunParticle;
            Do("hold LeftShift", "hold W", "wait 2");
            // The run dust plays only while the player is running.
            Assert.True(dust.isPlaying);
            Do("release W", "release LeftShift", "wait 1");
            Assert.False(dust.isPlaying);
            float ran = Player.position.z - walked;
            Assert.InRange(walked, 3, 4);
            // Over the same two seconds, running covers about twice the walking distance.
            Assert.InRange(ran, 6, 7.5f);
            // The camera sits 12 units away at a 77 degree tilt, so on z it trails the player by
            // 12 times cos 77 degrees, about 2.7 units.
            Assert.Equal(Player.position.z - 12 * Mathf.Cos(77 * Mathf.Deg2Rad), cam.position.z, 2);

            // R turns on auto-run, which covers a running distance without Shift being held.
            Do("press R", "hold W", "wait 2", "release W", "wait 1");
            Assert.True(PlayerController.instance.constantRun);
            Assert.InRange(Player.position.z - walked - ran, 6, 7.5f);
            // The AutoRun button on the HUD turns it off again.
            Do("click AutoRun", "frames 1");
            Assert.False(PlayerController.instance.constantRun);

            // After X and Z the camera is turned to 45 degrees, the compass matches it, and the
            // camera is about 11 units away.
            Do("press X", "wait 1", "press Z", "wait 2");
            Assert.Equal(45, cam.eulerAngles.y, 2);
            Assert.Equal(45, ThirdPersonCamera.instance.compassPointer.rectTransform.eulerAngles.z, 2);
            Assert.Equal(11, Vector3.Distance(cam.position, Player.position), 1);
            var before = Player.position;
            Do("hold W", "wait 1", "release W");
            var moved = Player.position - before;
            // With the camera at 45 degrees, W moves the player equally along x and z.
            Assert.True(moved.x > 1 && Mathf.Abs(moved.x - moved.z) < 0.1f, "W leads along the turned camera: " + moved);
        }

        [Fact]
        public void FootstepsSoundTheGroundUnderThePlayerAndPrintTheDesertSand()
        {
            NewGame();
            var (footsteps, audio) = (Player.GetComponent<PlayerFootsteps>(), Player.GetComponent<AudioSource>());
            // Footprints are counted as spawned Footprint(Clone) objects.
            int Prints() => Object.FindObjectsOfType<Transform>().Count(t => t.name == "Footprint(Clone)");
            Do("hold W", "wait 2", "release W");
            Assert.Contains(audio.lastOneShot, footsteps.grassFootsteps);
            // Clearing lastOneShot shows that standing still plays no further step sound.
            audio.lastOneShot = null;
            Do("wait 2");
            Assert.Null(audio.lastOneShot);
            Assert.Equal(0, Prints());
            // South over the desert's border.
            Do("hold LeftShift", "hold S", "wait 10", "release S", "release LeftShift");
            // Ten seconds of running south crosses into the desert biome.
            Assert.Equal(BiomeType.Desert, DayNightCycle.instance.currentBiome);
            Assert.Contains(audio.lastOneShot, footsteps.sandFootsteps);
            // Sand leaves footprints where grass left none.
            Assert.True(Prints() > 0);
        }

        [Fact]
        public void TutorialWindowsQueueCloseByHoldingSkipAndShowOnce()
        {
            // The scene is loaded without skipping the intro, so the tutorial windows appear.
            Engine.LoadNow("Main");
            Do("wait 5");
            Assert.Contains("Tutorial/Start01/Text", Screen());
            // Ten taps of Space do not close the window, because it has to be held.
            Do("press Space 10", "frames 2");
            Assert.Contains("Tutorial/Start01/Text", Screen());
            Assert.False(PlayerController.instance.canMove);
            // A one-second hold closes the first window, and the second one takes its place.
            Do("hold Space", "wait 1", "release Space", "wait 1");
            string screen = Screen();
            Assert.DoesNotContain("Tutorial/Start01/Text", screen);
            Assert.Contains("Tutorial/Start02/Text", screen);
            Do("hold Space", "wait 1", "release Space");
            // Movement stays locked until the tutorial queue is empty.
            Assert.True(PlayerController.instance.canMove);

            // The trigger at the valley's edge shows its window on entry, once.
            Do("hold LeftShift", "hold W", "wait 8", "release W", "release LeftShift");
            Assert.Contains("Tutorial/Oxygen/Text \"There is no oxygen down there", Screen());
            Assert.False(PlayerController.instance.canMove);
            Do("hold Space", "wait 1", "release Space", "hold S", "wait 3", "release S", "hold W", "wait 3", "release W");
            Assert.DoesNotContain("Tutorial/Oxygen", Screen());
            // Walking back across the trigger added no entry, so each message is recorded once.
            Assert.Equal(new[] { 1, 2, 10 }, HelpNotification.instance.displayedMessages);
        }

        [Fact]
        public void HungerAndOxygenFollowTheDifficultyWarnAndDeathLeadsToDead()
        {
            // On Hard, hunger goes from 16 down to 14 in 10.5 seconds.
            NewGame(DifficultyLevel.Hard);
            var stats = PlayerStats.instance;
            stats.currentHunger = 16;
            Do("wait 10.5");
            Assert.Equal(14, stats.currentHunger);
            // At 14 hunger the player shows a warning about food.
            Assert.Equal("I need something to eat", PlayerNotification.instance.messageText.text);
            Assert.Contains("HUD/HungerText \"14 / 100\"", Screen());
            string Icon(int i) => At("HUD/Hunger/Hunger" + i).GetComponent<RawImage>().texture.name;
            Assert.Equal(("emptyCarrot", "halfCarrot", "fullCarrot"), (Icon(0), Icon(8), Icon(9)));

            // Easy, chosen in the pause menu; down in the valley, below the oxygen line.
            Do("press Escape", "click SettingsButton", "pick Difficulty/Dropdown 1", "press Escape");
            // This walk reaches the oxygen trigger, its window is closed by holding Space, and
            // three more seconds take the player below the oxygen line.
            Do("hold LeftShift", "hold W", "wait 8", "release W", "hold Space", "wait 1", "release Space", "hold W", "wait 3", "release W", "release LeftShift", "wait 1.5");
            var (hunger, oxygen) = (stats.currentHunger, stats.currentOxygen);
            Do("wait 10.5");
            // On Easy, over the same 10.5 seconds, hunger drops by 1 and oxygen by 7.
            Assert.Equal((hunger - 1, oxygen - 7), (stats.currentHunger, stats.currentOxygen));
            Assert.True(stats.oxygenAlert.GetBool("ShowAlert"));
            Assert.Contains($"HUD/OxygenText \"{oxygen - 7} / 100\"", Screen());

            // Oxygen set to 2 runs out well within the next wait.
            stats.currentOxygen = 2;
            // "Dead" switches in only once the fade has played over it.
            Do("wait 5.5");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            // By eight seconds the Dead scene is active, and the death is recorded as caused by
            // oxygen.
            Do("wait 2.5");
            Assert.Equal(DeathType.Oxygen, PlayerStats.deathType);
            Assert.Equal("Dead", SceneManager.GetActiveScene().name);
            // The difficulty is static, so it is set back to Normal to keep later tests from
            // starting on Easy.
            GameplayManager.currentDifficultyLevel = DifficultyLevel.Normal;
        }

        [Fact]
        public void TheDayAdvancesTheLightsFollowAndANewDayAutosaves()
        {
            NewGame();
            Take("BackpackLamp");
            // The lamp is worn from slot 0 so that it becomes the player light.
            Do("click Inventory/Slots/Slot0 right", "frames 1");
            var light = LightManager.instance.playerLight;
            DayNightCycle.instance.time = 900;
            Do("frames 2");
            // At time 900 the lamp is lit with intensity 3 and range 18.
            Assert.Equal((true, 3f, 18f), (light.enabled, light.intensity, light.range));

            // The time is set one second short of the end of the day, so two seconds later day 2
            // has begun and the lamp is off.
            DayNightCycle.instance.time = 1199;
            Do("wait 2");
            Assert.Equal(2, DayNightCycle.instance.day);
            Assert.Contains("HUD/Day/NextDay \"Day 2\"", Screen());
            Assert.Equal("Digit2 Digit0 Digit0", string.Join(" ", DayCounter.instance.daysParent.GetComponentsInChildren<RawImage>().Select(i => i.texture.name)));
            Assert.False(light.enabled);

            // The autosave waits until half a minute after the scene started.
            Assert.False(Directory.Exists(Path.Combine(dataDir, "Saves")));
            // Twenty-five more seconds pass the half-minute mark, after which the autosave for the
            // new day is written.
            Do("wait 25");
            var saved = OnlySave();
            Assert.True(saved.saveInfo.autosave);
            Assert.Equal(2, saved.currentTime.day);
            // The save holds exactly one backpack item.
            Assert.Equal(501, saved.backpackItems.Single().itemID);
        }

        [Fact]
        public void ItemsArePickedUpWithTheirNoticesAndFoundByRadarAndF()
        {
            NewGame();
            Do("hover World/Axe", "frames 1");
            Assert.Contains("HoverLabel \"Axe\"", Screen());
            // Hovering shows the label and also turns on the item's outline.
            Assert.True(At("World/Axe").GetComponent<Outline>().enabled);
            Do("press E", "frames 1");
            Assert.Contains("Notification/Window/Text \"+1 Axe\"", Screen());
            Assert.Null(GameObject.Find("World/Axe"));

            // The radar, held in the hand, outlines nearby pick-ups while the right button is held.
            Take("Radar");
            // Alpha2 selects the radar's hotbar slot.
            Do("press Alpha2", "hold Mouse1", "wait 1");
            Assert.True(At("World/Wood").GetComponent<Outline>().enabled && At("World/Scrap").GetComponent<Outline>().enabled);
            Do("release Mouse1", "frames 1");
            Assert.False(At("World/Wood").GetComponent<Outline>().enabled);
            // F also outlines nearby items, but only while it is held.
            Do("hold F", "frames 1");
            Assert.True(At("World/Helmet").GetComponent<Outline>().enabled);
            Do("release F", "frames 1");
            Assert.False(At("World/Helmet").GetComponent<Outline>().enabled);

            // Walking over the wood takes it; from afar, E only says it is too far.
            Do("hold W", "wait 4", "release W");
            // Four seconds of walking north pass over the wood, which is taken without pressing E.
            Assert.Equal("0:Axex1 1:Radarx1 2:Woodx5", Items());
            Do("hover World/Scrap", "press E", "wait 2.5");
            Assert.Contains("Notification/Window/Text \"Too Far!\"", Screen());
            // From too far away, E leaves the scrap pile with all 30 units.
            Assert.Equal(30, At("World/Scrap").GetComponent<TakeItem>().itemPackage.amount);
        }

        [Fact]
        public void HotbarDragAndDropSplitMergeRestackAndDropOnTheGround()
        {
            NewGame();
            Take("Axe", "Radar", "Scrap");
            // The 30 units of scrap land as 20 and 10 in two slots.
            Assert.Equal("0:Axex1 1:Radarx1 2:Scrapx20 3:Scrapx10", Items());
            Do("press Alpha3", "frames 1");
            Assert.Equal((2, "Scrap"), (PlayerInventoryNavigation.instance.selectedSlotID, EquipItem.instance.currentItem.name));
            // Scrolling down moves the selection to the next slot.
            Do("scroll -1", "frames 1");
            Assert.Equal(3, PlayerInventoryNavigation.instance.selectedSlotID);

            // Dropping onto an empty slot moves the item, and dropping onto a filled one swaps the
            // two.
            Do("drag Inventory/Slots/Slot0 Inventory/Slots/Slot10", "drag Inventory/Slots/Slot1 Inventory/Slots/Slot2");
            Assert.Equal("1:Scrapx20 2:Radarx1 3:Scrapx10 10:Axex1", Items());
            // Both DropSlot and the ground throw the item out as a DropItem package.
            Do("drag Inventory/Slots/Slot10 DropSlot", "drag Inventory/Slots/Slot3 Ground", "frames 1");
            Assert.Equal("1:Scrapx20 2:Radarx1", Items());
            Assert.Equal("Axex1 Scrapx10", string.Join(" ", Object.FindObjectsOfType<TakeItem>().Where(t => t.name == "DropItem(Clone)").Select(t => t.itemPackage.item.name + "x" + t.itemPackage.amount).OrderBy(n => n)));
            // Fallen to the ground, a package is taken back.
            Do("wait 1", "hover DropItem(Clone)", "press E");
            // A package taken back goes to the first free slot, which is 0.
            Assert.Equal("0:Axex1 1:Scrapx20 2:Radarx1", Items());

            // In the camp's chest a right click splits a stack, a click with Shift merges it back.
            Do("hold D", "wait 3", "release D", "hover Camp/Chest", "press E", "wait 0.5");
            var chest = ChestInventory.instance.items;
            // A right click splits a stack of three, leaving 2 in slot 0 and putting 1 in slot 2.
            Do("click Chest/Window/Slots/Slot0 right");
            Assert.Equal((2, 1), (chest.Single(i => i.slotID == 0).amount, chest.Single(i => i.slotID == 2).amount));
            // A Shift-click merges the split part back, giving 3.
            Do("hold LeftShift", "click Chest/Window/Slots/Slot0", "release LeftShift");
            Assert.Equal(3, chest.Single(i => i.item.name == "Metal Ore").amount);
            // Dragged out as two stacks, restacked into one.
            Do("click Chest/Window/Slots/Slot0 right", "drag Chest/Window/Slots/Slot0 Inventory/Slots/Slot4", "drag Chest/Window/Slots/Slot2 Inventory/Slots/Slot5");
            Assert.Equal("0:Axex1 1:Scrapx20 2:Radarx1 4:Metal Orex2 5:Metal Orex1", Items());
            // Restack joins matching stacks into the lower slot.
            Do("click Restack");
            Assert.Equal("0:Axex1 1:Scrapx20 2:Radarx1 4:Metal Orex3", Items());
        }

        [Fact]
        public void FoodPotionArmourAndBackpackItemsAreUsedWithTheirEffect()
        {
            NewGame();
            Take("SmallMeal", "ArmorPotion", "Helmet", "BackpackLamp");
            // The listener count is taken before anything is equipped so it can be compared
            // afterwards.
            int listeners = Inventory.instance.onInventoryChangedCallback.GetInvocationList().Length;
            PlayerStats.instance.currentHunger = 50;
            Do("click Inventory/Slots/Slot0 right", "frames 1");
            // The meal raises hunger by 15, from 50 to 65.
            Assert.Equal(65, PlayerStats.instance.currentHunger);
            Assert.Equal("-15 Hunger", Notification.instance.messages.Last().text);
            // The potion, helmet and lamp are used from their slots, leaving only the meals.
            Do("click Inventory/Slots/Slot1 right", "click Inventory/Slots/Slot2 right", "click Inventory/Slots/Slot3 right", "frames 1");
            Assert.Equal("0:Small Mealx2", Items());
            Assert.True(PlayerArmor.instance.hasActivePotion && At("Player/ShieldEffect").activeSelf && At("HUD/Potions/Armor").activeSelf);
            // The helmet gives defence 5 and hides the hat.
            Assert.Equal((5, "5", false), (PlayerArmor.instance.defense, PlayerArmor.instance.defenseText.text, PlayerArmor.instance.hat.enabled));
            Assert.NotNull(At("Player/Body/Helmet(Clone)").GetComponent<ArmorInfo>());
            Assert.Equal("Backpack Lamp", PlayerBackpackExtensions.instance.backpackInventory.items.Single().item.name);
            Assert.NotNull(At("Player/Backpack/BackpackItems/Lamp(Clone)"));
            // The refreshed armour and backpack slots still follow the inventory once each.
            Assert.Equal(listeners, Inventory.instance.onInventoryChangedCallback.GetInvocationList().Length);

            // In the character menu a click on a worn piece takes it off.
            Do("press I", "wait 0.5", "click ArmorSlots/Head", "frames 1");
            Assert.Equal("0:Small Mealx2 1:Helmetx1", Items());
            Assert.Equal((0, true), (PlayerArmor.instance.defense, PlayerArmor.instance.hat.enabled));
        }

        [Fact]
        public void PlayerMenuTabsOpenAndCloseAndTheCharacterMenuShowsItemInfo()
        {
            NewGame();
            Take("SmallMeal", "Axe");
            // Hovering a slot in the open menu fills the item info panel.
            Do("press I", "wait 0.5", "hover Inventory/Slots/Slot0", "frames 1");
            string screen = Screen();
            Assert.Contains("PlayerMenu/Window/TopBar/Journal \"Journal\"", screen);
            Assert.Contains("Character/ItemInfo/Name \"Small Meal\"", screen);
            Assert.Contains("Character/ItemInfo/Food/Food \"+15\"", screen);
            // The open menu pauses the game.
            Assert.Equal(0, Time.timeScale);
            Do("hover Inventory/Slots/Slot1", "frames 1");
            Assert.Contains("Character/ItemInfo/Weapon/Attack \"Attack: 12\"", Screen());

            Do("click TopBar/Journal", "frames 1");
            screen = Screen();
            Assert.Contains("PlayerMenu/Journal/CurrentQuest \"Awakening\"", screen);
            Assert.DoesNotContain("PlayerMenu/Character/", screen);
            // J closes the menu from the open Journal tab, and time runs again.
            Do("press J", "wait 0.5");
            Assert.DoesNotContain("PlayerMenu/", Screen());
            Assert.Equal(1, Time.timeScale);
            // H opens the menu on the Recipes tab.
            Do("press H", "wait 0.5");
            Assert.Contains("PlayerMenu/Recipes/", Screen());
            // M opens it on the map.
            Do("press M", "wait 0.5");
            Assert.Contains("PlayerMenu/Map/Title \"World Map\"", Screen());
            // The map's own Exit button closes the whole menu.
            Do("click Map/Exit", "wait 0.5");
            Assert.DoesNotContain("PlayerMenu/", Screen());
        }
    }
}
