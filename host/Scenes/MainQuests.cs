// Scene "Main": the quest line's places. The crash site west of the start (the old
// part, the stranger, the generator, the switch and its door, the oxygen filter and scrap for
// it), the shed south of it (bed, sign, wreck, skill book, blueprint, lever and gate, the door
// to the station), the teleport station far to the north-east (exit door, teleport machine, a
// red crystal); the areas and their map markers, the extra marker, the quest event and the
// beacon the blueprint unlocks. The camp of the quest is the one east of the start.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainQuests()
        {
            var root = Obj("Quests", world.transform).transform;
            T Asset<T>(string path) where T : UnityEngine.Object => Resources.Load<T>(path);
            // An interactable, named by an InteractableItem.
            T Thing<T>(string name, Vector3 pos, Vector3 size, string item, Action<T> setup = null) where T : Interactable =>
                Add<T>(Interactive(Obj(name, root, pos), size), t => { if (item != null) t.interactableItem = Asset<InteractableItem>("InteractableItems/" + item); setup?.Invoke(t); });
            GameObject Mark(Component c) => Hidden(Obj("Mark", c.transform, new Vector3(0, 1.5f, 0)));
            GameObject With<T>(GameObject g) where T : Component { g.AddComponent<T>(); return g; }
            void Pickup(string name, Vector3 pos, string item, int amount) => ItemToTake(Interactive(Obj(name, root, pos), Vector3.one * 0.6f), item, amount);
            var (crashSite, shed, station) = (new Vector3(-14, 0, 0), new Vector3(-14, 0, -8), new Vector3(200, 0, 200));

            // The beacon: a building piece shown in the Blueprint tab once its blueprint is taken.
            Add<BuiltItem>(Interactive(WorldPrefab("Beacon", "Prefabs/Crafting/Beacon"), new Vector3(0.5f, 2, 0.5f), new Vector3(0, 1, 0)));

            // The crash site: take the part, talk to the stranger, give the part to his generator,
            // turn on the switch of the filter room and repair its filter with scrap.
            var oldPart = Asset<Item>("Quests/Items/OldPart");
            Thing<TakeQuestItem>("OldPart", crashSite + new Vector3(-1.5f, 0.2f, 1.5f), new Vector3(0.6f, 0.4f, 0.6f), null, t => (t.getItemName, t.item, t.showHelp) = (true, oldPart, new string[0]));
            Thing<NpcInteraction>("Stranger", crashSite + new Vector3(-2.5f, 1, -0.5f), new Vector3(0.8f, 2, 0.8f), "Stranger", n => n.mark = Mark(n));
            Thing<GiveQuestShow>("Generator", crashSite + new Vector3(2.5f, 0.6f, -0.5f), Vector3.one * 1.2f, "Generator", g =>
            {
                (g.id, g.requiredItem, g.mark) = (1, oldPart, Mark(g));
                (g.showObject, g.hideObject) = (With<Light>(Obj("Light", g.transform, Vector3.up)), With<ParticleSystem>(Obj("Smoke", g.transform, Vector3.up)));
                g.giveQuestEvents = new[] { new GiveQuestShow.GiveQuestEvent { animator = g.gameObject.AddComponent<Animator>(), parameter = "Running" } };
            });
            var door = With<Animator>(Obj("FilterRoomDoor", root, crashSite + new Vector3(1.5f, 1.25f, -3.5f)));
            Thing<SwitchDoor>("Switch", crashSite + new Vector3(1.5f, 1, 2), new Vector3(0.4f, 0.8f, 0.3f), "Switch", w =>
            {
                w.gameObject.AddComponent<Animator>();
                (w.switch_id, w.door, w.triggerSwitch, w.triggerDoor, w.mark) = (1, door, "Switch", "Open", Mark(w));
            });
            Thing<FilterInteraction>("OxygenFilter", crashSite + new Vector3(0, 1, -2.5f), new Vector3(1, 2, 1), "OxygenFilter", f =>
            {
                f.gameObject.AddComponent<AudioSource>();
                (f.id, f.mark, f.particles) = (1, Mark(f), With<ParticleSystem>(Obj("Particles", f.transform)));
                f.requiredItems.Add(new FilterRequired { item = Asset<Item>("Items/Scrap"), requiredAmount = 5 });
            });
            Pickup("ScrapPile", crashSite + new Vector3(1.5f, 0.3f, -1.5f), "Items/Scrap", 8);
            var quests = managers.GetComponent<QuestManager>();
            quests.questEvents = quests.questEvents.Append(new QuestEvent { name = "FilterRoomLight", gameEvent = Hidden(With<Light>(Obj("FilterRoomLight", root, crashSite + new Vector3(0, 3, -3)))) }).ToArray();

            // The shed.
            Thing<BedInteraction>("Bed", shed + new Vector3(-2, 0.3f, 0), new Vector3(1, 0.6f, 2), "Bed", d => d.renewHealth = true);
            Thing<SignInteraction>("Sign", shed + new Vector3(2, 1, 1), new Vector3(0.6f, 1.2f, 0.2f), "Sign");
            Thing<PointlessInteraction>("Wreck", shed + new Vector3(2, 0.5f, -1.5f), Vector3.one * 1.2f, "Wreck");
            Thing<BookInteraction>("OldBook", shed + new Vector3(0.5f, 0.2f, 1.8f), new Vector3(0.5f, 0.4f, 0.5f), "OldBook", k => k.skillType = BookInteraction.SkillType.Technology);
            Thing<TakeBlueprint>("Blueprint", shed + new Vector3(-1, 0.2f, 1.8f), new Vector3(0.6f, 0.4f, 0.6f), "Blueprint", t => (t.craftingItem, t.showHelp) = (Asset<CraftingItem>("CraftingItems/Beacon"), new string[0]));
            var gate = With<Animator>(Obj("Gate", root, shed + new Vector3(1.5f, 1.5f, -3)));
            Thing<DoorSwitchInteraction>("Lever", shed + new Vector3(0, 1, -2.2f), new Vector3(0.3f, 0.8f, 0.3f), "Lever", l => { l.gameObject.AddComponent<Animator>(); l.door = gate; });

            // The door between the shed and the station, which counts as inside.
            var entry = Obj("StationEntry", root, station);
            var stationDoor = Thing<TeleportInteraction>("StationDoor", shed + new Vector3(-1.8f, 1.2f, -2.5f), new Vector3(1, 2.4f, 0.3f), "Door", t => (t.targetPlace, t.inside) = (entry.transform, true));
            Thing<TeleportInteraction>("ExitDoor", station + new Vector3(0, 1.2f, 2.5f), new Vector3(1, 2.4f, 0.3f), "Door", t => t.targetPlace = Obj("ShedDoorstep", root, shed + new Vector3(-1.8f, 0, -1.5f)).transform);
            var floor = Obj("StationFloor", root, station + new Vector3(0, -0.5f, 0));
            (floor.tag, floor.layer) = ("Ground", 8);
            floor.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
            var machine = Thing<TeleportMachineInteraction>("TeleportMachine", station + new Vector3(2.5f, 1, 0), new Vector3(1, 2, 1), "TeleportMachine", m =>
                (m.id, m.mark, m.crystal, m.teleportLight) = (1, Mark(m), Hidden(Obj("Crystal", m.transform, Vector3.up)), Hidden(With<Light>(Obj("Light", m.transform, Vector3.up * 2)))));
            Pickup("RedCrystal", station + new Vector3(-1.5f, 0.2f, 1.5f), "Items/RedCrystal", 1);

            // Map markers at their places' map positions (Map's scale about the world's centre);
            // entering an area discovers its marker. The station's marker carries there by its machine.
            var markers = menus.Find("PlayerMenu/Map/Content/Markers");
            MapMarker Marker(string name, int id, Vector3 pos, string fallback, Transform last = null, TeleportMachineInteraction teleport = null)
            {
                var g = UI(name, markers);
                g.transform.localPosition = new Vector3(pos.x * 1.95f, pos.z * 1.95f, 0);
                g.AddComponent<RawImage>();
                var point = Obj(name + "Point", root, pos).transform;
                return Add<MapMarker>(g, m => (m.id, m.name, m.worldPos, m.lastPositionMap, m.teleportMachine, m.canTeleport) = (id, fallback, point, last ?? point, teleport, teleport != null));
            }
            void Area(string name, Vector3 pos, float radius, MapMarker marker)
            {
                var g = Obj(name, root, pos);
                g.layer = 9;
                var sphere = g.AddComponent<SphereCollider>();
                (sphere.isTrigger, sphere.radius) = (true, radius);
                g.AddComponent<AreaTrigger>().mapMarker = marker;
            }
            Area("CrashSiteArea", crashSite, 4, Marker("CrashSite", 201, crashSite, "Crash Site"));
            Area("StationArea", station, 5, Marker("TeleportStation", 204, station + new Vector3(1, 0, 1), "Teleport Station", stationDoor.transform, machine));
            Marker("MushroomForest", 203, new Vector3(-60, 0, 60), "Mushroom Forest");
            menus.Find("PlayerMenu/Map/Content/ExtraMarker").gameObject.AddComponent<ExtraMapMarker>();
        }
    }
}
