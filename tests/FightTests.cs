// Scene "Main": fight mode against a robot, a spawner's robot that hunts the player,
// a camp's raid held off by a turret, and the boss of a raid day; played west of the start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FightTests : Play
    {
        static int Health => PlayerStats.instance.currentHealth;

        /// <summary>Fight mode needs a weapon in hand (the sword beside the start) and a quest item.</summary>
        void Armed()
        {
            NewGame();
            Do("hover World/Sword", "press E");
            QuestInventory.instance.questItems.Add(Resources.Load<Item>("Quests/Items/TeleportKey"));
        }

        /// <summary>Puts the player somewhere, as a teleport does.</summary>
        static void Warp(Vector3 position)
        {
            var controller = Player.GetComponent<CharacterController>();
            controller.enabled = false;
            Player.position = position;
            controller.enabled = true;
        }

        /// <summary>The player's health losses over the next seconds.</summary>
        List<int> Hits(float seconds, List<string> screens = null)
        {
            var hits = new List<int>();
            for (int i = 0, hp = Health; i < seconds * 50; i++, hp = Health)
            {
                Do("frames 1");
                if (Health < hp) hits.Add(hp - Health);
                if (i % 10 == 0) screens?.Add(Screen());
            }
            return hits;
        }

        [Fact]
        public void AMeleeRobotPatrolsThenChasesThePlayerToArmsLengthAndStrikes()
        {
            NewGame();
            Warp(new Vector3(-40, 0, 70));
            Do("wait 17");
            var robot = At("MeleeRobot(Clone)").transform;
            // It walked to a patrol point on the ground, out of sight of the player.
            Assert.True(Vector3.Distance(robot.position, new Vector3(-40, 0, 90)) > 1 && robot.position.y == 0);
            Assert.Equal(100, Health);
            Warp(robot.position - new Vector3(0, 0, 6));
            Do("wait 3");
            Assert.InRange(Vector3.Distance(robot.position, Player.position), 1.2f, 1.6f);
            // Standing at arm's length, it strikes with each swing of its arm.
            Assert.Equal(new[] { 15, 15 }, Hits(2.4f));
            // Walking into it keeps both on the ground.
            Do("hold W", "wait 1", "release W");
            Assert.True(Mathf.Abs(Player.position.y) < 0.01f && Mathf.Abs(robot.position.y) < 0.01f);
        }

        /// <summary>In fight mode, facing north below the melee robot's spawner, which sees the player.</summary>
        Transform FacingTheMeleeRobot()
        {
            Armed();
            Warp(new Vector3(-40, 0, 84));
            Do("mouse 960 900", "press G");
            return At("MeleeRobot(Clone)").transform;
        }

        [Fact]
        public void FightModeSwingsHitARobotUntilItDiesAndDropsItsLoot()
        {
            var robot = FacingTheMeleeRobot();
            var stats = robot.GetComponent<AgentStats>();
            Assert.True(FightMode.instance.isActive && At("Player/Shield").activeSelf);
            // It comes to arm's length and stands; each swing at it hits.
            Do("wait 3");
            Assert.InRange(Vector3.Distance(robot.position, Player.position), 1.2f, 1.6f);
            Do("press Mouse0", "wait 1");
            Assert.Equal(15, stats.currentHealth);
            Do("press Mouse0", "wait 1");
            Assert.True(stats == null);
            Assert.True(Inventory.instance.items[0].damaged < 100);
            // The loot bubble is picked up on touch once fight mode is off.
            Do("press G", "hold W", "wait 1.5", "release W");
            Assert.Contains(Inventory.instance.items, i => LootManager.instance.lootObjects.Contains(i.item));
        }

        [Fact]
        public void AKilledRobotLeavesTheChasersSoTheNextTutorialWindowOpensAndClosesAndTheDayAutosaves()
        {
            var robot = FacingTheMeleeRobot();
            Do("wait 3", "press Mouse0", "wait 1", "press Mouse0", "wait 1");
            Assert.True(robot == null);
            Assert.Empty(SpawnerManager.instance.chasingEnemies);
            // The old book in the shed gives a skill point and its tutorial window.
            Do("press G");
            Warp(new Vector3(-13.5f, 0, -7));
            Do("wait 1", "hover Quests/OldBook", "press E", "wait 1");
            Assert.Contains("Tutorial/Skills/Text", Screen());
            Do("hold Space", "wait 1", "release Space", "wait 1");
            Assert.True(PlayerController.instance.canMove);
            DayNightCycle.instance.time = 1199;
            Do("wait 30");
            Assert.Single(Directory.GetFiles(Path.Combine(dataDir, "Saves")));
        }

        [Fact]
        public void ASpawnersRobotPatrolsSeesChasesAndShootsAndTheShieldLowersTheHits()
        {
            Armed();
            Give("Armor/ChestArmor");
            Warp(new Vector3(-40, 0, 25));
            Do("wait 16");
            var robot = At("WheelRobot(Clone)").transform;
            Assert.NotEqual(new Vector3(-40, 0, 40), robot.position);
            Assert.Equal(0, robot.position.y);
            Assert.Empty(SpawnerManager.instance.chasingEnemies);

            Warp(robot.position - new Vector3(0, 0, 9.5f));
            Do("hover WheelRobot(Clone)");
            var bare = Hits(3);
            Assert.Contains(robot.gameObject, SpawnerManager.instance.chasingEnemies);
            Assert.InRange(Vector3.Distance(robot.position, Player.position), 5, 6.1f);
            Assert.NotEmpty(bare);
            Assert.All(bare, h => Assert.InRange(h, 10, 19));
            // Stepped back out of its range, the player is followed.
            Warp(Player.position - new Vector3(0, 0, 4.5f));
            Do("wait 2");
            Assert.InRange(Vector3.Distance(robot.position, Player.position), 5, 6.1f);
            // With chest armour (10) on, the raised shield takes the shots: a quarter, less the
            // armour, or none at all.
            var screens = new List<string>();
            Do("click Inventory/Slots/Slot1 right", "hover WheelRobot(Clone)", "press G");
            var shielded = Hits(6, screens);
            Assert.All(shielded, h => Assert.Equal(4, h));
            Assert.Contains(screens, s => s.Contains("\"Blocked!\""));
        }

        [Fact]
        public void ACampIsFoundAndSwitchedOnItsRaidComesAndABuiltTurretShootsTheRaiders()
        {
            NewGame();
            Give("Items/Scrap", 3);
            Give("Items/Electroscrap", 2);
            var camp = new Vector3(-100, 0, 40);
            Warp(camp + new Vector3(-1, 0, -2));
            Do("wait 1", "hover RaiderCamp/Switch", "press E");
            var buildingBase = At("RaiderCamp/Base").GetComponent<BuildingBase>();
            Assert.True(buildingBase.isActive && At("RaiderCamp/Switch").GetComponent<BaseInteraction>().isActive);
            Assert.Contains(Map.instance.discoveredMarkers, m => m.name == "Raider Camp");
            Assert.Contains("Notification/Window/Text \"New camp discovered\"", Screen());

            // The turret is built beside the camp's battery.
            Do("press B", "click Categories/Energy");
            Do("click CraftingSlot(Clone)#2");
            var spot = Camera.main.WorldToScreenPoint(camp + new Vector3(3, 0, 0));
            Do($"mouse {spot.x} {spot.y}", "frames 3", "press E", "press B");
            var turret = At("BuiltItems/Turret(Clone)").GetComponent<BuiltItem>();
            Assert.Empty(Inventory.instance.items);

            // The countdown: a warning 185 s before, the timer in the last 180 s, then the raid.
            buildingBase.timeInsideBase = buildingBase.targetAttackTime - 186;
            Do("wait 1.5");
            Assert.Contains("RaidWindow/Text \"Raid incoming!\"", Screen());
            buildingBase.timeInsideBase = buildingBase.targetAttackTime - 3;
            Do("wait 1");
            Assert.Contains("BaseNotification/Window/Time \"0:02\"", Screen());
            Do("wait 2.5");
            var raider = Object.FindObjectOfType<WheelAgentRaidAI>();
            Assert.Equal(4, buildingBase.raidSpawner.enemiesQueue.Count);
            Assert.True(At("RaidLight/Red").activeSelf);
            Do("wait 7");
            Assert.True(turret.currentHealth < 150 && raider == null);

            // The next raider comes through the gate where the player stands, and shoots.
            Warp(camp + new Vector3(9, 0, 4));
            Do("wait 5");
            Assert.True(Health < 100);

            // Two raiders' shots landing in the frame the turret breaks drop its materials once.
            var shot = Object.FindObjectOfType<WheelAgentRaidFight>().shotParticle.gameObject;
            var at = turret.transform.position;
            turret.currentHealth = 1;
            turret.gameObject.SendMessage("OnParticleCollision", shot);
            turret.gameObject.SendMessage("OnParticleCollision", shot);
            Do("frames 1");
            Assert.Equal(2, Object.FindObjectsOfType<TakeItem>().Count(t => t.name == "Bubble" && (t.transform.position - at).magnitude < 2));
        }

        [Fact]
        public void TheBossComesOnlyOnARaidDayChasesAttacksAndAWindowParksIt()
        {
            NewGame();
            var spawner = new Vector3(-100, 0, 110);
            Warp(spawner - new Vector3(0, 0, 17));
            Do("mouse 960 900", "hold W", "wait 2", "release W", "wait 1");
            Assert.Null(GameObject.Find("BigRobot"));

            Warp(spawner - new Vector3(0, 0, 17));
            DayNightCycle.instance.day = 3;
            Do("hold W", "wait 2", "release W", "wait 1");
            var boss = GameObject.Find("BigRobot").transform;
            Assert.True(boss.position.z < spawner.z - 1);
            Do("wait 4");
            // Flames (10) and a shot (20, lowered at random) at each attack.
            Assert.True(boss.GetComponent<BigRobotAI>().attacking);
            Assert.InRange(Health, 71, 80);
            Assert.Contains(boss.gameObject, SpawnerManager.instance.chasingEnemies);

            TutorialManager.instance.ShowMessage("Skills");
            Do("wait 1");
            Assert.Null(GameObject.Find("BigRobot"));
            Assert.Empty(SpawnerManager.instance.chasingEnemies);
        }
    }
}
