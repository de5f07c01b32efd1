// Scene "Main": achievement counters, the developer console, the end of the prologue,
// the language switch, the export of crafting items and the walker.
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the main scene through the base class's Do command strings and checks game state
    /// after each step. Most tests start with NewGame and reach the clearing or the camp by holding
    /// a movement key for a set time, so they depend on walking speed and on where the player
    /// spawns. The console tests open the console only after pausing with Escape, then send
    /// commands through the Console helper; the text the console echoes is the main record of what
    /// ran. The export test loads the scene directly and compares the JSON it writes with the
    /// CraftingItem assets found in Resources.
    /// </summary>
    public class ExtrasTests : Play
    {
        /// <summary>Walks west into the clearing, where the pick-ups and the way out are.</summary>
        void GoToClearing() => Do("hover Clearing/Mushrooms", "hold A", "wait 4", "release A", "wait 0.5");

        /// <summary>
        /// Types the command into the console's input field and submits it with Return, so the
        /// console must already be open; each submitted line comes back on the screen prefixed with
        /// "&gt; ", which the assertions below match.
        /// </summary>
        void Console(string command) => Do("type Console/Input " + command, "press Return");

        /// <summary>
        /// Collects the clearing's pick-ups, then checks the achievement counters, that
        /// SteamUserStats has recorded neither an unlock nor a store call, and that the counters
        /// are carried into a save.
        /// </summary>
        [Fact]
        public void PickUpsCountTowardAchievementsButNoUnlockReachesSteam()
        {
            NewGame();
            GoToClearing();
            // The range yields Herb0 through Herb9; with the four named pick-ups added, that makes
            // fourteen hover-and-press steps.
            foreach (var name in Enumerable.Range(0, 10).Select(i => "Herb" + i).Concat(new[] { "Scrap", "Electroscrap", "Mushrooms", "LostBag" }))
                Do("hover Clearing/" + name, "press E");
            var a = AchievementsManager.instance;
            // The dropped bag is the player's own package: its scrap is taken but not counted.
            Assert.Equal((10, 1, 1, 1), (a.collectedHerbs, a.collectedScrap, a.collectedElectroscrap, a.collectedMushrooms));
            // The amount is summed over every slot, since it may be spread across more than one
            // stack.
            Assert.Equal(9, Inventory.instance.items.Where(i => i.item.id == 101).Sum(i => i.amount));
            // Ten herbs reach ACH_COLLECT_10_HERBS, but GameInfoManager blocks every unlock.
            Assert.Empty(SteamUserStats.unlocked);
            // A storeCalls count of zero shows that nothing asked for the stats to be stored
            // either.
            Assert.Equal(0, SteamUserStats.storeCalls);

            // The save goes through the pause menu, and two frames pass before the single save
            // file is read back.
            Do("press Escape", "click NewSave", "frames 2");
            var saved = OnlySave();
            // Herbs and scrap in statsData match the live counters, so the counters are copied
            // into the save.
            Assert.Equal((10, 1), (saved.statsData.collectedHerbs, saved.statsData.collectedScrap));
        }

        /// <summary>
        /// Checks that backquote opens the console only while paused, that every listed command is
        /// echoed, and that insert drops packages that can be picked up.
        /// </summary>
        [Fact]
        public void ConsoleOpensWhilePausedRunsEveryCommandOfItsListAndInsertsItems()
        {
            NewGame();
            var console = ConsoleManager.instance;
            // While the game is unpaused, backquote leaves the window closed.
            Do("press BackQuote");
            Assert.False(console.consoleWindow.activeSelf);
            Do("press Escape", "press BackQuote");
            // Hunger is already below 100 at this point, so the later check that it equals 100
            // shows that some command in the list refills it.
            Assert.True(PlayerStats.instance.currentHunger < 100);
            // The commands run in list order, so where two commands undo each other the final
            // state is set by whichever comes later.
            foreach (var c in console.commands)
            {
                Console(c.command);
                // clear empties the screen instead of echoing itself, so it is the one command
                // checked for an empty string.
                if (c.command == "clear") Assert.Equal("", console.consoleScreen.text);
                else Assert.EndsWith("> " + c.command, console.consoleScreen.text);
                if (c.command == "hidegui") Assert.DoesNotContain("HUD/", Screen());
                if (c.command == "hideplayer") Assert.False(PlayerController.instance.transform.Find("Body").gameObject.activeSelf);
            }
            // What the whole list leaves behind, in its order (stoptime then starttime, and so on).
            Assert.Equal(100, PlayerStats.instance.currentHunger);
            Assert.Equal((true, true, false), (console.mapUnlocked, console.unlimitedCrafting, console.hideBuildingGrid));
            // currentTime is left at 0.22 with stopTime off, the state after the last time command
            // in the list.
            Assert.Equal((0.22f, false), (DayNightCycle.instance.currentTime, DayNightCycle.instance.stopTime));
            Assert.Equal((12f, true), (ThirdPersonCamera.instance.offset, ThirdPersonCamera.instance.lockCamera));
            Assert.True(console.walker.activeSelf && PlayerController.instance.GetComponent<Animator>().GetBool("Sit"));
            // The body is visible and PlayerStats enabled at the end, even though hideplayer was
            // seen hiding the body during the loop.
            Assert.True(PlayerStats.instance.enabled && PlayerController.instance.transform.Find("Body").gameObject.activeSelf);
            Assert.Contains("HUD/", Screen());

            // insert takes a numeric id; a valid number is echoed like any other command.
            Console("insert 101");
            Console("insert 2");
            Console("insert x");
            Console("fly");
            // A non-numeric argument and an unknown word both get the not-found line, and the four
            // lines must be consecutive at the end, so nothing else is printed between them.
            Assert.EndsWith("> insert 101\n> insert 2\n> Command \"insert x\" not found!\n> Command \"fly\" not found!", console.consoleScreen.text);
            // Escape also closes the console window.
            Do("press Escape");
            Assert.False(console.consoleWindow.activeSelf);
            // The packages come down beside the player and are taken with E.
            Do("wait 3", "hover DropItem(Clone)", "press E", "hover DropItem(Clone)", "press E");
            // There are two packages, one for each insert: insert 101 gives ten units and insert 2
            // gives one. Sorting by id makes the check independent of which package was picked up
            // first.
            Assert.Equal(new[] { (2, 1), (101, 10) }, Inventory.instance.items.Select(i => (i.item.id, i.amount)).OrderBy(i => i));
        }

        /// <summary>
        /// Checks that the camp commands do nothing outside a camp, and that once the player is
        /// inside one they change that camp's attack timer and raid settings.
        /// </summary>
        [Fact]
        public void ConsoleCampCommandsActOnlyOnTheCampThePlayerIsIn()
        {
            NewGame();
            var console = ConsoleManager.instance;
            var player = PlayerController.instance.transform;
            Do("press Escape", "press BackQuote");
            // Outside a camp, centerteleport leaves the player at the origin and printattacktime
            // prints nothing after its echo.
            Console("centerteleport");
            Console("printattacktime");
            Assert.Equal(Vector3.zero, player.position);
            Assert.EndsWith("> centerteleport\n> printattacktime", console.consoleScreen.text);

            // Holding D for four seconds takes the player into the camp; the console then has to
            // be reopened through the pause menu.
            Do("press Escape", "hold D", "wait 4", "release D", "wait 0.5", "press Escape", "press BackQuote");
            // currentBase is set once the player is inside a camp.
            var camp = console.currentBase;
            Assert.NotNull(camp);
            Console("noattack");
            Console("printattacktime");
            // The printed time is the remaining time truncated to whole seconds. For example, a
            // target of 120.0 minus 15.7 seconds spent inside prints 104.
            Assert.EndsWith($"> printattacktime\n> {(int)(camp.targetAttackTime - camp.timeInsideBase)} seconds", console.consoleScreen.text);
            // noattack sets attackTime to 900000.
            Assert.Equal(900000, camp.attackTime);
            Console("smallraid");
            // smallraid switches the camp to a fixed list of ten enemies and resets the time spent
            // inside to zero.
            Assert.Equal((true, 10, 0f), (camp.useCertainEnemies, camp.enemiesAmount, camp.timeInsideBase));
            Console("endattack");
            // Once the player is in a camp, centerteleport moves them to that camp's own position.
            Console("centerteleport");
            Assert.Equal(camp.transform.position, player.position);
        }

        /// <summary>
        /// Checks that the way out refuses the player from a distance and, from close by, kills the
        /// player, fades and loads EndProlog.
        /// </summary>
        [Fact]
        public void TheWayOutFadesAndLoadsEndProlog()
        {
            NewGame();
            // From the start position the trigger is out of reach, so pressing E only shows the
            // too-far notice.
            Do("hover Clearing/EndProlog", "press E");
            Assert.Contains("Notification/Window/Text \"Too Far!\"", Screen());
            GoToClearing();
            Do("hover Clearing/EndProlog", "press E");
            // Reaching the way out marks the player dead, and the fade-in starts.
            Assert.True(PlayerStats.instance.isDead);
            Assert.True(At("Fades/FadeIn").activeSelf);
            // The scene is still Main after two seconds and EndProlog one second later, so the
            // load comes between those two points of the fade.
            Do("wait 2");
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
            Do("wait 1");
            Assert.Equal("EndProlog", SceneManager.GetActiveScene().name);
            Assert.Contains("The end of the prologue", Screen());
        }

        /// <summary>
        /// Switches the language in the menu settings and checks the difficulty, hover, quest and
        /// notice texts, then switches back through the pause menu.
        /// </summary>
        [Fact]
        public void LanguageChosenInTheMenusChangesMenuItemQuestAndNoticeTexts()
        {
            Do("click Close", "click Settings", "pick Language 1", "click Back", "click NewGame", "wait 0.6");
            Assert.Contains("DifficultyBar \"- Normalny -\"", Screen());
            Do("click Play", "wait 1");
            // SkipIntro brings the new game to the point where the player can act.
            SkipIntro();
            Do("hover Clearing/Scrap", "frames 1");
            string s = Screen();
            // The hover label shows the pile's amount in parentheses after the translated name.
            Assert.Contains("HoverLabel \"Złom (5)\"", s);
            Assert.Contains("QuestName \"Przebudzenie\"", s);
            Assert.Contains("QuestNotification/Window/Type \"Nowe zadanie\"", s);

            // Language 0 gives "en", and the save notice is already in English, so the switch
            // takes effect at once.
            Do("press Escape", "click SettingsButton", "pick Language 0", "click Back", "click NewSave", "frames 2");
            Assert.Equal("en", LanguageManager.lang);
            Assert.Contains("Notification/Window/Text \"Game Saved\"", Screen());
            // Electroscrap is hovered before scrap, so the scrap label is built again rather than
            // left over from the earlier hover.
            Do("press Escape", "hover Clearing/Electroscrap", "hover Clearing/Scrap", "frames 1");
            Assert.Contains("HoverLabel \"Scrap (5)\"", Screen());
        }

        /// <summary>
        /// Checks the JSON written when the scene starts against every CraftingItem in Resources.
        /// </summary>
        [Fact]
        public void CraftingItemsAreExportedWhenTheSceneStarts()
        {
            // The scene is loaded directly, and a single frame is enough for the export file to be
            // written.
            Engine.LoadNow("Main");
            Do("frames 1");
            var export = JsonUtility.FromJson<JsonExportert.JsonExporter.ItemContainerJson>(File.ReadAllText(Path.Combine(dataDir, "dane4.json")));
            var assets = Resources.LoadAll("", typeof(CraftingItem)).Cast<CraftingItem>().ToArray();
            Assert.NotEmpty(assets);
            // Each exported entry holds the id, the name and description joined by "; " in en, and
            // an empty pl. Both sides are sorted by id, so the order in which assets load does not
            // matter.
            Assert.Equal(assets.Select(c => (c.id, c.name + "; " + c.description, "")).OrderBy(x => x.id), export.items.Select(i => (i.id, i.en, i.pl)).OrderBy(x => x.id));
        }

        /// <summary>
        /// Checks that the walker's six legs step in alternating groups while W is held, and that
        /// they settle within reach once the player stops.
        /// </summary>
        [Fact]
        public void TheWalkerStepsItsLegsInTurnAsThePlayerWalks()
        {
            NewGame();
            Do("press Escape", "press BackQuote");
            // usewalker is given from the paused console, and Escape closes it before the walk.
            Console("usewalker");
            Do("press Escape");
            var legs = PlayerController.instance.GetComponentsInChildren<LegController>();
            Assert.Equal(6, legs.Length);
            // These starting foot targets show that no leg has stepped early in the walk.
            var start = legs.Select(l => l.footTarget.position).ToArray();
            Do("hold W");
            bool[] stepped = new bool[6];
            // Single frames are sampled a hundred times so that each leg's isMoving flag can be
            // caught at least once.
            for (int f = 0; f < 100; f++)
            {
                Do("frames 1");
                // Corner legs step in diagonal pairs (1 and 4, then 2 and 3); the middle legs one at a time.
                Assert.False((legs[0].isMoving || legs[3].isMoving) && (legs[1].isMoving || legs[2].isMoving));
                // The middle legs, indexes 4 and 5, are never moving in the same frame.
                Assert.False(legs[4].isMoving && legs[5].isMoving);
                // stepped keeps a true for any frame in which that leg was moving.
                for (int i = 0; i < 6; i++) stepped[i] |= legs[i].isMoving;
                // All feet are still at their starting targets at frame 10, so no leg steps during
                // the first ten frames of walking.
                if (f == 10) Assert.Equal(start, legs.Select(l => l.footTarget.position));
            }
            Do("release W", "wait 1");
            // Every leg took at least one step during the walk.
            Assert.All(stepped, Assert.True);
            // After the player stops, each foot is within stepDistance of its body anchor.
            Assert.All(legs, l => Assert.True(Vector3.Distance(l.footTarget.position, l.bodyAnchor.position) <= l.stepDistance));
            var planted = legs.Select(l => l.footTarget.position).ToArray();
            Do("wait 1");
            // After a second wait the feet have not moved, so they stay planted while the player
            // stands still.
            Assert.Equal(planted, legs.Select(l => l.footTarget.position));
        }
    }
}
