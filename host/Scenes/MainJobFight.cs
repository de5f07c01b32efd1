// Scene "Main", jobs 32-35: the player's sword hitbox, shield and attack clips; two enemy spawners
// west of the start (a shooting wheel robot and a melee robot, pooled as "Enemy" and "EnemyMelee");
// a raider camp further west (its area, marker, switch, lights, raid spawner with the "EnemyRaid"
// pool, a generator charging a battery) and the turret it can build; a boss spawner with its robot.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainJobFight()
        {
            // Project settings: camp areas (9) see only the player (11); enemy sight (16) ignores the
            // shield (14), hit colliders (15) and other view triggers.
            for (int l = 0; l < 32; l++) if (l != 11) Physics.IgnoreLayerCollision(9, l);
            foreach (int l in new[] { 14, 15, 22, 23 }) Physics.IgnoreLayerCollision(16, l);

            // The player: the sword's hit collider in the right hand, the shield's collider, and the
            // attack clips whose events open and close the hit window.
            var hand = player.transform.Find("RightHand");
            var blade = Obj("WeaponHitbox", hand, new Vector3(0, 0, 0.7f));
            blade.layer = 15;
            blade.AddComponent<SphereCollider>().radius = 0.5f;
            blade.AddComponent<WeaponDetector>();
            var shield = player.transform.Find("Shield").gameObject;
            shield.layer = 14;
            shield.AddComponent<BoxCollider>().size = new Vector3(0.9f, 1.4f, 0.2f);
            foreach (var attack in new[] { "Attack_1", "Attack_2" })
                player.GetComponent<Animator>().AddClip(attack, 0.7f, "Attack", (0.25f, "EnableHitbox"), (0.7f, "FightReset"));

            GameObject Thing(string name, Transform parent, Vector3 pos, int layer, Vector3 size)
            {
                var g = Obj(name, parent, pos);
                g.layer = layer;
                var box = g.AddComponent<BoxCollider>();
                (box.center, box.size) = (new Vector3(0, size.y / 2, 0), size);
                return g;
            }
            // A shot: a colliding particle along its forward, carrying its damage.
            ParticleSystem Shot(Transform parent, Vector3 pos, bool enemyShot)
            {
                var g = Obj("Shot", parent, pos);
                var ps = g.AddComponent<ParticleSystem>();
                var (main, collision) = (ps.main, ps.collision);
                (main.startSpeed, main.startLifetime, collision.enabled, collision.collidesWith) = (20, 1, true, ~(1 << 15));
                g.AddComponent<AttackInfo>().enemyShot = enemyShot;
                return ps;
            }
            // A robot (layer 10) that takes hits and drops its loot when it dies.
            GameObject Robot(string name, Transform parent, Vector3 pos, int health, float size, bool loot)
            {
                var g = parent == null ? Engine.MakePrefab(new GameObject(name)) : Obj(name, parent, pos);
                g.layer = 10;
                var body = g.AddComponent<CapsuleCollider>();
                (body.center, body.radius, body.height) = (new Vector3(0, size, 0), size / 2, size * 2);
                g.AddComponent<NavMeshAgent>().speed = 2.5f;
                g.AddComponent<AudioSource>();
                g.AddComponent<Outline>().enabled = false;
                var stats = g.AddComponent<AgentStats>();
                (stats.maxHealth, stats.dropItems) = (health, loot ? Hidden(Obj("EnemyLoot", g.transform)) : null);
                stats.dropItems?.AddComponent<DropRandomLoot>();
                Add<HitDetector>(g, h => (h.hitsSounds, h.render) = (Many<AudioClip>("Hit", 2), Obj("Body", g.transform).AddComponent<MeshRenderer>()));
                return g;
            }
            var root = Obj("Wilds", world.transform).transform;

            // Enemies: a wheel robot that shoots and a melee robot that strikes with its arm.
            var wheel = Robot("WheelRobot", null, default, 50, 1, true);
            var muzzle = Obj("ShotPosition", wheel.transform, new Vector3(0, 1, 0.8f));
            wheel.AddComponent<Animator>().AddClip("shot", 0.6f, null, (0.2f, "ShotEvent"));
            Add<WheelAgentAI>(wheel, a => (a.viewRadius, a.ignoreRadius, a.startAttackDistance, a.endAttackDistance, a.shotPosition, a.viewMask) = (10, 12, 6, 9, muzzle.transform, (1 << 8) | (1 << 11) | (1 << 12) | (1 << 13)));
            Add<WheelAgentFight>(wheel, f => (f.damage, f.rotationSpeed, f.attackTime, f.shotParticle, f.HitSounds, f.HitParticles) = (20, 5, 1.5f, Shot(muzzle.transform, Vector3.zero, true), new AudioClip[0], new GameObject[0]));
            var melee = Robot("MeleeRobot", null, default, 40, 1, true);
            // Its walk clip moves it: root motion forward at the agent's speed, scaled by the blend.
            melee.AddComponent<Animator>().AddRootMotion("CanMove", 2.5f, "Speed");
            Add<AgentController>(melee, a => (a.viewRadius, a.maxPlayerDistance) = (8, 1.5f));
            Add<AgentFight>(melee, f => (f.damage, f.HitSounds, f.HitParticles) = (15, Many<AudioClip>("Punch", 2), new GameObject[0]));
            var arm = Obj("Arm", melee.transform, new Vector3(0, 1, 0.9f));
            arm.layer = 15;
            (arm.AddComponent<BoxCollider>().isTrigger, arm.GetComponent<BoxCollider>().size) = (true, new Vector3(0.6f, 0.6f, 0.8f));
            arm.AddComponent<AgentHit>();
            // Raiders: added plainly, since their target starts empty.
            var raider = Robot("RaidRobot", null, default, 40, 1, false);
            var gun = Obj("Gun", raider.transform, new Vector3(0, 1.5f, 0.6f));
            raider.AddComponent<Animator>().AddClip("shot", 0.6f, null, (0.2f, "ShotEvent"));
            var raidAI = raider.AddComponent<WheelAgentRaidAI>();
            (raidAI.viewRadius, raidAI.ignoreRadius, raidAI.startAttackDistance, raidAI.endAttackDistance, raidAI.raycatsPoint) = (8, 10, 5, 7, gun.transform);
            Add<WheelAgentRaidFight>(raider, f => (f.damage, f.rotationSpeed, f.attackTime, f.shotParticle, f.HitSounds, f.HitParticles) = (10, 5, 2, Shot(gun.transform, Vector3.zero, true), new AudioClip[0], new GameObject[0]));
            foreach (var (tag, prefab) in new[] { ("Enemy", wheel), ("EnemyMelee", melee), ("EnemyRaid", raider) })
                pooler.pools.Add(new ObjectPooler.Pool { tag = tag, prefab = prefab, size = 2 });
            void Spawner(string name, Vector3 pos, string enemy) =>
                Add<Spawner>(Obj(name, root, pos), s => (s.type, s.patrolRadius, s.enemies) = (SpawnerType.respawn, 8, new[] { enemy }));
            Spawner("EnemySpawner", new Vector3(-40, 0, 40), "Enemy");
            Spawner("MeleeSpawner", new Vector3(-40, 0, 90), "EnemyMelee");

            // The turret the camp builds: it shoots enemies it sees while its battery gives energy.
            if (Resources.Load<GameObject>("Prefabs/Crafting/Turret") == null)
            {
                var turret = Thing("Turret", null, default, 12, new Vector3(1, 1.2f, 1));
                Resources.Register("Prefabs/Crafting/Turret", Engine.MakePrefab(turret));
                turret.AddComponent<Outline>().enabled = false;
                turret.AddComponent<AudioSource>();
                Add<BuiltItem>(turret);
                var energy = turret.AddComponent<EnergyUser>();
                (energy.requiredEnergy, energy.connectionType, energy.wirePoint) = (5, ConnectionType.EnergyUser, new Vector3(0, 1, 0));
                var top = Obj("Top", turret.transform, new Vector3(0, 1.5f, 0));
                top.AddComponent<MeshRenderer>();
                Add<TurretInteraction>(turret, t =>
                {
                    (t.turretTop, t.raycastPoint, t.shotParticle) = (top.transform, Obj("RaycastPoint", top.transform).transform, Shot(top.transform, new Vector3(0, 0, 0.6f), false));
                    (t.damage, t.rotationSpeed, t.shotSounds, t.boltIcon) = (20, 5, Many<AudioClip>("TurretShot", 2), Hidden(Obj("BoltIcon", turret.transform, new Vector3(0, 2.2f, 0))));
                    t.interactableItem = Resources.Load<InteractableItem>("InteractableItems/Turret");
                });
            }

            // The raider camp: entering its area discovers and activates it; while the player stays
            // the raid countdown runs, then raiders come from its edges.
            var campPos = new Vector3(-100, 0, 40);
            var camp = Obj("RaiderCamp", root, campPos);
            camp.layer = 9;
            var area = camp.AddComponent<BoxCollider>();
            (area.isTrigger, area.center, area.size) = (true, new Vector3(0, 3, 0), new Vector3(30, 6, 30));
            var marker = UI("RaiderCamp", menus.Find("PlayerMenu/Map/Content/Markers"));
            marker.AddComponent<RawImage>();
            var baseObject = Obj("Base", camp.transform);
            var raids = baseObject.AddComponent<RaidSpawner>();
            (raids.enemies, raids.spawnPositions) = (new string[0], new[] { Obj("RaidGate", camp.transform, new Vector3(9, 0, 0)).transform });
            var lamp = Obj("RaidLight", camp.transform, new Vector3(-2, 0, 2));
            var light = Add<LightBase>(lamp, l => (l.greenLight, l.yellowLight, l.redLight) = (Hidden(Obj("Green", lamp.transform)), Hidden(Obj("Yellow", lamp.transform)), Hidden(Obj("Red", lamp.transform))));
            Add<BuildingBase>(baseObject, b => (b.baseID, b.attackTime, b.radius, b.grid, b.lights) = (3, 600, 12, Hidden(Obj("Grid", camp.transform)), new[] { light }));
            Add<AreaTriggerBase>(camp, a => a.mapMarker = Add<MapMarker>(marker, m => (m.name, m.worldPos, m.isBase) = ("Raider Camp", camp.transform, true)));
            var campSwitch = Thing("Switch", camp.transform, new Vector3(-2, 0, -2), 12, new Vector3(0.4f, 1.2f, 0.4f));
            campSwitch.AddComponent<Outline>().enabled = false;
            campSwitch.AddComponent<Animator>();
            var beacon = Obj("Beacon", camp.transform, new Vector3(-3, 0, -2));
            beacon.AddComponent<Animator>();
            Add<BaseInteraction>(campSwitch, b => (b.baseID, b.baseCenter, b.radius, b.baseLamp, b.sign) = (3, baseObject.transform, 12, beacon, Obj("Sign", camp.transform, new Vector3(-3, 0, -3))));
            // The camp's generator charges its battery, which powers what is built beside it.
            var battery = Thing("CampBattery", camp.transform, new Vector3(3, 0, 3), 12, new Vector3(0.6f, 1, 0.6f));
            Obj("Light", battery.transform, new Vector3(0, 1, 0)).AddComponent<MeshRenderer>();
            Add<Battery>(battery, b => b.maxAmount = 100);
            (battery.AddComponent<EnergyItem>().connectionType, battery.GetComponent<EnergyItem>().wirePoint) = (ConnectionType.EnergyStore, new Vector3(0, 1, 0));
            var generator = Thing("CampGenerator", camp.transform, new Vector3(5, 0, 3), 12, new Vector3(0.8f, 1, 0.8f));
            Add<EnergyProducer>(generator, e => e.energyPerSecond = 10);
            (generator.AddComponent<EnergyItem>().connectionType, generator.GetComponent<EnergyItem>().wirePoint) = (ConnectionType.EnergyProducer, new Vector3(0, 1, 0));

            // The boss: a big robot hidden at its spawner until the player comes on a raid day.
            var bossPos = new Vector3(-100, 0, 110);
            var boss = Robot("BigRobot", root, bossPos, 300, 2, false);
            boss.GetComponent<NavMeshAgent>().speed = 2;
            var points = Obj("FirePoints", boss.transform).transform;
            foreach (float z in new[] { 1.5f, 2.5f, 3.5f }) Obj("FirePoint", points, new Vector3(0, 1, z));
            var head = Obj("Head", boss.transform, new Vector3(0, 3, 0));
            var cannon = Obj("Gun", head.transform, new Vector3(0, -0.5f, 1.2f));
            Shot(cannon.transform, Vector3.zero, true);
            var bossAI = boss.AddComponent<BigRobotAI>();
            (bossAI.unactiveDistance, bossAI.startAttackDistance, bossAI.endAttackDistance) = (40, 3.5f, 5);
            Add<BigRobotFight>(boss, f =>
            {
                (f.fireDamage, f.fireAttackRange, f.shotDamage, f.attackTime, f.headSpeed) = (10, 3, 20, 2, 10);
                (f.fireAttackParticle, f.fireAttackPositions, f.headBone, f.gunBone) = (Obj("Fire", boss.transform, new Vector3(0, 1, 2)), points, head.transform, cannon.transform);
            });
            Add<BossSpawner>(Obj("BossSpawner", root, bossPos), s => (s.enemyTag, s.spawnerRadius, s.chaseDistance, s.currentEnemy) = ("BigRobot", 15, 30, boss));
        }
    }
}
