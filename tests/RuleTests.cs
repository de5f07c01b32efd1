// Scene "Main": the rules the game rests on (save numbering, language fallbacks, cooking, materials
// across stacks, damage taken, pick-ups that do not fit, waits across a save), through the game's
// own code.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These facts check the game's rules directly through its singletons and statics, with only a
    /// little input.
    /// </summary>
    public class RuleTests : Play
    {
        /// <summary>The scene's objects awake, the intro left playing.</summary>
        void Open()
        {
            // The scene is loaded without starting a new game, so the singletons exist and the
            // intro keeps running.
            Engine.LoadNow("Main");
            Do("frames 2");
        }

        /// <summary>
        /// Load here returns an Item asset from Resources, not a save.
        /// </summary>
        static Item Load(string path) => Resources.Load<Item>(path);

        [Fact]
        public void NewSavesTakeTheNextFreeNumberAndTheAutosaveIsOneFileOverwritten()
        {
            NewGame();
            // The two manual saves take save.json and then save1.json.
            Do("press Escape", "click NewSave", "frames 2", "press Escape", "click NewSave", "frames 2");
            SaveSystem.instance.AutoSave();
            DayNightCycle.instance.time = 600;
            // Both autosaves write the same file, and the second holds the time of 600.
            SaveSystem.instance.AutoSave();
            string dir = Path.Combine(dataDir, "Saves");
            // The two manual saves and the autosave together make exactly three files.
            Assert.Equal(new[] { "save.json", "save1.json", "save2.json" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
            var auto = JsonUtility.FromJson<DataContainer>(File.ReadAllText(Path.Combine(dir, "save2.json")));
            Assert.True(auto.saveInfo.autosave);
            // The save stores time as a fraction of gameDayTime, so multiplying it back gives 600.
            Assert.Equal(600, auto.currentTime.time * DayNightCycle.gameDayTime, 0);
            Assert.False(JsonUtility.FromJson<DataContainer>(File.ReadAllText(Path.Combine(dir, "save1.json"))).saveInfo.autosave);
        }

        [Fact]
        public void TextsComeInTheChosenLanguageOrFallBackToTheCallersText()
        {
            LanguageManager.lang = "de";
            // 99999 is no id at all.
            Assert.Equal(("Spieler", "Player"), (LanguageManager.GetLangText("Player", 51, LangType.Menu), LanguageManager.GetLangText("Player", 99999, LangType.Menu)));
            // Without a fallback text an unknown id gives null.
            Assert.Null(LanguageManager.GetLangText(99999, LangType.Menu));
            // An unknown notification id falls back to the caller's text, while item names resolve
            // by item id.
            Assert.Equal(("Full", "Spitzhacke"), (LanguageManager.GetNotification("Full", 99999), LanguageManager.GetItemName(1)));
            LanguageManager.lang = "pl";
            Assert.Equal(("Gracz", "Kilof"), (LanguageManager.GetLangText("Player", 51, LangType.Menu), LanguageManager.GetItemName(1)));
        }

        [Fact]
        public void ARecipeNeedsEveryIngredientInItElseTheMealFollowsTheFoodPoints()
        {
            Open();
            // Each path becomes a one-item InventoryItem at index i. Cook returns the name of the
            // dish picked.
            string Cook(params string[] food) => CookingManager.instance.GetFood(food.Select((f, i) => new InventoryItem(Load(f), 1, i, 100)).ToList()).name;
            const string tomato = "FarmItems/Tomato", carrot = "FarmItems/Carrot", mushrooms = "Items/Mushrooms";
            // Two tomatoes match the soup recipe, so the points rule is not used.
            Assert.Equal("Vegetable Soup", Cook(tomato, tomato));
            // 8, 16 (carrot and mushrooms: no recipe), 26 points.
            Assert.Equal("Small Meal", Cook(mushrooms));
            Assert.Equal("Medium Meal", Cook(carrot, mushrooms));
            Assert.Equal("Large Meal", Cook(tomato, mushrooms, mushrooms));
        }

        [Fact]
        public void MaterialsAreCountedAndTakenAcrossStacks()
        {
            NewGame();
            // The two Give calls put 22 scrap and 2 electroscrap into the inventory.
            Give("Items/Scrap", 22);
            Give("Items/Electroscrap", 2);
            // The count adds up every stack of the item.
            Assert.Equal(22, CheckInventory.CheckItemAmount(Load("Items/Scrap")));
            // 21 of 20 + 2: the first stack is cleared, the second keeps 1.
            CheckInventory.TakeItemFromInventory(Load("Items/Scrap"), 21);
            // Items lists each slot as index, name, x and amount.
            Assert.Equal("1:Scrapx1 2:Electroscrapx2", Items());
        }

        [Fact]
        public void ArmourLowersAShotByAtMostNinetyPercentAndEveryEnemyShotHurts()
        {
            Open();
            var stats = PlayerStats.instance;
            // The shot's values are set by Hit before each delivery.
            var info = new GameObject("Shot").AddComponent<AttackInfo>();
            int Hit(int damage, bool enemy = true)
            {
                (info.damage, info.enemyShot, stats.currentHealth) = (damage, enemy, 100);
                // SendMessage sends the collision to the player's stats the way a particle hit
                // does.
                stats.gameObject.SendMessage("OnParticleCollision", info.gameObject);
                return 100 - stats.currentHealth;
            }
            // 60 of armour and the potion's 50 still leave 10%: 10, lowered at random to 5..9.
            (PlayerArmor.instance.defense, PlayerArmor.instance.hasActivePotion) = (60, true);
            // Twenty tries cover the random reduction, and every result must fall within 5 to 9.
            for (int i = 0; i < 20; i++) Assert.InRange(Hit(100), 5, 9);
            // A 1-point enemy shot still does 1, and a shot that is not an enemy's does nothing.
            Assert.Equal((1, 0), (Hit(1), Hit(100, false)));
        }

        [Fact]
        public void APickUpThatDoesNotFullyFitLeavesTheRestOnTheGround()
        {
            NewGame();
            Give("Items/Axe", 22);
            Give("Items/Scrap", 35);
            var scrap = At("World/Scrap").GetComponent<TakeItem>();
            Do("hover World/Scrap", "press E", "frames 1");
            // The pick-up took 5 of the pile's 30, bringing the inventory's scrap to 40 and
            // leaving 25 on the ground.
            Assert.Equal((25, 40), (scrap.itemPackage.amount, CheckInventory.CheckItemAmount(Load("Items/Scrap"))));
            Assert.True(Noticed("+5 Scrap"));
            // Hovering away and back refreshes the label to show the remaining 25.
            Do("hover World/Axe", "frames 1", "hover World/Scrap", "frames 1");
            Assert.Contains("HoverLabel \"Scrap (25)\"", Screen());
            Do("press E", "frames 1");
            // With no room left the pick-up is refused and the pile stays as it was.
            Assert.True(Noticed("Full Inventory"));
            Assert.Equal(25, scrap.itemPackage.amount);
            Assert.NotNull(GameObject.Find("World/Scrap"));
        }

        [Fact]
        public void AWaitSetLateInTheDayAddsItsDayOnceAndASaveKeepsIt()
        {
            NewGame();
            var cycle = DayNightCycle.instance;
            // LoadTime sets the clock late in the day, at 0.9.
            cycle.LoadTime(0.9f);
            // Setting 2 this late stores 3, which adds the day once.
            cycle.waitDays = 2;
            Assert.Equal(3, cycle.waitDays);
            // The new save is loaded back, and the wait must still be 3 without a further day
            // added.
            Do("press Escape", "click NewSave", "frames 1", "press Escape", "click LoadList/SaveSlot(Clone)", "wait 5");
            Assert.Equal(3, DayNightCycle.instance.waitDays);
        }
    }
}
