/*
 * Drives each enemy kind through wake, chase, attack, hit, death and drops, with xUnit tests built
 * on EnemyFixture. The kinds table and the setups table feed Build, which calls the fixture's
 * generic Enemy method by reflection, since the kind's type is only known at run time. Bools,
 * IsAttackParameter, AttackParameterSet and Attacking read animator parameters and the enemy's
 * coroutine flag to tell whether an attack has begun, and ClearAttacks turns those parameters off.
 * Each test moves the fixture's player, advances the engine and asserts on the enemy, the player
 * and the shared data counters such as killCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EnemyAllTests : EnemyFixture
    {
        /// <summary>
        /// Maps a kind name to its controller type and to the extra component types that Build's
        /// add callback puts on the enemy object. For example, "BigDoll" builds a BigDollBehaviour
        /// and adds BigDollVoice and BigAnimationEventHandler, while kinds with an empty array get
        /// nothing extra.
        /// </summary>
        static readonly Dictionary<string, (Type type, Type[] extra)> kinds = new Dictionary<string, (Type, Type[])>
        {
            ["LadyDoll"] = (typeof(LadyDollBehaviour), new[] { typeof(DollVoice) }),
            ["Fly"] = (typeof(Fly), new Type[0]),
            ["Arms"] = (typeof(Arms), new Type[0]),
            ["Ballerina"] = (typeof(Ballerina), new Type[0]),
            ["Barbara"] = (typeof(Barbara), new Type[0]),
            ["BigDoll"] = (typeof(BigDollBehaviour), new[] { typeof(BigDollVoice), typeof(BigAnimationEventHandler) }),
            ["Biker"] = (typeof(Biker), new Type[0]),
            ["Clown"] = (typeof(Clown), new Type[0]),
            ["Collector"] = (typeof(CollectorEnemy), new Type[0]),
            ["Crawler"] = (typeof(CrawlerBehaviour), new[] { typeof(CrawlerVoice) }),
            ["GlassHag"] = (typeof(GlassHag), new Type[0]),
            ["Glassmaid"] = (typeof(Glassmaid), new Type[0]),
            ["HeadWalker"] = (typeof(HeadWalker), new Type[0]),
            ["JackBox"] = (typeof(JackBox), new Type[0]),
            ["Monke"] = (typeof(Monke), new Type[0]),
            ["Rifleman"] = (typeof(Rifleman), new Type[0]),
            ["SentinelFemale"] = (typeof(Sentinel_Female), new Type[0]),
            ["SentinelMale"] = (typeof(Sentinel_Male), new Type[0]),
            ["Spiderman"] = (typeof(Spiderman), new Type[0]),
            ["StrainMan"] = (typeof(StrainMan), new Type[0]),
        };

        /// <summary>
        /// Per-kind preparation handed to the fixture as its last argument; kinds without an entry
        /// get null. GlassHag gives a BoxCollider to its head, both arms and its body; Fly gets an
        /// AudioSource on its rayPoint; Collector gets a ParticleSystemRenderer on its blobshadow.
        /// </summary>
        static readonly Dictionary<string, Action<EnemyController>> setups = new Dictionary<string, Action<EnemyController>>
        {
            // Both gather their patrol points by tag.
            ["Glassmaid"] = e => Make("NavPoint", "NavPoint01").transform.position = new Vector3(5, 0, 5),
            ["Biker"] = e => Make("NavPoint", "NavPoint01").transform.position = new Vector3(5, 0, 5),
            ["GlassHag"] = e => { var h = (GlassHag)e; foreach (var part in new[] { h.glassHead, h.armleft, h.armRight, h.body }) part.gameObject.AddComponent<BoxCollider>(); },
            ["Fly"] = e => e.rayPoint.AddComponent<AudioSource>(),
            ["Collector"] = e => ((CollectorEnemy)e).blobshadow.AddComponent<ParticleSystemRenderer>(),
        };

        /// An enemy of the named kind at the origin, with the parts its kind finds on itself.
        EnemyController Build(string kind)
        {
            // An unknown kind throws KeyNotFoundException here, since the dictionary indexer does
            // not add missing keys.
            var (type, extra) = kinds[kind];
            // A generic type argument has to be fixed at compile time, so the fixture's non-public
            // instance method "Enemy" is looked up and closed over the kind's type instead.
            var m = typeof(EnemyFixture).GetMethod("Enemy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).MakeGenericMethod(type);
            // Runs once on the new enemy object and adds each extra component type in table order.
            Action<GameObject> add = go => { foreach (var t in extra) go.AddComponent(t); };
            // True for seven kinds, false for the rest. The mortal collector built directly below
            // passes animatorOnRoot: true, which matches Collector being in this list.
            bool root = kind == "Fly" || kind == "BigDoll" || kind == "Biker" || kind == "Collector" || kind == "GlassHag" || kind == "HeadWalker" || kind == "Monke";
            // MethodInfo.Invoke does not fill in optional parameters, so all four arguments are
            // passed in order: origin position, add callback, root flag and setup, or null for
            // kinds without one. Any exception inside Enemy arrives wrapped in a
            // TargetInvocationException.
            return (EnemyController)m.Invoke(this, new object[] { Vector3.zero, add, root, setups.TryGetValue(kind, out var setup) ? setup : null });
        }

        /// <summary>
        /// Reads the Animator's private "bools" field by reflection and returns the dictionary
        /// object itself, so callers see every bool parameter that has been set. If the field is
        /// missing, GetValue is called on null and throws.
        /// </summary>
        static Dictionary<string, bool> Bools(Animator anim) =>
            (Dictionary<string, bool>)typeof(Animator).GetField("bools", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(anim);

        /// <summary>
        /// A case-sensitive substring test: "Attack02" and "JumpShoot" count as attack parameters,
        /// while "Melee", "Hold" and "Idle01" do not.
        /// </summary>
        static bool IsAttackParameter(string name) => name.Contains("Attack") || name.Contains("Shoot") || name.Contains("Grab") || name.Contains("Jump");

        /// <summary>
        /// True when any attack-named bool is on, or when the integer "Attack" is non-zero; the
        /// ballerina, for example, sets it to 2 for its lunge.
        /// </summary>
        static bool AttackParameterSet(EnemyController e)
        {
            foreach (var kv in Bools(e.anim)) if (kv.Value && IsAttackParameter(kv.Key)) return true;
            return e.anim.GetInteger("Attack") != 0;
        }

        static void ClearAttacks(EnemyController e)
        {
            // The keys are copied into a list first, so the loop does not enumerate the collection
            // that SetBool may change.
            foreach (var key in new List<string>(Bools(e.anim).Keys)) if (IsAttackParameter(key)) e.anim.SetBool(key, false);
            e.anim.SetInteger("Attack", 0);
        }

        /// An attack has begun: an attack coroutine holds the enemy, an attack parameter is set,
        /// or the biker has committed to its ram.
        static bool Attacking(EnemyController e)
        {
            // The biker case reads its private noPlayerFocus flag. The unboxing cast throws if
            // that field is missing or is not a bool.
            return e.CR_Running || AttackParameterSet(e)
                || (e is Biker && (bool)typeof(Biker).GetField("noPlayerFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(e));
        }

        /// <summary>
        /// Thirteen kinds share this scenario. Arms, Barbara, Collector, GlassHag, Glassmaid,
        /// JackBox and StrainMan are left out and get their own tests below.
        /// </summary>
        [Theory]
        [InlineData("LadyDoll")] [InlineData("Ballerina")] [InlineData("BigDoll")] [InlineData("Biker")] [InlineData("Clown")]
        [InlineData("Crawler")] [InlineData("HeadWalker")] [InlineData("Monke")] [InlineData("Rifleman")]
        [InlineData("SentinelFemale")] [InlineData("SentinelMale")] [InlineData("Spiderman")] [InlineData("Fly")]
        public void AChaserWakesNearThePlayerChasesHoldsStillInPauseAttacksTakesAHitDiesAndDrops(string kind)
        {
            // Starting 30 units away along z keeps the enemy asleep through the first five frames.
            player.transform.position = new Vector3(0, 0, 30);
            var e = Build(kind);
            Frames(5);
            Assert.False(e.awake);

            // The player moves to 4 units away, or 7 for Monke, which must wake the enemy within
            // 30 frames.
            player.transform.position = new Vector3(0, 0, kind == "Monke" ? 7 : 4);
            Frames(30);
            Assert.True(e.awake);
            // Every chaser but the Rifleman must have moved more than half a unit toward the
            // player.
            if (kind != "Rifleman") Assert.True(e.transform.position.z > 0.5f, "chase " + e.transform.position.z);

            // While pauzed is set, moving the player to the side must leave the enemy's position
            // and rotation exactly as they were.
            e.pauzed = true;
            var (pos, rot) = (e.transform.position, e.transform.rotation);
            player.transform.position = e.transform.position + new Vector3(3, 0, 1);
            Frames(10);
            Assert.Equal(pos, e.transform.position);
            Assert.Equal(rot, e.transform.rotation);
            e.pauzed = false;

            e.anim.SetStateInfo("Idle", "Idle");
            player.transform.position = e.transform.position + e.transform.forward * 1.0f;
            bool attacked = false;
            // The attack may show only for a frame or two, so any of 60 frames with Attacking true
            // is enough.
            for (int i = 0; i < 60; i++) { Frames(1); attacked |= Attacking(e); }
            Assert.True(attacked);

            float health = e.enemyHealth;
            // Health is lowered by hand before the two hit calls, and the check below expects
            // exactly one point lost, so GotHit and GotMeleeHit must not take health themselves.
            e.enemyHealth -= 1; e.GotHit(); e.GotMeleeHit();
            Frames(5);
            Assert.Equal(health - 1, e.enemyHealth);
            Assert.False(e.enemyIsDead);

            // Zero health must turn into death within five frames and count exactly one kill.
            e.enemyHealth = 0;
            Frames(5);
            Assert.True(e.enemyIsDead);
            Assert.Equal(1, data.killCount);
            player.transform.position = e.transform.position + e.transform.forward * 1.0f;
            // The fly's corpse sinks to the ground while its animator plays "Die".
            if (kind == "Fly") e.anim.SetStateInfo("Die"); else e.anim.SetStateInfo("Idle", "Idle");
            // Attack parameters left over from the fight are cleared, so the assertion below only
            // catches a parameter the corpse sets again.
            ClearAttacks(e);
            Engine.Run(7f);
            // ToothWheels above zero means the death left wheels behind.
            Assert.True(ToothWheels > 0);
            Assert.False(AttackParameterSet(e), "the corpse attacks");
            Clean();
        }

        /// A grab collider of the given type on the enemy, reaching the player.
        GrabCollider GrabColliderOn(EnemyController e, int type)
        {
            // Built inactive and turned on only after the trigger collider and grab type are in
            // place, so activation already sees them. The object sits at the player's position and
            // is parented to the enemy.
            var go = Make("GrabCol", parent: e.gameObject, active: false);
            go.transform.position = player.transform.position;
            go.AddComponent<BoxCollider>().isTrigger = true;
            var grab = go.AddComponent<GrabCollider>();
            grab.type = type;
            go.SetActive(true);
            return grab;
        }

        [Fact]
        public void ArmsRiseWhenThePlayerStepsInGrabAndSqueezeUntilTappedLooseAndRetreatWhenHit()
        {
            // Each grab test gives the player a kinematic Rigidbody before the enemy is built.
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.transform.position = new Vector3(0, 0, 30);
            var arms = (Arms)Build("Arms");
            // AudioSource.Play only marks a source as playing when it has a clip, so the squeeze
            // sound is given a one-second clip.
            arms.audioSource.clip = new AudioClip("Squeeze", 1f);
            Frames(3);
            Assert.False(arms.awake);
            // The arms stay untagged while dormant and must carry the "Enemy" tag once awake.
            Assert.Equal("Untagged", arms.tag);

            player.transform.position = new Vector3(0, 0, 0.3f);
            arms.anim.SetStateInfo("Idle", "Idle");
            Engine.Run(1f);
            Assert.True(arms.awake && !arms.hiding);
            Assert.Equal("Enemy", arms.tag);
            Assert.True(arms.anim.GetBool("Grab"));

            // Grab type 1 must set "Hold" and leave the player's Interaction grab-stuck. The
            // squeeze then costs exactly 4 health over 1.5 seconds.
            GrabColliderOn(arms, 1);
            Frames(2);
            Assert.True(arms.anim.GetBool("Hold"));
            Assert.True(player.GetComponentInChildren<Interaction>().grabStuck);
            float health = data.PlayerHealth;
            Engine.Run(1.5f);
            Assert.Equal(health - 4f, data.PlayerHealth);
            // Thirty-one Space presses, one per frame, followed by half a second, must release the
            // hold and free the player.
            for (int i = 0; i < 31; i++) { Input.PressKey(KeyCode.Space); Frames(1); }
            Engine.Run(0.5f);
            Assert.False(arms.anim.GetBool("Hold"));
            Assert.False(player.GetComponentInChildren<Interaction>().grabStuck);

            // Twelve rounds of rising, noting the idle pose and being hit back into hiding.
            // Resetting each pose trigger and "Retreat" lets every round see only what it set
            // itself.
            var poses = new HashSet<string>();
            for (int i = 0; i < 12; i++)
            {
                Engine.Run(10.1f);
                Assert.False(arms.hiding);
                foreach (var pose in new[] { "Idle01", "Idle02", "Idle03" })
                    if (arms.anim.GetBool(pose)) { poses.Add(pose); arms.anim.ResetTrigger(pose); }
                arms.anim.ResetTrigger("Retreat");
                arms.GotHit();
                Assert.True(arms.hiding && arms.anim.GetBool("Retreat"));
            }
            // Over the twelve rounds, each of the three idle poses must have appeared at least
            // once.
            Assert.Equal(3, poses.Count);
            Clean();
        }

        [Fact]
        public void BarbaraCannotBeHurtChasesGrabsAndSqueezesAndTheSpawnerLetsHerInOnlyAfterHerEscape()
        {
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.transform.position = new Vector3(0, 0, 6);
            var barbara = (Barbara)Build("Barbara");
            Frames(30);
            // Starting 6 units away, Barbara must chase more than half a unit within 30 frames.
            Assert.True(barbara.transform.position.z > 0.5f);
            player.transform.position = barbara.transform.position + barbara.transform.forward * 0.9f;
            Frames(2);
            Assert.True(barbara.anim.GetBool("Grab"));

            // Grab is called directly and must switch on her grabCol object.
            barbara.Grab();
            Assert.True(barbara.grabCol.activeSelf);
            GrabColliderOn(barbara, 4);
            Frames(2);
            // Grab type 4 parents the player to Barbara's locPoint, and the squeeze costs exactly
            // 12 health over 1.5 seconds.
            Assert.Same(barbara.locPoint, player.transform.parent);
            float health = data.PlayerHealth;
            Engine.Run(1.5f);
            Assert.Equal(health - 12f, data.PlayerHealth);

            float before = barbara.enemyHealth;
            barbara.GotHit(); barbara.GotMeleeHit();
            // The two hit calls together emit 16 particles in total, counted by the stub's
            // emittedCount, and her health does not change.
            Assert.Equal(16, barbara.hitParticles.emittedCount);
            Assert.Equal(before, barbara.enemyHealth);
            Assert.False(barbara.enemyIsDead);

            // Forty-nine Space presses, one per frame, unparent the player.
            for (int i = 0; i < 49; i++) { Input.PressKey(KeyCode.Space); Frames(1); }
            Assert.Null(player.transform.parent);

            var prefab = Make("BarbaraPrefab");
            // Adds the given number of spawners, each pointing at the same prefab, runs two
            // seconds and counts every clone in the scene. Spawners from earlier calls remain, so
            // the count covers all spawners made so far.
            int Spawned(int spawners)
            {
                for (int i = 0; i < spawners; i++) Make("Spawner").AddComponent<BarbaraSpawner>().barbaraPrefab = prefab;
                Engine.Run(2f);
                return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "BarbaraPrefab(Clone)");
            }
            // Twelve spawners made before babaEscaped is set produce no clone.
            Assert.Equal(0, Spawned(12));
            data.babaEscaped = true;
            int spawned = Spawned(24);
            // After the escape, at least one clone appears, but fewer than the 24 spawners just
            // added.
            Assert.InRange(spawned, 1, 23);
            Clean();
        }

        [Fact]
        public void TheCollectorRisesChasesAttacksThenRetreatsOrWhenItCanDieDropsItsWheels()
        {
            player.transform.position = new Vector3(0, 0, 5);
            var collector = (CollectorEnemy)Build("Collector");
            Frames(5);
            Assert.False(collector.awake);
            // The collector wakes only after its animator reports the "Awake" state and 3.2
            // seconds pass.
            collector.anim.SetStateInfo("Awake");
            Engine.Run(3.2f);
            Assert.True(collector.awake);
            collector.anim.SetStateInfo("Walk");
            Frames(30);
            Assert.True(collector.transform.position.z > 0.5f);

            player.transform.position = collector.transform.position + collector.transform.forward * 30f;
            Engine.Run(2f);
            // With PathFinding disabled, the test places a waypoint half a unit ahead. The
            // collector must take the path's target as its own and walk toward it, and pathing is
            // then turned back on.
            var path = collector.GetComponent<PathFinding>();
            path.enabled = false;
            path.target = Make("Waypoint").transform;
            path.target.position = collector.transform.position + collector.transform.forward * 0.5f;
            Frames(2);
            Assert.Same(path.target, collector.target);
            Assert.True(collector.anim.GetBool("Walk"));
            path.enabled = true;

            player.transform.position = collector.transform.position + collector.transform.forward * 1f;
            Frames(3);
            // With the player one unit ahead, an attack coroutine must be running within three
            // frames.
            Assert.True(collector.CR_Running);
            float health = collector.enemyHealth;
            collector.enemyHealth -= 1; collector.GotHit();
            Frames(3);
            Assert.Equal(health - 1, collector.enemyHealth);
            collector.enemyHealth = 0;
            Frames(3);
            // This collector cannot die: zero health marks it dead and sets "Retreat", counts one
            // retreat in data, and leaves no wheels after four seconds.
            Assert.True(collector.enemyIsDead && collector.anim.GetBool("Retreat"));
            Assert.Equal(1, data.collectorsRetreated);
            Engine.Run(4f);
            Assert.Equal(0, ToothWheels);

            // Enemy is called directly, so the Collector setup entry does not run; the before
            // callback sets canDie and repeats the renderer that entry would add.
            var mortal = (CollectorEnemy)Enemy<CollectorEnemy>(new Vector3(10, 0, 0), animatorOnRoot: true,
                before: e => { e.canDie = true; e.blobshadow.AddComponent<ParticleSystemRenderer>(); });
            Frames(2);
            mortal.enemyHealth = 0;
            Frames(2);
            // With canDie set, zero health plays "Die" instead, and wheels drop within four
            // seconds.
            Assert.True(mortal.enemyIsDead && mortal.anim.GetBool("Die"));
            Engine.Run(4f);
            Assert.True(ToothWheels > 0);
            Clean();
        }

        [Fact]
        public void TheGlassHagFollowsItsWaypointBreaksPartByPartAndDiesWhenTheBodyBreaks()
        {
            player.transform.position = new Vector3(0, 0, 30);
            var hag = (GlassHag)Build("GlassHag");
            Frames(5);
            Assert.False(hag.awake);
            player.transform.position = new Vector3(0, 0, 4);
            Frames(30);
            Assert.True(hag.awake);
            Assert.True(hag.transform.position.z > 0.5f);

            // Same waypoint check as the collector: the hag must adopt PathFinding's target while
            // pathing is disabled.
            var path = hag.GetComponent<PathFinding>();
            path.enabled = false;
            path.target = Make("Waypoint").transform;
            path.target.position = hag.transform.position + hag.transform.forward * 0.5f;
            Frames(2);
            Assert.Same(path.target, hag.target);
            path.enabled = true;

            hag.anim.SetStateInfo("Idle", "Idle");
            player.transform.position = hag.transform.position + hag.transform.forward * 1f;
            bool attacked = false;
            for (int i = 0; i < 60; i++) { Frames(1); attacked |= Attacking(hag); }
            Assert.True(attacked);

            // Breaking the head alone is enough for enemyIsDead and one kill.
            hag.headHealth = 0; hag.GotHit();
            Frames(3);
            Assert.True(hag.enemyIsDead);
            Assert.Equal(1, data.killCount);
            // Breaking the body then sets "Die", but killCount stays at 1, so the second break is
            // not counted again.
            hag.bodyHealth = 0;
            Frames(3);
            Assert.True(hag.anim.GetBool("Die"));
            Assert.Equal(1, data.killCount);
            Engine.Run(3f);
            Assert.True(ToothWheels > 0);
            Clean();
        }

        [Fact]
        public void StrainManWakesGrabsFallsOnceRisesAgainAndDiesTheSecondTime()
        {
            player.AddComponent<Rigidbody>().isKinematic = true;
            player.transform.position = new Vector3(0, 0, 30);
            var man = (StrainMan)Build("StrainMan");
            Frames(5);
            Assert.False(man.awake);
            player.transform.position = new Vector3(0, 0, 4);
            Frames(30);
            Assert.True(man.awake);
            Assert.True(man.transform.position.z > 0.5f);

            // Both weapons start off; LeftWeaponOn must switch on only the left one, and
            // LeftWeaponOff must switch it off again.
            man.leftWeapon.SetActive(false); man.rightWeapon.SetActive(false);
            man.LeftWeaponOn();
            Assert.True(man.leftWeapon.activeSelf && !man.rightWeapon.activeSelf);
            man.LeftWeaponOff();
            Assert.False(man.leftWeapon.activeSelf);

            man.anim.SetStateInfo("Idle", "Idle");
            player.transform.position = man.transform.position + man.transform.forward * 1f;
            bool attacked = false;
            for (int i = 0; i < 60; i++) { Frames(1); attacked |= Attacking(man); }
            Assert.True(attacked);
            // Grab type 0 must leave the player grab-stuck.
            GrabColliderOn(man, 0);
            Frames(2);
            Assert.True(player.GetComponentInChildren<Interaction>().grabStuck);

            // The first death plays "Die01", releases the player and does not mark the enemy dead.
            // Within 0.6 seconds health is back at 70, and "Revive" is set within three more
            // seconds.
            man.enemyHealth = 0;
            Frames(2);
            Assert.True(man.anim.GetBool("Die01"));
            Assert.False(player.GetComponentInChildren<Interaction>().grabStuck);
            Assert.False(man.enemyIsDead);
            Engine.Run(0.6f);
            Assert.Equal(70f, man.enemyHealth);
            Engine.Run(3f);
            Assert.True(man.anim.GetBool("Revive"));
            // The second zero health is final: "Die02", enemyIsDead, one kill and wheels.
            man.enemyHealth = 0;
            Frames(2);
            Assert.True(man.enemyIsDead && man.anim.GetBool("Die02"));
            Assert.Equal(1, data.killCount);
            Engine.Run(4f);
            Assert.True(ToothWheels > 0);
            Clean();
        }

        [Fact]
        public void TheJackInTheBoxJumpsOutWhenOpenedAttacksGrowsLegsWhenHitChasesAndDies()
        {
            player.transform.position = new Vector3(0, 0, 1f);
            var box = (JackBox)Build("JackBox");
            Frames(3);
            Assert.False(box.awake);
            // With the player one unit away, JumpOutInteract must open the box and wake it within
            // 0.7 seconds, and set "Fall" on an Animator under the player.
            box.JumpOutInteract();
            Engine.Run(0.7f);
            Assert.True(box.awake && box.anim.GetBool("Open"));
            Assert.True(player.GetComponentInChildren<Animator>().GetBool("Fall"));

            box.anim.SetStateInfo("Idle", "Idle");
            Frames(30);
            // Either the "Attack01" trigger or a running attack coroutine counts as the attack.
            Assert.True(box.anim.GetBool("Attack01") || box.CR_Running);
            Engine.Run(2f);

            // A single hit sets "CanWalk" at once, without waiting for a frame. After that the box
            // must chase the player to 5 units away.
            box.enemyHealth -= 1; box.GotHit();
            Assert.True(box.anim.GetBool("CanWalk"));
            player.transform.position = new Vector3(0, 0, 5f);
            Frames(30);
            Assert.True(box.transform.position.z > 0.3f);
            box.enemyHealth = 0;
            Frames(2);
            Assert.True(box.enemyIsDead && box.anim.GetBool("Die02"));
            Assert.Equal(1, data.killCount);
            Engine.Run(4f);
            Assert.True(ToothWheels > 0);
            Clean();
        }

        [Fact]
        public void TheGlassmaidPatrolsChasesOnlyASwimmerAtChaseSpeedGrabsAndDrownsUntilTappedLooseAndDies()
        {
            player.AddComponent<Rigidbody>().isKinematic = true;
            // The player's FootSteps groundType decides whether the maid will chase; the value
            // checked here is 10.
            var footsteps = player.GetComponentInChildren<FootSteps>();
            player.transform.position = new Vector3(0, 0, 6);
            var maid = (Glassmaid)Build("Glassmaid");
            // After five seconds with groundType unchanged, the maid must still not target the
            // player.
            Engine.Run(5f);
            Assert.NotSame(player.transform, maid.target);

            footsteps.groundType = 10;
            // The maid is put back at the origin both before and after the 4.4-second run, so the
            // one-second chase below is measured from the origin. It must cover between 0.5 and
            // 1.6 units.
            maid.transform.position = Vector3.zero;
            maid.transform.rotation = Quaternion.identity;
            Engine.Run(4.4f);
            maid.transform.position = Vector3.zero;
            maid.transform.rotation = Quaternion.identity;
            player.transform.position = new Vector3(0, 0, 6);
            Engine.Run(1f);
            Assert.Same(player.transform, maid.target);
            Assert.InRange(maid.transform.position.z, 0.5f, 1.6f);

            player.transform.position = maid.transform.position + maid.transform.forward * 1.5f;
            Frames(3);
            Assert.True(maid.CR_Running);
            // Grab type 2 costs exactly 6 health over 1.5 seconds. Thirty-seven Space presses must
            // set "BreakLose", and half a second later the player is free.
            GrabColliderOn(maid, 2);
            Frames(2);
            Assert.True(player.GetComponentInChildren<Interaction>().grabStuck);
            float health = data.PlayerHealth;
            Engine.Run(1.5f);
            Assert.Equal(health - 6f, data.PlayerHealth);
            for (int i = 0; i < 37; i++) { Input.PressKey(KeyCode.Space); Frames(1); }
            Assert.True(maid.anim.GetBool("BreakLose"));
            Engine.Run(0.5f);
            Assert.False(player.GetComponentInChildren<Interaction>().grabStuck);

            float before = maid.enemyHealth;
            maid.enemyHealth -= 1; maid.GotHit();
            Frames(2);
            Assert.Equal(before - 1, maid.enemyHealth);
            maid.enemyHealth = 0;
            Frames(2);
            Assert.True(maid.enemyIsDead && maid.anim.GetBool("Die"));
            Assert.Equal(1, data.killCount);
            Engine.Run(4f);
            Assert.True(ToothWheels > 0);
            Clean();
        }

        [Fact]
        public void AWokenGunnerPatrolsIsAlertedByAHitJumpsToShootASeenPlayerAndTellsFrontFromBehind()
        {
            player.transform.position = new Vector3(0, 0, -10);
            var a = Make("PatrolA").transform; a.position = new Vector3(0, 0, 4);
            var b = Make("PatrolB").transform; b.position = new Vector3(0, 0, 8);
            // Gunner has no entry in kinds, so it is built directly with a two-point patrol from z
            // = 4 to z = 8. The before callback gives the shot trail a LineRenderer and puts an
            // "Impact" child with a ParticleSystem at the trail's end point.
            var gunner = Enemy<Gunner>(Vector3.zero, before: g =>
            {
                g.patrolPath = new[] { a, b };
                g.shotTrailStartPoint.gameObject.AddComponent<LineRenderer>();
                Make("Impact", parent: g.shotTrailEndPoint.gameObject).AddComponent<ParticleSystem>();
            });
            Frames(5);
            // Not yet awake, the gunner stays at z = 0.
            Assert.Equal(0f, gunner.transform.position.z);
            gunner.awake = true;
            Engine.Run(1f);
            Clean();
            Assert.True(gunner.transform.position.z > 0.5f);
            Assert.False(gunner.alertedState);
            // The private playerAngle reads 1 with the player at z = -10 in its default facing,
            // and 0 one frame after the player is turned 180 degrees about y.
            var angle = typeof(Gunner).GetField("playerAngle", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.Equal(1, angle.GetValue(gunner));
            player.transform.rotation = Quaternion.Euler(0, 180, 0);
            Frames(1);
            Assert.Equal(0, angle.GetValue(gunner));
            // The wait at the first point, where he starts out, turns him on toward the next.
            Engine.Run(11f);
            Assert.Equal(1, gunner.patrolState);
            Clean();

            // A hit must switch the gunner to alerted and running. A player three units ahead then
            // makes it set "JumpShoot".
            gunner.GotHit();
            Frames(2);
            Assert.True(gunner.alertedState && gunner.anim.GetBool("Running"));
            player.transform.position = gunner.transform.position + gunner.transform.forward * 3f;
            Frames(3);
            Assert.True(gunner.anim.GetBool("JumpShoot"));
            Clean();
        }

        [Fact]
        public void ABallerinaLungesAtAPlayerStraightAheadJustOutOfReachAndSwapsItsColliders()
        {
            player.transform.position = new Vector3(0, 0, 2.4f);
            var ballerina = (Ballerina)Build("Ballerina");
            bool lunged = false;
            // With the player 2.4 units straight ahead, the integer "Attack" must reach 2 within
            // 30 frames.
            for (int i = 0; i < 30; i++) { Frames(1); lunged |= ballerina.anim.GetInteger("Attack") == 2; }
            Assert.True(lunged);

            var box = ballerina.GetComponent<BoxCollider>();
            // The first CollisionSwap disables the box and capsule colliders and makes topBoxCol
            // solid. The second switches the box back on and makes topBoxCol a trigger again.
            ballerina.CollisionSwap();
            Assert.False(box.enabled || ballerina.GetComponent<CapsuleCollider>().enabled || ballerina.topBoxCol.isTrigger);
            ballerina.CollisionSwap();
            Assert.True(box.enabled && ballerina.topBoxCol.isTrigger);
            Clean();
        }

        [Fact]
        public void ABikerThatHasCommittedToItsRamRidesStraightOn()
        {
            player.transform.position = new Vector3(0, 0, 4);
            var biker = Build("Biker");
            Frames(1);
            // Waits up to 90 frames and stops at the first frame in which the biker is attacking.
            for (int i = 0; i < 90 && !Attacking(biker); i++) Frames(1);
            Assert.True(Attacking(biker));
            var heading = biker.transform.rotation;
            // Once committed, moving the player to the side must leave the biker's heading exactly
            // unchanged for ten frames.
            player.transform.position = biker.transform.position + new Vector3(3, 0, 1);
            Frames(10);
            Assert.Equal(heading, biker.transform.rotation);
            Clean();
        }

        [Fact]
        public void ACeilingSpiderDropsWhenThePlayerComesNearLandsUprightAndWakes()
        {
            // A thin floor collider 10 by 10 wide for the spider to land on.
            Make("Floor").AddComponent<BoxCollider>().size = new Vector3(10, 0.2f, 10);
            player.transform.position = new Vector3(0, 0.8f, 2);
            // The spider starts 8 units up, rolled 180 degrees about z, with its ray point 0.45
            // below it. Within two seconds it must be awake and its z angle back to 0.
            var spider = Enemy<Spiderman>(new Vector3(0, 8, 0), before: s => { s.startFromCeiling = true; s.rayPoint.transform.localPosition = new Vector3(0, -0.45f, 0); s.transform.eulerAngles = new Vector3(0, 0, 180); });
            Engine.Run(2f);
            Assert.True(spider.awake);
            Assert.Equal(0f, spider.transform.eulerAngles.z);
            Clean();
        }

        [Fact]
        public void ARiflemansDeathSlideStopsAtAWall()
        {
            player.transform.position = new Vector3(0, 0, 30);
            var rifleman = Build("Rifleman");
            Frames(2);
            // The wall sits 1.2 units behind the origin along z.
            Make("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, -1.2f);
            ((Rifleman)rifleman).SlideForward();
            Frames(30);
            // lastOneShot is the last clip passed to PlayOneShot; if none was played it is null,
            // and reading its name throws.
            Assert.Equal("hitGroundSound", rifleman.GetComponent<AudioSource>().lastOneShot.name);
            Clean();
        }

        [Fact]
        public void ARiflemanWhoseSwingIsBlockedSwingsAgain()
        {
            player.transform.position = new Vector3(0, 0, 30);
            var rifleman = Build("Rifleman");
            Frames(2);
            rifleman.awake = true;
            rifleman.anim.SetStateInfo("Idle", "Idle");
            // After the first "Melee", BlockReflect is called and the trigger reset, so only a
            // second swing within 60 frames sets it again.
            PlaceBeside(rifleman.gameObject, 1f);
            for (int i = 0; i < 60 && !rifleman.anim.GetBool("Melee"); i++) Frames(1);
            Assert.True(rifleman.anim.GetBool("Melee"));

            rifleman.BlockReflect();
            rifleman.anim.ResetTrigger("Melee");
            bool again = false;
            for (int i = 0; i < 60; i++) { Frames(1); again |= rifleman.anim.GetBool("Melee"); }
            Assert.True(again);
            Clean();
        }

        [Fact]
        public void AFemaleSentinelKilledMidShotStopsTurningToThePlayer()
        {
            player.transform.position = new Vector3(0, 0, 30);
            var sentinel = Build("SentinelFemale");
            // The sentinel spends 4.5 seconds with the player far away, then the player moves to
            // 3.5 units. "Attack02" must appear within 30 frames.
            Engine.Run(4.5f);
            player.transform.position = new Vector3(0, 0, 3.5f);
            for (int i = 0; i < 30 && !sentinel.anim.GetBool("Attack02"); i++) Frames(1);
            Assert.True(sentinel.anim.GetBool("Attack02"));
            sentinel.enemyHealth = 0;
            Frames(2);
            Assert.True(sentinel.enemyIsDead);
            // Killed during that shot, the sentinel must keep its rotation while the player moves
            // to the side.
            var facing = sentinel.transform.rotation;
            player.transform.position = new Vector3(3.5f, 0, 0);
            Frames(10);
            Assert.Equal(facing, sentinel.transform.rotation);
            Clean();
        }

        [Fact]
        public void ACrawlerKilledMidJumpGivesItsJumpDeathCryAndItsFlightPassesItsWheelsButStopsAtAWall()
        {
            player.transform.position = new Vector3(0, 0, 30);
            var crawler = (CrawlerBehaviour)Build("Crawler");
            // Transform.Find returns null when no child is named "Model", and the next line would
            // then throw.
            var model = crawler.transform.Find("Model").gameObject;
            // The model is deactivated while the event handler is added and filled, then
            // reactivated, so the handler is complete when it becomes active.
            model.SetActive(false);
            var events = model.AddComponent<CrawlerAnimationEventHandler>();
            Fill(events, model);
            model.SetActive(true);
            Frames(2);
            var wheel = Make("ToothWheelItem");
            // A wheel item with a collider one unit ahead must not stop FlyForward. A wall at the
            // same spot, with the wheel switched off, ends the flight within two frames.
            wheel.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 1.0f);
            events.FlyForward();
            Frames(2);
            Assert.True(crawler.flyingForward);
            wheel.SetActive(false);
            Make("Wall").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 1.0f);
            Frames(2);
            Assert.False(crawler.flyingForward);

            // Dying while the animator reports "JumpDie" must make CrawlerVoice play "death02" as
            // its latest one-shot.
            crawler.anim.SetStateInfo("JumpDie");
            crawler.enemyHealth = 0;
            Frames(2);
            Assert.Equal("death02", crawler.GetComponent<CrawlerVoice>().audioSource.lastOneShot.name);
            Clean();
        }

        [Fact]
        public void ABigDollWokenLaterStartsItsRoamingVoice()
        {
            player.transform.position = new Vector3(0, 0, 30);
            var doll = Build("BigDoll");
            Engine.Run(2f);
            player.transform.position = new Vector3(0, 0, 4);
            Frames(10);
            Assert.True(doll.awake);
            // Once awake, the doll stays so; with the player 60 units away, "roamingSound" must be
            // among the clips its AudioSource played within 24 seconds.
            player.transform.position = new Vector3(0, 0, 60);
            Engine.Run(24f);
            Assert.Contains(doll.GetComponent<AudioSource>().oneShots, c => c.name == "roamingSound");
            Clean();
        }

        [Fact]
        public void APeasantPosesAndWhenKilledFallsAndLeavesAWheelOnTheGround()
        {
            // The peasant starts one unit up with ground set to 0.2 and has exactly 1 health.
            var peasant = Enemy<Peasant>(new Vector3(0, 1, 0), before: p => p.ground = 0.2f);
            Frames(2);
            Assert.Equal(1f, peasant.enemyHealth);
            Engine.Run(12f);
            peasant.enemyHealth = 0;
            Frames(2);
            Assert.True(peasant.enemyIsDead);
            // Death disables its BoxCollider and plays "hitSound" as its latest one-shot.
            Assert.False(peasant.GetComponent<BoxCollider>().enabled);
            Assert.Equal("hitSound", peasant.audioSource.lastOneShot.name);
            Engine.Run(1.5f);
            // GameObject.Find returns null when no wheel exists, so a missing drop fails with an
            // exception rather than an assertion. The wheel must rest exactly at the peasant's
            // ground height of 0.2.
            var wheel = GameObject.Find("ToothWheel(Clone)");
            Assert.Equal(0.2f, wheel.transform.position.y);
            Clean();
        }
    }
}
