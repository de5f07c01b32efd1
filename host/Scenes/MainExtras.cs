// Scene "Main": pick-ups the achievement counters count, the developer console's
// command list, the end of the prologue, the JSON export of crafting items and the walker.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void MainExtras()
        {
            // A clearing west of the start: gathered plants and scrap, and the way out of the prologue.
            var area = Obj("Clearing", world.transform, new Vector3(-8, 0, 0)).transform;
            GameObject Thing(string name, Vector3 position, float size = 0.4f) => Interactive(Obj(name, area, position), Vector3.one * size);
            void Pickup(string name, string item, int amount, Vector3 position, bool playerPackage = false) =>
                ItemToTake(Thing(name, position), "Items/" + item, amount, playerPackage);
            string[] herbs = { "RedHerb", "GreenHerb", "BlueHerb" };
            for (int i = 0; i < 10; i++)
                Pickup("Herb" + i, herbs[i % 3], 1, Quaternion.Euler(0, i * 36, 0) * new Vector3(0, 0.2f, 1.8f));
            Pickup("Scrap", "Scrap", 5, new Vector3(0.8f, 0.2f, 0.4f));
            Pickup("Electroscrap", "Electroscrap", 2, new Vector3(-0.8f, 0.2f, 0.4f));
            Pickup("Mushrooms", "Mushrooms", 3, new Vector3(0, 0.2f, -0.8f));
            Pickup("LostBag", "Scrap", 4, new Vector3(0, 0.2f, 0.8f), true);
            Thing("EndProlog", new Vector3(0, 0.5f, -2.6f), 1).AddComponent<EndPrologInteraction>();

            // The walker: a six-legged seat under the player, shown by the console's usewalker. The
            // corner legs step in diagonal pairs (MoveControllerIK), the middle pair in turn
            // (WalkerLegController); each foot target stays planted until its body anchor is a step away.
            var walker = Hidden(Obj("Walker", player.transform)).transform;
            var legs = new[] { (-0.8f, 0.8f), (0.8f, 0.8f), (-0.8f, -0.8f), (0.8f, -0.8f), (-1f, 0), (1f, 0) }.Select((p, i) =>
            {
                var leg = Obj("Leg" + (i + 1), walker, new Vector3(p.Item1, 0.8f, p.Item2));
                return Add<LegController>(leg, l => (l.footTarget, l.bodyAnchor) = (Obj("Foot", leg.transform, new Vector3(0, -0.8f, 0)).transform, Obj("Anchor" + (i + 1), walker, new Vector3(p.Item1, 0, p.Item2)).transform));
            }).ToArray();
            var quad = walker.gameObject.AddComponent<MoveControllerIK>();
            (quad.leg01, quad.leg02, quad.leg03, quad.leg04) = (legs[0], legs[1], legs[2], legs[3]);
            var pair = walker.gameObject.AddComponent<WalkerLegController>();
            (pair.leg01, pair.leg02) = (legs[4], legs[5]);

            // The console's inspector: its commands (lowercase text -> method), the walker and the
            // player's parts that hideplayer hides.
            var console = menus.Find("PauseMenu").GetComponent<ConsoleManager>();
            Object.Destroy(console.walker);
            console.walker = walker.gameObject;
            console.hideArray = new[] { "Body", "Hat", "Backpack" }.Select(n => player.transform.Find(n).gameObject).ToArray();
            console.commands = new[]
            {
                "StatsFull", "UnlockMap", "SetDay", "HideGUI", "ShowGUI", "UnlimitedCrafting", "Clear", "AttackBase", "EndAttack", "TimeReset",
                "PrintAttackTime", "StopTime", "StartTime", "CameraLock", "CameraUnlock", "ResetCamera", "MoveCameraUp", "MoveCameraDown",
                "CenterTeleport", "GrowAllNow", "NoAttack", "HideGrid", "ShowGrid", "InstantSpawn", "NormalSpawn", "SmallRaid", "MediumRaid",
                "BigRaid", "UseWalker", "HidePlayer", "ShowPlayer", "CameraLerp",
            }.Select(m => new GameCommand { command = m.ToLower(), method = m }).ToArray();

            // The translation export runs once when the scene starts.
            Obj("JsonExporter").AddComponent<JsonExportert.JsonExporter>();
        }
    }
}
