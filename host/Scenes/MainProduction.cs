// Scene "Main": a camp east of the start (its area, map marker, switch and grid) with a
// chest, a workbench, a cooking pot, a generator charging a battery that a lamp, a furnace and a
// watering machine draw from, two farm plots, a well, a seed maker, a pickaxe, seeds and a bucket,
// and things to gather (a tree, a stump, a rock, a crate); the crafting items' prefabs, the
// building menu's tabs and destroy button, the chest's take-all button, the cooking recipes and
// the player's chop and dig clips. The raider camp (MainFight) shares its base, battery and
// generator helpers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainProduction()
        {
            T Asset<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path);
            var camp = Obj("Camp", world.transform, new Vector3(10, 0, 0)).transform;
            // A solid interactable, w wide and h high, standing on the ground.
            GameObject Thing(GameObject g, float w = 0.8f, float h = 1) => Interactive(g, new Vector3(w, h, w), new Vector3(0, h / 2, 0));
            // Around the camp's centre: angle in degrees from east, r metres out.
            Vector3 Around(float angle, float r) => new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), 0, Mathf.Sin(angle * Mathf.Deg2Rad)) * r;
            GameObject Place(string name, float angle, float r, float w = 0.8f, float h = 1) => Thing(Obj(name, camp, Around(angle, r)), w, h);
            // The camp's battery, furnace and farm plots stand under BuiltItems as built pieces of their CraftingItem, so saves keep them.
            void Built(string item, string name, float angle, float r = 2.3f)
            {
                var g = UnityEngine.Object.Instantiate(Asset<GameObject>("Prefabs/Crafting/" + item), camp.position + Around(angle, r), Quaternion.identity, world.transform.Find("BuiltItems"));
                (g.name, g.GetComponent<BuiltItem>().craftingItem) = (name, Asset<CraftingItem>("CraftingItems/" + item));
            }
            GameObject Loot(GameObject g) { g.AddComponent<DropRandomLoot>(); return g; }
            void Farm(GameObject g) => Add<FarmInteraction>(g, f =>
            {
                (f.growPosition, f.emptyBucket) = (Obj("Grow", g.transform, new Vector3(0, 0.2f, 0)).transform, Asset<Item>("Items/EmptyBucket"));
                (f.waterIcon, f.splashSounds) = (Hidden(Obj("WaterIcon", g.transform, new Vector3(0, 1.5f, 0))), Many<AudioClip>("Splash", 2));
            });
            void Furnace(GameObject furnace)
            {
                furnace.AddComponent<Animator>();
                var furnaceEnergy = furnace.AddComponent<EnergyUser>();
                furnaceEnergy.requiredEnergy = 10;
                Energy(furnaceEnergy, ConnectionType.EnergyUser);
                var ready = Hidden(Obj("ReadyIcon", furnace.transform, new Vector3(0, 1.5f, 0)));
                ready.AddComponent<SpriteRenderer>();
                Add<FurnaceInteraction>(furnace, f => f.readyIcon = ready);
            }
            void Chest(GameObject g, params InventoryItem[] items)
            {
                g.AddComponent<CustomItemContainer>().items = new List<InventoryItem>(items);
                Add<ChestInteraction>(g, c => (c.canSetTag, c.interactableItem) = (true, Asset<InteractableItem>("InteractableItems/Chest")));
            }

            // The models a farm plot grows: the seedling, then the crop.
            foreach (var p in new[] { "Seedling", "Crops/Tomato", "Crops/Carrot" }) WorldPrefab(p.Substring(p.IndexOf('/') + 1), "Prefabs/" + p);
            // What the building menu places: each piece's prefab and one preview shape that tests the ground.
            GameObject Piece(string name, float w, float h) { var g = Thing(WorldPrefab(name, "Prefabs/Crafting/" + name), w, h); Add<BuiltItem>(g); return g; }
            Piece("WoodenWall", 1, 2);
            Battery(Piece("Battery", 0.6f, 1));
            Farm(Piece("FarmPlot", 0.9f, 0.2f));
            Chest(Piece("Chest", 0.8f, 0.8f));
            Furnace(Piece("Furnace", 0.8f, 1));
            var preview = WorldPrefab("Preview", "Prefabs/Crafting/Preview");
            preview.layer = 2;
            preview.AddComponent<Rigidbody>().isKinematic = true;
            var shape = preview.AddComponent<BoxCollider>();
            (shape.isTrigger, shape.center, shape.size) = (true, new Vector3(0, 0.5f, 0), new Vector3(0.9f, 1, 0.9f));
            preview.AddComponent<BuildingTrigger>();
            foreach (var (x, z) in new[] { (-0.4f, -0.4f), (-0.4f, 0.4f), (0.4f, -0.4f), (0.4f, 0.4f) })
            {
                var point = Obj("BuildPoint", preview.transform, new Vector3(x, 0, z));
                point.layer = 2;
                (point.AddComponent<BoxCollider>().isTrigger, point.GetComponent<BoxCollider>().size) = (true, Vector3.one * 0.1f);
                point.AddComponent<BuildPoint>();
            }
            world.transform.Find("BuildPointer").gameObject.AddComponent<MeshRenderer>();

            // The building menu: a tab per category and the destroy button.
            var gui = menus.Find("Crafting/Window");
            var tabs = UI("Categories", gui).transform;
            foreach (CraftingCategory category in Enum.GetValues(typeof(CraftingCategory)))
            {
                if (category == CraftingCategory.None) continue;
                var tab = TextUI(category.ToString(), tabs, category.ToString());
                var image = tab.gameObject.AddComponent<Image>();
                Add<CraftingCategorySelect>(tab.gameObject, s => (s.graphic, s.category) = (image, category));
            }
            var destroy = TextUI("Destroy", gui, "Destroy");
            destroy.gameObject.AddComponent<Image>();
            Add<CraftingDestroyButton>(destroy.gameObject);

            // The chest window: each slot moves its item to the inventory on click; Take All moves them all.
            var chestMenu = menus.Find("Chest").GetComponent<ChestInventory>();
            foreach (Transform slot in chestMenu.slotsParent) Add<CustomSlotSelect>(slot.gameObject);
            var takeAll = TextUI("TakeAll", chestMenu.containerUI.transform, "Take All");
            takeAll.gameObject.AddComponent<Image>();
            Add<TakeAllButton>(takeAll.gameObject);

            managers.GetComponent<CookingManager>().cookingRecipes = Resources.LoadAll<CookingRecipe>("CookingRecipes");
            // The chop (also the pickaxe's swing) and dig clips: three strokes each.
            var animator = player.GetComponent<Animator>();
            animator.AddClip("Cut", 3, null, (0.4f, "ReadyPosition"), (0.8f, "EndHit"), (1.4f, "ReadyPosition"), (1.8f, "EndHit"), (2.4f, "ReadyPosition"), (2.8f, "EndHit"));
            animator.AddClip("Dig", 3, null, (0.8f, "DigEvent"), (1.8f, "DigEvent"), (2.8f, "DigEvent"));

            // The camp: entering its area discovers and activates it; the switch lights its lamp.
            var area = camp.gameObject.AddComponent<SphereCollider>();
            (area.isTrigger, area.radius) = (true, 6);
            CampBase(camp, "Camp", 2, 6, ("CampSwitch", Around(218, 2.3f)), ("CampLamp", new Vector3(0, 0, 3.4f)), new Vector3(-3.4f, 0, 0));

            // Workshop: the chest holds what was left here, the workbench crafts tools, the pot cooks.
            Chest(Place("Chest", 160, 2.3f), new InventoryItem(Asset<Item>("Items/MetalOre"), 3, 0, 100), new InventoryItem(Asset<Item>("Items/Electroscrap"), 2, 1, 100));
            Add<TableInteraction>(Place("Workbench", 130, 2.3f), t => (t.type, t.interactableItem) = (TableItemType.Crafting, Asset<InteractableItem>("InteractableItems/Workbench")));
            var pot = Place("CookingPot", 95, 2.3f);
            pot.AddComponent<AudioSource>();
            Add<CookingInteraction>(pot, c =>
            {
                (c.oneIcon, c.twoIcon, c.soup) = (Hidden(Obj("One", pot.transform)), Hidden(Obj("Two", pot.transform)), Hidden(Obj("Soup", pot.transform)));
                (c.water, c.splashSounds) = (Obj("Water", pot.transform), Many<AudioClip>("Splash", 2));
            });

            // Energy: the generator charges the battery; the lamp, the furnace and the watering machine draw from it.
            Built("Battery", "Battery", 270, 3.6f);
            Generator(Place("Generator", 240, 3.6f));
            var lamp = Place("Lamp", 245, 2.3f, 0.5f, 1.6f);
            Obj("Glass", lamp.transform, new Vector3(0, 1.4f, 0)).AddComponent<MeshRenderer>();
            var light = Hidden(Obj("Light", lamp.transform, new Vector3(0, 1.4f, 0)));
            light.AddComponent<Light>();
            Add<LampInteraction>(lamp, l => (l.requiredEnergy, l.lightOb) = (20, light));
            Energy(lamp.AddComponent<EnergyItem>(), ConnectionType.EnergyUser);
            Built("Furnace", "Furnace", 275);
            var machine = Add<WateringMachineInteraction>(Place("WateringMachine", 310, 2.3f, 0.6f), w => (w.requiredEnergy, w.wateringRadius) = (10, 2));
            Energy(machine.gameObject.AddComponent<EnergyItem>(), ConnectionType.EnergyUser);

            // Farm: one plot in the watering machine's reach, one out of it; the well fills buckets.
            Built("FarmPlot", "FarmPlot", 25);
            Built("FarmPlot", "FarmPlot2", 340);
            Add<WellInteraction>(Place("Well", 60, 2.3f), w => w.waterBucket = Asset<Item>("Items/WaterBucket"));
            Add<SeedMakerInteraction>(Place("SeedMaker", 190, 2.3f));

            // Lying about the camp: the pickaxe for the rock, seeds for the plots and a bucket for the well.
            foreach (var (item, amount, angle) in new[] { ("Items/Pickaxe", 1, 45f), ("FarmItems/CarrotSeeds", 2, 135f), ("FarmItems/TomatoSeeds", 2, 225f), ("Items/EmptyBucket", 1, 315f) })
                ItemToTake(Place(item.Substring(item.IndexOf('/') + 1), angle, 1.7f, 0.6f, 0.6f), item, amount);

            // To gather: a tree (its stump stays to be dug up), an old stump, a rock and a crate.
            var treeItem = Asset<InteractableItem>("InteractableItems/Tree");
            void Stump(GameObject g) => Add<DigItem>(Thing(g, 0.6f, 0.5f), d => (d.hitsToDestroy, d.interactableItem, d.destroyedItem) = (3, treeItem, Loot(Hidden(Obj("Hole", g.transform)))));
            var tree = Place("Tree", 270, 1.3f, 0.6f, 2.5f);
            var trunk = Hidden(Obj("Trunk", tree.transform));
            Stump(trunk);
            Add<CutItem>(tree, c => (c.hitsToDestroy, c.interactableItem, c.treeTrunk, c.destroyedItem) = (3, treeItem, trunk, Loot(Hidden(Obj("FelledTree", tree.transform)))));
            Stump(Obj("Stump", camp, new Vector3(-1.3f, 0, 0)));
            var rock = Place("Rock", 0, 1.2f);
            Add<MineItem>(rock, m => (m.hitsToDestroy, m.destroyedItem) = (3, Hidden(Obj("Rubble", rock.transform))));
            var crate = Obj("Crate", camp, new Vector3(0, 0, 0.8f));
            var crateBox = crate.AddComponent<BoxCollider>();
            (crateBox.isTrigger, crateBox.center, crateBox.size) = (true, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 1, 0.8f));
            crate.AddComponent<CrushItem>();
        }

        // ---- shared with the raider camp (MainFight) ----
        /// <summary>A camp's base. Entering the camp (layer 9, its trigger added by the caller) shows its
        /// map marker and activates the base; raiders come from the base, or from the gate that raid()
        /// makes along with the base's light; the switch turns the base on and its lamp with it.</summary>
        static BuildingBase CampBase(Transform camp, string title, int id, float radius, (string name, Vector3 position) switchAt,
            (string name, Vector3 position) lampAt, Vector3 signAt, Func<(Transform gate, LightBase light)> raid = null)
        {
            camp.gameObject.layer = 9;
            var marker = UI(camp.name, menus.Find("PlayerMenu/Map/Content/Markers"));
            marker.AddComponent<RawImage>();
            var baseObject = Obj("Base", camp);
            var raids = baseObject.AddComponent<RaidSpawner>();
            var (gate, light) = raid != null ? raid() : (baseObject.transform, null);
            (raids.enemies, raids.spawnPositions) = (new string[0], new[] { gate });
            var buildingBase = Add<BuildingBase>(baseObject, b => (b.baseID, b.radius, b.grid, b.lights) = (id, radius, Hidden(Obj("Grid", camp)), light != null ? new[] { light } : new LightBase[0]));
            Add<AreaTriggerBase>(camp.gameObject, a => a.mapMarker = Add<MapMarker>(marker, m => (m.name, m.worldPos, m.isBase) = (title, camp, true)));
            var campSwitch = Interactive(Obj(switchAt.name, camp, switchAt.position), new Vector3(0.4f, 1.2f, 0.4f), new Vector3(0, 0.6f, 0));
            campSwitch.AddComponent<Animator>();
            var lamp = Obj(lampAt.name, camp, lampAt.position);
            lamp.AddComponent<Animator>();
            Add<BaseInteraction>(campSwitch, b => (b.baseID, b.baseCenter, b.radius, b.baseLamp, b.sign) = (id, baseObject.transform, radius, lamp, Obj("Sign", camp, signAt)));
            return buildingBase;
        }

        static void Energy(EnergyItem e, ConnectionType type) => (e.connectionType, e.wirePoint) = (type, new Vector3(0, 1, 0));

        static void Battery(GameObject g)
        {
            Obj("Light", g.transform, new Vector3(0, 1, 0)).AddComponent<MeshRenderer>();
            Add<Battery>(g, b => b.maxAmount = 100);
            Energy(g.AddComponent<EnergyItem>(), ConnectionType.EnergyStore);
        }

        static void Generator(GameObject g) => Energy(Add<EnergyProducer>(g, e => e.energyPerSecond = 10).gameObject.AddComponent<EnergyItem>(), ConnectionType.EnergyProducer);
    }
}
