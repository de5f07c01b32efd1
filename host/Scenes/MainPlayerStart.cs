// Scene "Main" (the player): the prefabs the items name (held weapons and radar,
// armour meshes, the backpack lamp), pick-ups beside the start, the desert's border, a tutorial
// trigger at the edge of a valley below the oxygen line, and the inventory's restack button, drop
// area and the select handlers of the armour and backpack slots.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void MainPlayerStart()
        {
            foreach (var w in new[] { "Pickaxe", "Axe", "Shovel", "Sword" }) Prefab(w, "Prefabs/Weapons/" + w);
            foreach (var a in new[] { "Helmet", "ChestArmor", "LegArmor", "Boots" }) Prefab(a, "Prefabs/Armor/" + a).AddComponent<SkinnedMeshRenderer>();
            Resources.Register("Prefabs/Radar", PrefabOf<ItemRadar>("Radar"));
            // The lamp on the backpack lights the player's way: its tag picks LightManager's "Lamp" light.
            var lamp = Prefab("Lamp", "Prefabs/Backpack/Lamp");
            var lampLight = Obj("Light", lamp.transform);
            lampLight.AddComponent<Light>();
            Add<BackpackLamp>(lamp, l => l.lamp = lampLight);
            lamp.AddComponent<LampManager>().tag = "Lamp";

            // Restack and a drop area beside the inventory; a click on a worn piece takes it off.
            var inventory = hud.Find("Inventory");
            Add<RestackButton>(TextUI("Restack", inventory, "Restack").gameObject);
            Add<DropSlot>(TextUI("DropSlot", inventory, "Drop").gameObject);
            foreach (Transform s in menus.Find("PlayerMenu/Character/ArmorSlots")) Add<CustomSlotSelect>(s.gameObject, c => c.selectType = CustomSlotSelect.SelectType.Armor);
            foreach (Transform s in menus.Find("PlayerMenu/Character/BackpackSlots")) Add<CustomSlotSelect>(s.gameObject, c => c.selectType = CustomSlotSelect.SelectType.Backpack);

            // Items to take with E (layer 12, a collider and an outline) or by walking over them.
            void Pickup(string item, int amount, Vector3 pos, bool auto = false)
            {
                var g = Obj(item.Substring(item.IndexOf('/') + 1), world.transform, pos);
                g.layer = 12;
                if (auto) (g.tag, g.AddComponent<SphereCollider>().isTrigger) = ("AutoPickUp", true);
                else g.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
                g.AddComponent<Outline>().enabled = false;
                ItemToTake(g, item, amount);
            }
            Pickup("Items/Axe", 1, new Vector3(-2, 0.3f, 1));
            Pickup("Items/Radar", 1, new Vector3(-1, 0.3f, 2));
            Pickup("Items/SmallMeal", 3, new Vector3(0, 0.3f, 2.5f));
            Pickup("Items/OxygenPotion", 2, new Vector3(1, 0.3f, 2));
            Pickup("Items/ArmorPotion", 1, new Vector3(2, 0.3f, 1));
            Pickup("Armor/Helmet", 1, new Vector3(2, 0.3f, -1));
            Pickup("BackpackItems/BackpackLamp", 1, new Vector3(-2, 0.3f, -1));
            Pickup("Items/Scrap", 30, new Vector3(1, 0.3f, -2));
            Pickup("Items/Sword", 1, new Vector3(-1, 0.3f, -2));
            Pickup("Items/Wood", 5, new Vector3(0, 0.5f, 6), true);

            // The desert south of the start: its border sets the biome, whose ground the footsteps
            // sound and print; a border just north of it sets the forest back on the way home.
            void Border(string name, BiomeType biome, float z)
            {
                var g = Obj(name, world.transform, new Vector3(0, 1, z));
                var box = g.AddComponent<BoxCollider>();
                (box.isTrigger, box.size) = (true, new Vector3(60, 2, 1));
                g.AddComponent<BiomeTrigger>().biomeType = biome;
            }
            Border("ForestBorder", BiomeType.Forest, -20);
            Border("DesertBorder", BiomeType.Desert, -24);

            // A valley north of the start, 1.5 below the ground: under the first oxygen line.
            // The ground around it is cut into boxes; six steps lead down.
            void Solid(string name, Vector3 min, Vector3 max)
            {
                var g = Obj(name, world.transform, (min + max) / 2);
                (g.tag, g.layer) = ("Ground", 8);
                g.AddComponent<BoxCollider>().size = max - min;
            }
            var ground = world.transform.Find("Ground").GetComponent<BoxCollider>();
            (ground.center, ground.size) = (new Vector3(0, 0, -235), new Vector3(1000, 1, 530));
            Solid("GroundNorth", new Vector3(-500, -1, 50), new Vector3(500, 0, 500));
            Solid("GroundWest", new Vector3(-500, -1, 30), new Vector3(-10, 0, 50));
            Solid("GroundEast", new Vector3(10, -1, 30), new Vector3(500, 0, 50));
            Solid("Valley", new Vector3(-10, -3, 30), new Vector3(10, -1.5f, 50));
            for (int i = 1; i <= 6; i++) Solid("Step" + i, new Vector3(-2, -3, 29.5f + 0.5f * i), new Vector3(2, -0.25f * i, 30 + 0.5f * i));
            var edge = Obj("OxygenTrigger", world.transform, new Vector3(0, 0, 27));
            edge.AddComponent<SphereCollider>();
            var trigger = edge.AddComponent<TutorialTrigger>();
            (trigger.windowName, trigger.radius) = ("Oxygen", 3);
            TutorialWindow("Oxygen", "There is no oxygen down there: your oxygen runs out, so come back up in time.", 10);
        }
    }
}
