// Scene "Main": the player's sword hitbox, shield and attack clips; two enemy spawners
// west of the start (a shooting wheel robot and a melee robot, pooled as "Enemy" and "EnemyMelee");
// a raider camp further west (its area, marker, switch, lights, raid spawner with the "EnemyRaid"
// pool, a generator charging a battery) and the turret it can build; a boss spawner with its robot.
using UnityEngine;
using UnityEngine.AI;

namespace Host
{
    public static partial class Scenes
    {
        static void MainFight()
        {
            // Project settings: camp areas (9) see only the player (11); enemy sight (16) ignores the
            // shield (14), hit colliders (15) and other view triggers.
            for (int l = 0; l < 32; l++) if (l != 11) Physics.IgnoreLayerCollision(9, l);
            foreach (int l in new[] { 14, 15, 22, 23 }) Physics.IgnoreLayerCollision(16, l);

            // The player: the sword's hit collider in the right hand, the shield's collider, and the
            // attack clips whose events open and close the hit window: the hand is drawn back and out
            // as a swing starts and sweeps forward through the window.
            var hand = player.transform.Find("RightHand");
            var blade = Obj("WeaponHitbox", hand, new Vector3(0, 0, 0.7f));
            blade.layer = 15;
            blade.AddComponent<SphereCollider>().radius = 0.5f;
            blade.AddComponent<WeaponDetector>();
            var shield = player.transform.Find("Shield").gameObject;
            shield.layer = 14;
            shield.AddComponent<BoxCollider>().size = new Vector3(0.9f, 1.4f, 0.2f);
            var animator = player.GetComponent<Animator>();
            foreach (var attack in new[] { "Attack_1", "Attack_2" })
            {
                animator.AddClip(attack, 0.7f, "Attack", (0.25f, "EnableHitbox"), (0.7f, "FightReset"));
                animator.AddChildMotion(attack, "RightHand", (0, new Vector3(0.8f, 1.2f, -0.2f)), (0.25f, new Vector3(0.8f, 1.2f, -0.2f)), (0.4f, hand.localPosition));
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
                var g = parent == null ? WorldPrefab(name) : Obj(name, parent, pos);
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
            // Its walk clip moves it: root motion forward at the agent's speed, scaled by the blend;
            // standing, it swings its arm: drawn back, then thrust forward, each 1.2 s.
            var meleeAnimator = melee.AddComponent<Animator>();
            meleeAnimator.AddRootMotion("CanMove", 2.5f, "Speed");
            Add<AgentController>(melee, a => (a.viewRadius, a.maxPlayerDistance) = (8, 1.5f));
            Add<AgentFight>(melee, f => (f.damage, f.HitSounds, f.HitParticles) = (15, Many<AudioClip>("Punch", 2), new GameObject[0]));
            var arm = Obj("Arm", melee.transform, new Vector3(0, 1, 0.9f));
            arm.layer = 15;
            (arm.AddComponent<BoxCollider>().isTrigger, arm.GetComponent<BoxCollider>().size) = (true, new Vector3(0.6f, 0.6f, 0.8f));
            arm.AddComponent<AgentHit>();
            meleeAnimator.AddClip("!CanMove", 1.2f);
            meleeAnimator.AddChildMotion("!CanMove", "Arm", (0, new Vector3(0, 1, 0.2f)), (0.6f, new Vector3(0, 1, 0.2f)), (0.8f, arm.transform.localPosition));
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
            var turret = Interactive(WorldPrefab("Turret", "Prefabs/Crafting/Turret"), new Vector3(1, 1.2f, 1), new Vector3(0, 0.6f, 0));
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

            // The raider camp: entering its area discovers and activates it; while the player stays
            // the raid countdown runs, then raiders come from its edges.
            var campPos = new Vector3(-100, 0, 40);
            var camp = Obj("RaiderCamp", root, campPos).transform;
            var area = camp.gameObject.AddComponent<BoxCollider>();
            (area.isTrigger, area.center, area.size) = (true, new Vector3(0, 3, 0), new Vector3(30, 6, 30));
            // Its raiders come from the gate; its light goes green, yellow and red as a raid nears.
            LightBase RaidLight()
            {
                var lamp = Obj("RaidLight", camp, new Vector3(-2, 0, 2));
                return Add<LightBase>(lamp, l => (l.greenLight, l.yellowLight, l.redLight) = (Hidden(Obj("Green", lamp.transform)), Hidden(Obj("Yellow", lamp.transform)), Hidden(Obj("Red", lamp.transform))));
            }
            CampBase(camp, "Raider Camp", 3, 12, ("Switch", new Vector3(-2, 0, -2)), ("Beacon", new Vector3(-3, 0, -2)), new Vector3(-3, 0, -3),
                () => (Obj("RaidGate", camp, new Vector3(9, 0, 0)).transform, RaidLight())).attackTime = 600;
            // The camp's generator charges its battery, which powers what is built beside it; neither has an outline.
            GameObject Box(string name, Vector3 pos, Vector3 size)
            {
                var g = Obj(name, camp, pos);
                g.layer = 12;
                var box = g.AddComponent<BoxCollider>();
                (box.center, box.size) = (new Vector3(0, size.y / 2, 0), size);
                return g;
            }
            Battery(Box("CampBattery", new Vector3(3, 0, 3), new Vector3(0.6f, 1, 0.6f)));
            Generator(Box("CampGenerator", new Vector3(5, 0, 3), new Vector3(0.8f, 1, 0.8f)));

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
