// Scene "Main": chests, crafting, building, energy, cooking, smelting, farming and
// gathering, played at the camp east of the start.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test builds its camp state with Start, reads the inventory through Count, and checks
    /// the world through Exists and Drops. Two of them also check their state again after
    /// SaveAndLoad.
    /// </summary>
    public class ProductionTests : Play
    {
        /// <summary>A new game with the given items in the inventory's first slots, after a walk
        /// east to the middle of the camp.</summary>
        void Start(params (string item, int amount)[] items)
        {
            // NewGame resets the game first, so the items given next land in the first slots in
            // the order passed.
            NewGame();
            foreach (var (item, amount) in items) Give(item, amount);
            // D stays held while the loop steps one frame at a time, so the walk ends within one
            // frame's movement past x = 9.7 however fast the player goes.
            Do("hold D");
            while (Player.position.x < 9.7f) Do("frames 1");
            // Half a second after releasing D lets the player come to rest before the test looks
            // at anything.
            Do("release D", "wait 0.5");
        }

        /// <summary>
        /// Amounts are summed over every slot holding the item, so a stack split over several slots
        /// counts whole, and an item not held gives 0.
        /// </summary>
        static int Count(string item) => Inventory.instance.items.Where(i => i.item == Resources.Load<Item>(item)).Sum(i => i.amount);

        /// <summary>
        /// Every Transform is scanned, matching the end of its host path, so
        /// "FarmPlot/Carrot(Clone)" is found under whichever plot holds it. A destroyed object
        /// gives false.
        /// </summary>
        static bool Exists(string path) => Object.FindObjectsOfType<Transform>().Any(t => Host.Session.PathOf(t.gameObject).EndsWith(path));

        /// <summary>The items of the dropped bubbles within r of p.</summary>
        static (int, int)[] Drops(Vector3 p, float r) => Object.FindObjectsOfType<TakeItem>().Where(t => t.name == "Bubble" && (t.transform.position - p).magnitude <= r)
            .Select(t => (t.itemPackage.item.id, t.itemPackage.amount)).ToArray();

        /// <summary>Pauses, saves from the pause menu, then loads that save from it.</summary>
        void SaveAndLoad()
        {
            // Saving resumes the game once its screenshot is taken; Escape pauses again for the load list.
            Do("press Escape", "click NewSave", "frames 2", "press Escape", "click LoadList/SaveSlot(Clone)", "wait 5");
        }

        /// <summary>
        /// Covers giving, taking, tagging and saving a chest in one run.
        /// </summary>
        [Fact]
        public void AChestGivesTakesKeepsItsTagAndContentsThroughASave()
        {
            // Five scrap fill the first slot. Clicking the chest's slot 0 then gives 3 metal ore,
            // and TakeAll brings 2 electroscrap, which empties the chest.
            Start(("Items/Scrap", 5));
            // One frame lets the hover label follow the new hover before the screen is read.
            Do("hover Camp/Chest", "frames 1");
            Assert.Contains("HoverLabel \"Chest\"", Screen());
            Do("press E", "wait 0.5");
            Assert.True(At("Chest/Window").activeInHierarchy);
            Do("click Chest/Window/Slots/Slot0");
            Assert.Equal(3, Count("Items/MetalOre"));
            Do("click TakeAll");
            Assert.Equal(2, Count("Items/Electroscrap"));
            var chest = At("Camp/Chest").GetComponent<CustomItemContainer>();
            Assert.Empty(chest.items);
            // The whole scrap stack moves into chest slot 4, and the tag field gets "Tools".
            Do("drag Inventory/Slots/Slot0 Chest/Window/Slots/Slot4", "type Chest/Window/Tag Tools");
            Assert.Equal(0, Count("Items/Scrap"));
            // The chest holds exactly one entry as (item id, amount, slot): the 5 dragged in,
            // sitting in slot 4.
            Assert.Equal((101, 5, 4), chest.items.Select(i => (i.item.id, i.amount, i.slotID)).Single());
            // Clicking elsewhere ends the typing, so Escape then closes the chest; the next one pauses.
            Do("click Chest/Window/Slots/Slot11", "press Escape", "wait 0.5");
            Assert.False(At("Menus/Chest").transform.Find("Window").gameObject.activeSelf);
            SaveAndLoad();
            // The chest component is looked up again after the load instead of reusing the
            // reference taken before it.
            chest = At("Camp/Chest").GetComponent<CustomItemContainer>();
            Assert.Equal((101, 5, 4), chest.items.Select(i => (i.item.id, i.amount, i.slotID)).Single());
            Do("hover Camp/Chest", "frames 1");
            // The tag typed before saving came back with the load and shows in parentheses after
            // the chest's name.
            Assert.Contains("HoverLabel \"Chest (Tools)\"", Screen());
        }

        [Fact]
        public void EscapeOnAnOpenChestClosesItWithoutPausingAndTheNextEscapePauses()
        {
            // No items are needed; only the chest and the pause menu matter here.
            Start();
            Do("hover Camp/Chest", "press E", "wait 0.5");
            Assert.Contains("Chest/Window/Tag", Screen());
            Do("press Escape", "wait 0.5");
            string screen = Screen();
            Assert.DoesNotContain("Chest/Window/Tag", screen);
            // Neither the chest window nor the pause menu shows, so the first Escape closed only
            // the chest.
            Assert.DoesNotContain("PauseGUI", screen);
            float z = Player.position.z;
            Do("hold W", "wait 0.5", "release W", "press Escape");
            // More than 0.5 of forward movement in half a second shows that walking works again
            // once the chest is closed.
            Assert.True(Player.position.z > z + 0.5f);
            // The Escape pressed after the walk is the one that pauses.
            Assert.Contains("PauseGUI/Resume", Screen());
            z = Player.position.z;
            Do("click Resume", "hold W", "wait 0.5", "release W");
            // Resume gives movement back, checked the same way as before the pause.
            Assert.True(Player.position.z > z + 0.5f);
        }

        [Fact]
        public void AWorkbenchCraftsWhenMaterialsAndSkillSufficeAndRefusesOtherwise()
        {
            // Two wood cover one shovel. Scrap 5 and electroscrap 2 are what the refused radar
            // must leave untouched.
            Start(("Items/Wood", 2), ("Items/Scrap", 5), ("Items/Electroscrap", 2));
            Do("hover Camp/Workbench", "press E");
            // The radar comes first and needs a technology point the player lacks.
            Assert.Contains("TableMenu/Window/Name \"Radar\"", Screen());
            Do("click TableMenu/Window/Craft", "frames 1");
            Assert.Contains("Notification/Window/Text \"You can't craft it\"", Screen());
            // The refused craft spends nothing: no radar, and scrap 5 and electroscrap 2 are as
            // given.
            Assert.Equal((0, 5, 2), (Count("Items/Radar"), Count("Items/Scrap"), Count("Items/Electroscrap")));
            // The second table slot is the shovel's, as the name check below confirms.
            Do("click TableSlot(Clone)#2");
            string screen = Screen();
            Assert.Contains("TableMenu/Window/Name \"Shovel\"", screen);
            // The first requirement reads held over needed. It shows "2 / 2" now and "0 / 2" once
            // the craft has spent the wood.
            Assert.Contains("Required0/amount \"2 / 2\"", screen);
            Do("click TableMenu/Window/Craft", "wait 2.5");
            // After the 2.5 s craft, wood goes 2 to 0 and scrap 5 to 3, so the shovel costs 2 of
            // each.
            Assert.Equal((1, 0, 3), (Count("Items/Shovel"), Count("Items/Wood"), Count("Items/Scrap")));
            Assert.Contains("Required0/amount \"0 / 2\"", Screen());
            Do("click TableMenu/Window/Craft", "frames 1");
            Assert.Contains("Notification/Window/Text \"You can't craft it\"", Screen());
            // With no wood left the second craft is refused, and the count stays at one shovel.
            Assert.Equal(1, Count("Items/Shovel"));
        }

        [Fact]
        public void TheRecipeBookShowsThePageOfTheChosenCategory()
        {
            NewGame();
            // The recipe book opens with H anywhere, so the test skips the walk to the camp.
            Do("press H", "wait 1");
            Assert.True(At("PlayerMenu/Recipes").activeInHierarchy);
            // Only submenus whose menu object is active are listed, so an array holding exactly
            // one category means only that page shows.
            RecipeCategory[] Shown() => RecipeMenu.instance.submenus.Where(s => s.menu.activeSelf).Select(s => s.category).ToArray();
            Do("click Recipes/CookingTab");
            Assert.Equal(new[] { RecipeCategory.Cooking }, Shown());
            Do("click Recipes/SmeltingTab");
            Assert.Equal(new[] { RecipeCategory.Smelting }, Shown());
        }

        [Fact]
        public void BuildingInAnActiveCampPlacesRotatesSpendsAndDestroysAPiece()
        {
            // Four wood and two scrap pay for exactly two walls at 2 wood and 1 scrap each.
            Start(("Items/Wood", 4), ("Items/Scrap", 2));
            // The camp's base is already active before its switch is used.
            Assert.True(At("Camp/Base").GetComponent<BuildingBase>().isActive);
            Do("hover Camp/CampSwitch", "press E", "press B");
            Assert.True(At("Camp/CampSwitch").GetComponent<BaseInteraction>().isActive);
            Assert.True(At("Crafting/Window").activeInHierarchy);
            Do("click Categories/Walls", "hover CraftingSlot(Clone)");
            Assert.Contains("Crafting/Window/Info/Name \"Wooden Wall\"", Screen());
            Do("click CraftingSlot(Clone)");
            // The wall is aimed by moving the mouse to the screen point of the target ground cell.
            var spot = Camera.main.WorldToScreenPoint(new Vector3(7, 0, -4));
            // Three frames let the placed piece follow the mouse, and one scroll step turns it
            // before E places it.
            Do($"mouse {spot.x} {spot.y}", "frames 3", "scroll 1", "frames 2", "press E");
            // Placed on the grid, turned by the wheel, its materials spent.
            var wall = At("BuiltItems/WoodenWall(Clone)").transform;
            // The position lands exactly on the aimed cell, and the rounded yaw of 270 shows the
            // single turn.
            Assert.Equal((new Vector3(7, 0, -4), 270f), (wall.position, Mathf.Round(wall.eulerAngles.y)));
            // Wood goes 4 to 2 and scrap 2 to 1, and building mode stays on for further pieces.
            Assert.Equal((2, 1, true), (Count("Items/Wood"), Count("Items/Scrap"), CraftingMode.instance.buildingMode));
            // Destroy clicked while the wall is still chosen ends placing: E only destroys.
            Do("click Crafting/Window/Destroy", "hover BuiltItems/WoodenWall(Clone)", "press E");
            // The Exists scan is used here because the wall must be gone from the scene.
            Assert.False(Exists("BuiltItems/WoodenWall(Clone)"));
            // Wood stays at 2 because the refund is dropped as bubbles rather than put in the
            // inventory.
            Assert.Equal((2, false), (Count("Items/Wood"), CraftingMode.instance.buildingMode));
            // Its materials come back as bubbles beside it.
            Assert.Equal(new[] { (102, 2), (101, 1) }, Drops(new Vector3(7, 1, -4), 1));
            spot = Camera.main.WorldToScreenPoint(new Vector3(9, 0, -4));
            // The piece is chosen again and placed two cells further along, paid from the second
            // wall's worth of materials.
            Do("click CraftingSlot(Clone)", $"mouse {spot.x} {spot.y}", "frames 3", "press E");
            Assert.Equal(new Vector3(9, 0, -4), At("BuiltItems/WoodenWall(Clone)").transform.position);
        }

        [Fact]
        public void APieceChosenTwiceIsStillBuilt()
        {
            // Exactly one wall's worth of materials: 2 wood and 1 scrap.
            Start(("Items/Wood", 2), ("Items/Scrap", 1));
            // The same wall slot is clicked twice with two frames between, before any placement.
            Do("hover Camp/CampSwitch", "press E", "press B", "click Categories/Walls", "click CraftingSlot(Clone)", "frames 2", "click CraftingSlot(Clone)");
            var spot = Camera.main.WorldToScreenPoint(new Vector3(7, 0, -4));
            Do($"mouse {spot.x} {spot.y}", "frames 3", "press E");
            // Choosing it a second time does not stop the wall from being placed.
            Assert.NotNull(At("BuiltItems/WoodenWall(Clone)"));
            // Its materials spent, building stops.
            Assert.Equal((0, 0, false), (Count("Items/Wood"), Count("Items/Scrap"), CraftingMode.instance.buildingMode));
        }

        [Fact]
        public void AGeneratorChargesTheBatteryThatAMachineAndALampDrawFrom()
        {
            // The camp's power grid is already wired when the game starts, so no items are needed.
            Start();
            var battery = At("BuiltItems/Battery").GetComponent<Battery>();
            var lamp = At("Camp/Lamp").GetComponent<LampInteraction>();
            // Charged from empty since the start; each user has taken its charge along a wire.
            Assert.Equal(100, battery.amount);
            // The furnace, the lamp and the watering machine all report energy.
            Assert.True(At("BuiltItems/Furnace").GetComponent<EnergyUser>().hasEnergy && lamp.hasEnergy && At("Camp/WateringMachine").GetComponent<WateringMachineInteraction>().hasEnergy);
            // The order matters: connections ending at the battery must start at these four
            // objects in this sequence.
            Assert.Equal(new[] { "Generator", "Lamp", "Furnace", "WateringMachine" }, ConnectionMap.instance.connections.Where(c => c.pointB == battery.gameObject).Select(c => c.pointA.name));
            // A lit lamp draws 20 a second, more than the generator gives, until the battery is empty.
            Do("hover Camp/Lamp", "press E", "wait 3");
            Assert.True(lamp.lightOb.activeSelf);
            // Three seconds of the lit lamp bring the battery from 100 into the range 50 to 80.
            Assert.InRange(battery.amount, 50, 80);
            Do("wait 8");
            // Eight seconds more and the light is off, the battery having run dry.
            Assert.False(lamp.lightOb.activeSelf);
            int drained = battery.amount;
            Do("wait 3");
            // With the lamp off, the generator alone raises the charge within 3 s.
            Assert.True(battery.amount > drained);
            // Without the generator: 9 is short of the furnace's 10, so nothing is drawn; 10 is.
            var furnace = At("BuiltItems/Furnace").GetComponent<EnergyUser>();
            // With the generator off, only the users' draws can change the battery's amount.
            At("Camp/Generator").SetActive(false);
            (battery.amount, furnace.hasEnergy) = (9, false);
            Do("wait 2");
            // Two seconds later the 9 is still there and the furnace still has no energy.
            Assert.Equal((9, false), (battery.amount, furnace.hasEnergy));
            battery.amount = 10;
            Do("wait 1.1");
            // With exactly 10 the furnace takes it all within 1.1 s: the battery reads 0, the
            // furnace has energy, and the bolt icon shows.
            Assert.Equal((0, true, true), (battery.amount, furnace.hasEnergy, battery.boltIcon.activeSelf));
        }

        [Fact]
        public void ThePotCooksTheSoupFromHarvestedVegetables()
        {
            Start();
            // Tomato seeds, carrot seeds and an empty bucket are picked up in that order.
            Do("hover Camp/TomatoSeeds", "press E", "hover Camp/CarrotSeeds", "press E", "hover Camp/EmptyBucket", "press E");
            // Slot gives the number key for the first slot holding the item: slot 0 maps to
            // Alpha1.
            int Slot(string item) => Inventory.instance.items.First(i => i.item == Resources.Load<Item>(item)).slotID + 1;
            // Two tomatoes, one watered from the well; then a carrot where the watering machine reaches.
            Do("hover BuiltItems/FarmPlot", "press E", "hover BuiltItems/FarmPlot2", "press E", "wait 10.5");
            // Alpha3 is the bucket, the third item picked up. It is filled at the well and tips
            // onto the first plot, and then 63 s pass for ripening.
            Do("press Alpha3", "hover Camp/Well", "press E", "hover BuiltItems/FarmPlot", "press E", "wait 63");
            // Both tomatoes are harvested, then carrot seeds chosen by their slot go into the
            // second plot, where the watering machine reaches.
            Do("hover BuiltItems/FarmPlot", "press E", "hover BuiltItems/FarmPlot2", "press E", $"press Alpha{Slot("FarmItems/CarrotSeeds")}", "press E", "wait 58");
            Do("hover BuiltItems/FarmPlot2", "press E");
            // Two tomatoes and one carrot are ready for the pot.
            Assert.Equal((2, 1), (Count("FarmItems/Tomato"), Count("FarmItems/Carrot")));
            // Over the pot, each item is chosen by its key and put in with E; E is pressed twice
            // for the two tomatoes.
            Do("hover Camp/CookingPot", $"press Alpha{Slot("FarmItems/Tomato")}", "press E", "press E", $"press Alpha{Slot("FarmItems/Carrot")}", "press E");
            Assert.Equal((0, 0), (Count("FarmItems/Tomato"), Count("FarmItems/Carrot")));
            // After 20.5 s of cooking, E takes the soup out.
            Do("wait 20.5", "press E", "frames 1");
            Assert.Equal(1, Count("Items/VegetableSoup"));
            Assert.Contains("Notification/Window/Text \"+1 Vegetable Soup\"", Screen());
        }

        [Fact]
        public void APoweredFurnaceSmeltsOreAndItAndAPlantedPlotKeepTheirWorkThroughASave()
        {
            // Two ore, so that one is left over after the furnace takes one.
            Start(("Items/MetalOre", 2));
            Assert.True(At("BuiltItems/Furnace").GetComponent<EnergyUser>().hasEnergy);
            // Alpha2 picks the tomato seeds, which sit in the second slot after the ore.
            Do("hover BuiltItems/Furnace", "press E", "hover Camp/TomatoSeeds", "press E", "press Alpha2", "hover BuiltItems/FarmPlot2", "press E");
            // One ore went into the furnace and one seed into the plot.
            Assert.Equal((1, 1), (Count("Items/MetalOre"), Count("FarmItems/TomatoSeeds")));
            // The camp's furnace and plots stand as built pieces, so the save keeps the melt and the tomato.
            SaveAndLoad();
            // The save read back is the single file that the pause menu's save wrote.
            var saved = OnlySave().craftingContainer;
            // A single furnace entry: index 1, working, holding the ore's id.
            Assert.Equal((1, true, 104), saved.furnacesData.Select(f => (f.indexID, f.isWorking, f.oreID)).Single());
            // Of the farm entries only one is active, at index 3, with the planted seed's id.
            Assert.Equal((3, true, 220), saved.farmsData.Where(f => f.isActive).Select(f => (f.indexID, f.isActive, f.seedID)).Single());
            // The melt starts again on loading and takes 20 seconds.
            Do("wait 20.5");
            // After loading, the furnace exists as a Furnace(Clone), and its ready icon shows once
            // the restarted melt is done.
            Assert.True(At("BuiltItems/Furnace(Clone)/ReadyIcon").activeSelf);
            Do("hover BuiltItems/Furnace(Clone)", "press E");
            Assert.Equal(1, Count("Items/MetalBar"));
            // Taking the bar turns the ready icon off again.
            Assert.False(At("BuiltItems/Furnace(Clone)").transform.Find("ReadyIcon").gameObject.activeSelf);
            // Watered by the machine, the tomato ripens.
            Do("wait 60", "hover FarmPlot(Clone)#2", "press E");
            Assert.Equal(1, Count("FarmItems/Tomato"));
        }

        [Fact]
        public void SeedsArePlantedWateredGrownHarvestedAndMadeFromFood()
        {
            Start();
            Do("hover Camp/CarrotSeeds", "press E", "hover Camp/EmptyBucket", "press E");
            // Planting both plots uses up every carrot seed picked up.
            Do("hover BuiltItems/FarmPlot", "press E", "hover BuiltItems/FarmPlot2", "press E");
            Assert.Equal(0, Count("FarmItems/CarrotSeeds"));
            // After ten seconds both ask for water: the watering machine waters the plot in its reach.
            Do("wait 12.5");
            // Only the first plot shows the water icon, because the watering machine reached the
            // second one.
            Assert.Equal((true, false), (At("BuiltItems/FarmPlot/WaterIcon").activeSelf, At("BuiltItems/FarmPlot2").transform.Find("WaterIcon").gameObject.activeSelf));
            // Alpha2 is the bucket, filled at the well.
            Do("press Alpha2", "hover Camp/Well", "press E");
            Assert.Equal(1, Count("Items/WaterBucket"));
            Do("hover BuiltItems/FarmPlot", "press E");
            // Watering hands the bucket back empty.
            Assert.Equal((0, 1), (Count("Items/WaterBucket"), Count("Items/EmptyBucket")));
            // Past half growth, the console grows both at once: each shows its carrot.
            Do("wait 30", "press Escape", "press BackQuote", "type Console/Input growallnow", "press Return", "press Escape", "frames 1");
            Assert.True(Exists("FarmPlot/Carrot(Clone)") && Exists("FarmPlot2/Carrot(Clone)"));
            Do("hover BuiltItems/FarmPlot", "press E", "hover BuiltItems/FarmPlot2", "press E");
            Assert.Equal(2, Count("FarmItems/Carrot"));
            int seeds = Count("FarmItems/CarrotSeeds");
            Do("press Alpha1", "hover Camp/SeedMaker", "press E");
            // The seed maker turns one carrot into three seeds: carrots go 2 to 1 and seeds rise
            // by 3.
            Assert.Equal((1, seeds + 3), (Count("FarmItems/Carrot"), Count("FarmItems/CarrotSeeds")));
        }

        [Fact]
        public void GatheringGivesLootAndWhatIsGatheredStaysGoneAfterALoad()
        {
            // The axe and sword fill slots 1 and 2; the wood and scrap pay for the shovel.
            Start(("Items/Axe", 1), ("Items/Sword", 1), ("Items/Wood", 2), ("Items/Scrap", 2));
            // The shovel is made at the workbench, the pickaxe lies in the camp.
            Do("hover Camp/Workbench", "press E", "click TableSlot(Clone)#2", "click TableMenu/Window/Craft", "wait 2.5", "click TableMenu/Window/Close", "wait 0.5");
            Do("hover Camp/Pickaxe", "press E");
            // The slot order fixes the keys used below: Alpha1 axe, Alpha2 sword, Alpha3 shovel,
            // Alpha4 pickaxe. The crafting materials are all spent.
            Assert.Equal("Axe Sword Shovel Pickaxe", string.Join(" ", Inventory.instance.items.OrderBy(i => i.slotID).Select(i => i.item.name)));
            // The quest item lets G turn fight mode on for the sword swing.
            QuestInventory.instance.questItems.Add(Resources.Load<Item>("Quests/Items/TeleportKey"));
            // The loot objects' ids are taken now so each drop can be checked against them.
            var loot = LootManager.instance.lootObjects.Select(i => i.id).ToArray();
            Vector3 Where(string path) => At(path).transform.position;
            // The positions are recorded first, because gathering removes these objects.
            var (tree, stump, rock, crate) = (Where("Camp/Tree"), Where("Camp/Stump"), Where("Camp/Rock"), Where("Camp/Crate"));
            // Holding the button with the tool in hand: three strokes each.
            Do("hover Camp/Tree", "hold Mouse0", "press E", "wait 3.5", "release Mouse0");
            // Alpha3 takes the shovel for the stump.
            Do("press Alpha3", "hover Camp/Stump", "hold Mouse0", "press E", "wait 3.5", "release Mouse0");
            // A rock needs the pickaxe.
            Do("hover Camp/Rock", "press E", "frames 1");
            Assert.Contains("Notification/Window/Text \"Pickaxe Required\"", Screen());
            // Alpha4 takes the pickaxe, and the rock is then worked the same way.
            Do("press Alpha4", "hover Camp/Rock", "hold Mouse0", "press E", "wait 3.5", "release Mouse0");
            // In fight mode a swing of the sword turned toward the crate breaks it.
            Do("press Alpha2", "hover BuiltItems/Furnace", "press G", "press Mouse0", "wait 0.3", "hover Camp/CookingPot", "wait 0.5");
            string[] gathered = { "Camp/Tree", "Camp/Stump", "Camp/Rock", "Camp/Crate" };
            Assert.All(gathered, p => Assert.False(Exists(p)));
            // A felled tree leaves an object named Trunk behind.
            Assert.True(Exists("Trunk"));
            foreach (var (spot, up) in new[] { (tree, 1f), (stump, 1f), (rock, 1f), (crate, 1.5f) })
                Assert.Contains(Drops(spot + Vector3.up * up, 0.1f).Single(), loot.Select(id => (id, 1)));
            SaveAndLoad();
            // After the load, none of the four objects is back, and the trunk is still there.
            Assert.All(gathered, p => Assert.False(Exists(p)));
            Assert.True(Exists("Trunk"));
        }
    }
}
