// Scene "Main": the quest line, the stranger, the world objects, the oxygen filter,
// the bed, the map and the teleports, played at the crash site west of the start, the shed south
// of it, the teleport station and the camp east of the start.
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each fact starts a new game and drives it through Do's input commands ("hold", "press",
    /// "hover", "click", "wait", "frames"). It then checks the game's singletons and the text that
    /// Screen reports, where each entry is an object path followed by its quoted text.
    /// </summary>
    public class QuestTests : Play
    {
        /// <summary>
        /// The ?. makes Step null instead of throwing when no subquest is current, which is the
        /// state once every quest is done.
        /// </summary>
        static string Step => QuestCheck.GetCurrentSubquest()?.GetName();
        /// <summary>
        /// The true argument makes the search include inactive objects. The leading "/" makes the
        /// path match whole names only. A match counts only if it is active in the hierarchy, so an
        /// object under a hidden parent is not shown.
        /// </summary>
        static bool Shown(string path) => UnityEngine.Object.FindObjectsOfType<Transform>(true).Any(t => Session.PathOf(t.gameObject).EndsWith("/" + path) && t.gameObject.activeInHierarchy);

        /// <summary>Runs holding a movement key until the player gets there.</summary>
        void Run(string key, Func<bool> there)
        {
            // Shift is held together with the direction key for the whole run and released after
            // it.
            Do("hold LeftShift", "hold " + key);
            // The loop stops after 600 frames without failing, so a target that is never reached
            // only shows up in the asserts that follow.
            for (int i = 0; i < 600 && !there(); i++) Do("frames 1");
            Do("release " + key, "release LeftShift", "wait 0.3");
        }
        /// <summary>
        /// The crash site lies west of the start, so the run ends once x drops below -13.7.
        /// </summary>
        void ToCrashSite() => Run("A", () => Player.position.x < -13.7f);
        /// <summary>
        /// Only the z threshold is checked. Every caller first stands at the crash site, from where
        /// this runs south to the shed.
        /// </summary>
        void ToShed() => Run("S", () => Player.position.z < -7.7f);
        /// <summary>
        /// Names resolve under the Quests parent. The two frames let the interaction take effect
        /// before the caller asserts.
        /// </summary>
        void Use(string name) => Do("hover Quests/" + name, "press E", "frames 2");
        /// <summary>
        /// Use opens the conversation, and the four further E presses step through it to the end,
        /// matching the four-line exchange that the dialogue test records.
        /// </summary>
        void Talk() { Use("Stranger"); Do("press E", "press E", "press E", "press E"); }

        /// <summary>Loads the newest save from the pause menu's list.</summary>
        void Load() => Do("press Escape", "click LoadList/SaveSlot(Clone)", "wait 5");
        /// <summary>Saves as new (the save resumes the game), then loads it.</summary>
        void SaveAndLoad() { Do("press Escape", "click NewSave", "frames 1"); Load(); }

        /// <summary>Sets the clock to night (700 of the day's 1200 s), then uses the shed's bed.</summary>
        void Sleep()
        {
            // Writing the field directly puts the bed's night check in effect without playing
            // through the day.
            DayNightCycle.instance.time = 700;
            // The 1.5 s wait covers the sleep before the caller reads the new time or day.
            Do("hover Quests/Bed", "press E", "wait 1.5");
        }

        [Fact]
        public void AQuestRunsThroughEveryKindOfStepWithItsNoticeJournalHudLineAndPointer()
        {
            // The test walks the whole quest line in order, and every later step depends on the
            // ones before it.
            NewGame();
            ToCrashSite();
            Use("OldPart");
            // Taking the old part finishes the first subquest, and the next one is announced with
            // a "Quest Updated" notice.
            Assert.Equal("Talk to the stranger", Step);
            Assert.True(Noticed("Quest Updated"));
            Talk();
            Use("Generator");
            // Using the generator completes the first quest, "Awakening", and the notification
            // names it.
            Assert.Contains("QuestNotification/Window/Type \"Quest Completed\"", Screen());
            Assert.Contains("QuestNotification/Window/Name \"Awakening\"", Screen());
            Use("Switch");
            Use("ScrapPile");
            Use("OxygenFilter");
            // After the filter is repaired, the HUD line moves on to the next quest.
            Assert.Contains("CurrentQuest/QuestName \"The Long Night\"", Screen());

            // Two days pass in the bed; the save after the first night keeps the one day left.
            ToShed();
            Sleep();
            // One night counts the two-day wait down to 1.
            Assert.Equal(1, DayNightCycle.instance.waitDays);
            // Sleeping autosaves (see the sleep test), so this loads the save made after the first
            // night.
            Load();
            Assert.Contains("CurrentQuest/SubquestName \"Wait two days\"", Screen());
            Assert.Equal(1, DayNightCycle.instance.waitDays);
            // The filter room light is restored from the save along with the quest.
            Assert.True(Shown("Quests/FilterRoomLight"));
            Do("press J", "wait 0.5");
            string journal = Screen();
            Assert.Contains("Journal/CurrentQuest \"The Long Night\"", journal);
            Assert.Contains("DoneQuestSlot(Clone)/questName \"Fresh Air\"", journal);
            Assert.Contains("SubquestSlot(Clone)/subquestName \"Wait two days\"", journal);
            // Clicking a finished quest lists its subquests under Journal/Quests/Subquests.
            Do("click DoneQuestSlot(Clone)", "frames 1");
            var steps = At("Journal/Quests/Subquests").GetComponentsInChildren<SubquestMenuSlot>();
            // The steps of "Fresh Air" come back in quest order.
            Assert.Equal(new[] { "Turn on the switch", "Repair the oxygen filter" }, steps.Select(s => s.subquestName.text));
            // Every step of a finished quest shows the done icon and never the current icon.
            Assert.All(steps, s => Assert.True(s.doneIcon.enabled && !s.currentIcon.enabled));
            // J closes the journal again before the second night.
            Do("press J", "wait 0.5");
            // The second night ends the wait and moves the quest line on to the next quest.
            Sleep();
            Assert.Equal(("A Safe Place", "Find the blueprint"), (QuestManager.instance.currentQuest.GetName(), Step));

            // The blueprint, then the camp east of the start (far enough for the minimap pointer).
            Use("Blueprint");
            Assert.Equal("Find a camp", Step);
            // The frame lets the minimap pick up the new target before the pointer is read.
            Do("frames 1");
            Assert.True(MiniMapTarget.instance.questPointer.activeSelf);
            // The player runs north to about the start's z, then east to the camp.
            Run("W", () => Player.position.z > -1.5f);
            Run("D", () => Player.position.x > 9.5f);
            Assert.Equal("Build a beacon", Step);
            // Once the camp step is done, the pointer hides because the next target is close
            // enough.
            Assert.False(MiniMapTarget.instance.questPointer.activeSelf);
            // B opens the menu, the Blueprint category lists the learned blueprint, and its slot
            // is picked for building.
            Do("press B", "frames 2", "click Categories/Blueprint", "frames 1", "click CraftingSlot(Clone)", "frames 1");
            // The point (13, 0, -3) is projected to screen space so the mouse can aim the
            // placement there before E confirms it.
            var spot = Camera.main.WorldToScreenPoint(new Vector3(13, 0, -3));
            Do($"mouse {spot.x} {spot.y}", "frames 2", "press E", "frames 2");
            // With the beacon built no current quest remains and every quest reports done.
            Assert.Null(QuestManager.instance.currentQuest);
            Assert.All(QuestManager.instance.quests, q => Assert.True(q.isDone));
            Assert.Contains("QuestNotification/Window/Name \"A Safe Place\"", Screen());
        }

        [Fact]
        public void TheStrangerTalksOnlyWhenAStepGivesHimADialogueAndTheJournalKeepsIt()
        {
            NewGame();
            ToCrashSite();
            // Before the old part is taken no step gives the stranger a dialogue, so using him
            // only shows a notice.
            Use("Stranger");
            Do("frames 1");
            Assert.Contains("PlayerNotification/Window/Text \"Not now...\"", Screen());
            Use("OldPart");
            // The mark above him appears once a step gives him a dialogue.
            Assert.True(Shown("Stranger/Mark"));
            Use("Stranger");
            Assert.Contains("Dialogue/Window/Name \"Stranger\"", Screen());
            Assert.Contains("Dialogue/Window/Sentence \"You survived the crash? Few do.\"", Screen());
            // An open dialogue stops game time.
            Assert.Equal(0, Time.timeScale);
            Do("press E");
            Assert.Contains("Dialogue/Window/Name \"Player\"", Screen());
            // The wait after the last line gives the window time to close.
            Do("press E", "press E", "press E", "wait 1");
            Assert.False(DialogueManager.instance.isTalking);
            Assert.False(Shown("Stranger/Mark") || Shown("Dialogue/Window"));
            Assert.Equal("Give the stranger the part", Step);
            // The conversation leaves item 704 in the quest inventory.
            Assert.True(QuestInventory.instance.CheckItem(704));
            // He turned to face the player.
            var stranger = At("Quests/Stranger").transform;
            var toPlayer = Player.position - stranger.position;
            // The y component is dropped, so only his turn on the ground plane is compared, within
            // 5 degrees.
            Assert.True(Vector3.Angle(stranger.forward, new Vector3(toPlayer.x, 0, toPlayer.z)) < 5);

            // The journal's dialogues tab lists the lines of past conversations.
            Do("press J", "wait 0.5", "click DialoguesButton", "frames 1");
            var lines = At("Dialogues/Lines").GetComponentsInChildren<DialogueSlot>();
            // All four lines are kept, and the second and third give the speaker in topText and
            // the sentence in bottomText.
            Assert.Equal(4, lines.Length);
            Assert.Equal(("Player", "Where am I? The air down here is thin."), (lines[1].topText.text, lines[1].bottomText.text));
            Assert.Equal("Stranger", lines[2].topText.text);
        }

        [Fact]
        public void SwitchesDoorsQuestItemsBlueprintsAndBooksDoTheirWorkAndKeepItThroughASave()
        {
            NewGame();
            ToCrashSite();
            // Before the generator runs, the switch only gives a notice.
            Use("Switch");
            Do("frames 1");
            Assert.Contains("PlayerNotification/Window/Text \"Nothing interesting...\"", Screen());
            Use("OldPart");
            // A taken quest item is removed from the scene, so Find returns null.
            Assert.Null(GameObject.Find("OldPart"));
            Talk();
            Use("Generator");
            // Using the generator uses up item 701.
            Assert.False(QuestInventory.instance.CheckItem(701));
            // The 0.6 s wait lets the light come on and the smoke go out.
            Do("wait 0.6");
            Assert.True(Shown("Generator/Light") && !At("Quests/Generator").transform.Find("Smoke").gameObject.activeSelf);
            Assert.True(At("Quests/Generator").GetComponent<Animator>().GetBool("Running"));
            Use("Switch");
            // IsTriggerSet shows that the switch fired the door's Open trigger.
            Assert.True(At("Quests/FilterRoomDoor").GetComponent<Animator>().IsTriggerSet("Open"));
            Assert.True(Shown("Quests/FilterRoomLight"));

            ToShed();
            Use("Blueprint");
            Use("Sign");
            // The wreck only shows a notice, and no interaction stays current after it.
            Use("Wreck");
            Do("frames 1");
            Assert.Contains("PlayerNotification/Window/Text \"Hmmm, Wreck...\"", Screen());
            Assert.Null(InteractionInfo.instance.currentInteraction);
            Use("Lever");
            Assert.True(At("Quests/Gate").GetComponent<Animator>().IsTriggerSet("Open"));
            Use("OldBook");
            // The book raises technology to 1 and, as the next assert shows, teaches the Beacon
            // blueprint.
            Assert.Equal(1, PlayerSkills.instance.technology);
            Assert.Equal("Beacon", BlueprintManager.instance.blueprints.Single().name);
            Do("wait 0.6", "hold Space", "wait 1", "release Space");

            SaveAndLoad();
            // Each saved kind of object comes back from the save with its state.
            Assert.True(SaveSystemRefContainer.instance.switchInteractions.Single().isActive);
            Assert.True(At("Quests/FilterRoomDoor").GetComponent<Animator>().IsTriggerSet("Open"));
            Assert.True(Shown("Generator/Light") && !At("Quests/Generator").transform.Find("Smoke").gameObject.activeSelf);
            Assert.True(SaveSystemRefContainer.instance.giveQuestItems.Single().isActive);
            // Taken items stay gone after the load.
            foreach (var taken in new[] { "OldPart", "Blueprint", "OldBook" }) Assert.Null(GameObject.Find(taken));
            // Only 704 is left, because the generator took 701.
            Assert.Equal(new[] { 704 }, QuestInventory.instance.questItems.Select(i => i.id));
            Assert.Equal("Beacon", BlueprintManager.instance.blueprints.Single().name);
            // The skill's label is restored as text as well as the value.
            Assert.Equal("1", PlayerSkills.instance.technologyText.text);
        }

        [Fact]
        public void TheFilterTakesItsScrapAndRaisesTheOxygenLevel()
        {
            NewGame();
            ToCrashSite();
            Use("OldPart");
            Talk();
            Use("Generator");
            Use("Switch");
            // Hovering opens the filter window, which shows the 5 scrap it requires.
            Do("hover Quests/OxygenFilter", "frames 1");
            Assert.Contains("OxygenFilter/Window/Required/Required0/amount \"0 / 5\"", Screen());
            // Using the filter without the scrap asks the player to select an item.
            Do("press E", "frames 1");
            Assert.True(Noticed("Select Item"));
            // A point in the valley serves as a probe: it has no oxygen until the filter raises
            // the level.
            var valley = new Vector3(0, -2, 40);
            Assert.False(Oxygen.instance.hasOxygen(valley));
            Use("ScrapPile");
            Use("OxygenFilter");
            Assert.Contains("OxygenFilter/Window/Required/Required0/amount \"5 / 5\"", Screen());
            // The pile's scrap minus the filter's 5 leaves a single stack of 3.
            Assert.Equal(3, Inventory.instance.items.Single().amount);
            Assert.Equal(1, Oxygen.instance.currentLevel);
            Assert.True(Oxygen.instance.hasOxygen(valley));
            Assert.True(Shown("OxygenFilter/Particles"));

            // Both the oxygen level and the filter's active state survive a save.
            SaveAndLoad();
            Assert.Equal(1, Oxygen.instance.currentLevel);
            Assert.True(SaveSystemRefContainer.instance.oxygenFilters.Single().isActive);
        }

        [Fact]
        public void SleepingAtNightMovesTimeToDawnAndAutosaves()
        {
            NewGame();
            ToCrashSite();
            ToShed();
            Use("Bed");
            // In the daytime the bed refuses.
            Assert.True(Noticed("You can't sleep now!"));
            // Health is lowered first so the assert after sleeping can show that sleep restores it
            // to 100.
            PlayerStats.instance.currentHealth = 40;
            Sleep();
            // Sleep moves the clock to dawn of the next day, with currentTime rounded to 0.11.
            Assert.Equal((0.11f, 2), ((float)Math.Round(DayNightCycle.instance.currentTime, 2), DayNightCycle.instance.day));
            Assert.Equal(100, PlayerStats.instance.currentHealth);
            // No save was made by hand, so the only save is the one sleeping wrote.
            var save = OnlySave();
            Assert.True(save.saveInfo.autosave);
            Assert.Equal(2, save.currentTime.day);
        }

        [Fact]
        public void TheMapShowsDiscoveredAreasZoomsMarksAndTravelsWithTheTeleportKey()
        {
            NewGame();
            ToCrashSite();
            // Reaching the crash site announces the area.
            Assert.Contains("AreaNotification/Window/Name \"Crash Site\"", Screen());
            Use("OldPart");
            ToShed();
            Use("StationDoor");
            Do("wait 1");
            Use("RedCrystal");
            Use("TeleportMachine");
            Do("wait 1");
            Use("ExitDoor");
            Do("wait 1", "press M", "wait 0.5");
            // Walking through the station's doors discovers its marker. The names are sorted
            // because the list order is not asserted.
            Assert.Equal(new[] { "Crash Site", "Teleport Station" }, Map.instance.discoveredMarkers.Select(m => m.name).OrderBy(n => n));
            Do("hover Markers/CrashSite");
            Assert.Contains("Map/Title \"Crash Site\"", Screen());
            Do("hover Markers/MushroomForest");
            Assert.Contains("Map/Title \"Undiscovered Area\"", Screen());
            // Scrolling by 2 zooms the content to 1.2, and markers get the inverse scale so they
            // keep their size on screen.
            Do("hover Map/Content", "scroll 2");
            Assert.Equal(1.2f, At("Map/Content").transform.localScale.x, 3);
            Assert.Equal(1 / 1.2f, At("Markers/CrashSite").transform.localScale.x, 3);
            // A right click on the map's centre marks the start of the world for the minimap.
            Do("click Map/Content right");
            Assert.True(Shown("Content/ExtraMarker") && MapZoom.instance.isExtraMarkerActive);
            // The map's centre corresponds to the world origin.
            Assert.Equal(Vector3.zero, MiniMapTarget.instance.extraTarget);
            // Clicking the extra marker removes it and hides the minimap's extra pointer.
            Do("click Content/ExtraMarker");
            Assert.False(MapZoom.instance.isExtraMarkerActive || MiniMapTarget.instance.extraPointer.activeSelf);

            // Without the teleport key the station's marker carries nowhere; with it, there.
            var shed = Player.position;
            // The old part was taken but no talk followed, so the player has no key and the click
            // leaves him in place.
            Do("click Markers/TeleportStation", "wait 1");
            Assert.Equal(shed, Player.position);
            Do("press M", "wait 0.5");
            Run("W", () => Player.position.z > -0.3f);
            // Talking to the stranger here is what lets the station marker carry the player.
            Talk();
            Do("press M", "wait 0.5", "click Markers/TeleportStation", "wait 1");
            // Teleporting lands at (201, 0, 201), and the day-night cycle treats the player as
            // inside.
            Assert.Equal(new Vector3(201, 0, 201), Player.position);
            Assert.True(DayNightCycle.instance.inside);
        }

        [Fact]
        public void TheDoorCarriesThePlayerAndTheMachineWantsARedCrystal()
        {
            NewGame();
            ToCrashSite();
            ToShed();
            Use("StationDoor");
            Do("wait 1");
            // The door carries the player to (200, 0, 200), marks him inside and leaves movement
            // enabled.
            Assert.Equal(new Vector3(200, 0, 200), Player.position);
            Assert.True(DayNightCycle.instance.inside && PlayerController.instance.canMove);
            Use("TeleportMachine");
            // Without the crystal the machine gives a notice and stays unlit.
            Assert.True(Noticed("Red crystal required"));
            Assert.False(Shown("TeleportMachine/Light"));
            Use("RedCrystal");
            Use("TeleportMachine");
            // The machine takes the crystal, leaving the inventory empty.
            Assert.Empty(Inventory.instance.items);
            Do("wait 0.6");
            Assert.True(Shown("TeleportMachine/Light") && Shown("TeleportMachine/Crystal"));
            Assert.True(Noticed("Teleport Activated"));

            SaveAndLoad();
            Assert.True(Shown("TeleportMachine/Light") && SaveSystemRefContainer.instance.teleportMachineInteractions.Single().isActive);
            // Crash Site was discovered on the way and stays discovered after the load.
            Assert.Contains("Crash Site", Map.instance.discoveredMarkers.Select(m => m.name));
            Use("ExitDoor");
            Do("wait 1");
            // The exit door sets the player down at (-15.8, 0, -9.5), outside.
            Assert.Equal(new Vector3(-15.8f, 0, -9.5f), Player.position);
            Assert.False(DayNightCycle.instance.inside);
        }
    }
}
