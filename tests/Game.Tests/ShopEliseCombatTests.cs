/*
 * Checks Elise fighting as an ally: she lands, walks into range, shoots, heals at a safe point,
 * dies, cuts with her blade and gets knocked back, and a garden variant of the blade is tested
 * too. BuildFight lays a wide floor collider and puts an Octoqueen with 100 health and a trigger
 * hit box on it at z 31. It then drops Elise above the floor at a chosen z, so each test can start
 * her near the boss or far from it. Tests call her animation-event methods directly, then advance
 * time to read health, agro, sounds and animator flags.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopEliseCombatTests : ShopRig
    {
        EliseCombat elise;
        Animator eliseAnim;
        AudioSource eliseAudio;
        Octoqueen queen;
        GameObject blade;
        ProgressData data => ProgressManager.instance.data;
        /// <summary>
        /// The boss and both move points stand at this height, and Land expects Elise to settle
        /// within 0.01 of it.
        /// </summary>
        const float floorY = -11.243f;

        /// The water boss (tagged Enemy, its script left to its own fight) on the tiled floor, and
        /// Elise dropping in behind the player's side with her gun, blade and safe points.
        void BuildFight(float eliseZ = 22f)
        {
            BuildPlayer();
            var floor = Make("ReverbTileFloor");
            // The box is 40 wide, 0.5 tall and centred at y -11.5, so its top is at -11.25.
            floor.transform.position = new Vector3(0, -11.5f, 25);
            floor.AddComponent<BoxCollider>().size = new Vector3(40, 0.5f, 40);

            var boss = Make("Octoqueen", "Enemy", active: false);
            boss.transform.position = new Vector3(0, floorY, 31);
            var hitBox = boss.AddComponent<BoxCollider>();
            hitBox.isTrigger = true;
            hitBox.center = new Vector3(0, 1.5f, 0);
            hitBox.size = new Vector3(2, 3, 2);
            queen = boss.AddComponent<Octoqueen>();
            // The boss script is disabled, so its health and agro change only through Elise's
            // hits.
            queen.enabled = false;
            queen.extraAudio = boss.AddComponent<AudioSource>();
            queen.enemyHealth = 100;
            boss.SetActive(true);

            var go = Make("Elise", active: false);
            // She starts at y -11 with a non-kinematic Rigidbody, above the floor top, so she has
            // to fall and land.
            go.transform.position = new Vector3(0, -11f, eliseZ);
            eliseAnim = go.AddComponent<Animator>();
            go.AddComponent<Rigidbody>();
            eliseAudio = go.AddComponent<AudioSource>();
            var body = go.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0, 1, 0);
            body.height = 2;
            elise = go.AddComponent<EliseCombat>();
            elise.rayPoint = Make("RayPoint", parent: go).transform;
            elise.rayPoint.localPosition = new Vector3(0, 1, 0.4f);
            // The blade starts inactive. It sits 0.6 ahead of her and its edge is 0.8 long, so it
            // reaches 0.2 to 1.0 ahead of her.
            blade = Make("Blade", parent: go, active: false);
            blade.transform.localPosition = new Vector3(0, 1, 0.6f);
            var edge = blade.AddComponent<BoxCollider>();
            edge.isTrigger = true;
            edge.size = new Vector3(0.1f, 0.1f, 0.8f);
            blade.AddComponent<Rigidbody>().isKinematic = true;
            blade.AddComponent<EliseBladeCollider>();
            elise.weapon = blade;
            Inspector.Wire(elise, arrayLength: 8);
            // Safe points at z 18 and z 38, one on each side of the boss at z 31.
            elise.movePoint01.position = new Vector3(0, floorY, 18);
            elise.movePoint02.position = new Vector3(0, floorY, 38);
            go.SetActive(true);
            Frames(1);
        }

        void Land()
        {
            // Gives her up to 60 frames to raise Land.
            for (int i = 0; i < 60 && !eliseAnim.GetBool("Land"); i++) Frames(1);
            Assert.True(eliseAnim.GetBool("Land"));
            Assert.Equal(floorY, elise.transform.position.y, 0.01);
        }

        [Fact]
        public void EliseLandsWalksIntoRangeAimsAndHerShotHurtsTheBoss()
        {
            BuildFight();
            Land();
            // Setting awake after landing is what starts her moving.
            elise.awake = true;
            Frames(3);
            Assert.True(eliseAnim.GetBool("Move"));
            for (int i = 0; i < 90 && !elise.aiming; i++) Frames(1);
            Frames(1);
            // She is expected to stop with the boss between 4 and 7 units ahead.
            Assert.InRange(31 - elise.transform.position.z, 4f, 7f);
            Assert.True(eliseAnim.GetBool("Aiming"));
            Assert.True(eliseAnim.GetBool("Attack"));
            Assert.True(elise.attacking && elise.cantMove);

            // One shot takes 100 down to 90, and agro is expected at -2.
            elise.Shot();
            elise.ShellEjectLeft();
            Assert.Equal(90, queen.enemyHealth);
            Assert.Equal(-2, queen.agro);
            Assert.Equal(elise.reloadSound, eliseAudio.lastOneShot);
            Assert.Contains(elise.gunshotSound, eliseAudio.oneShots);
            Assert.True(elise.muzzleLeft.isPlaying);
            // The trigger is cleared by hand; it must still be clear at 1.1 s and raised again by
            // 1.3 s, which puts the gap between shots in that window.
            eliseAnim.ResetTrigger("Attack");
            Engine.Run(1.1f);
            Assert.False(eliseAnim.GetBool("Attack"));
            Engine.Run(0.2f);
            Assert.False(elise.wait);
            Assert.True(eliseAnim.GetBool("Attack"));

            // Once the boss has no health, she is expected to end the fight and stop aiming on the
            // next frame.
            queen.enemyHealth = 0;
            Frames(1);
            Assert.True(elise.end);
            Assert.False(eliseAnim.GetBool("Aiming"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void HurtSheHealsOnceAtTheSafePointAndAtNoHealthSheDies()
        {
            BuildFight(eliseZ: 26f);
            Land();
            elise.awake = true;
            // Fixes the random seed, but either pain voice is accepted.
            Random.InitState(2);
            elise.GetHit();
            Assert.True(eliseAnim.GetBool("Hit"));
            Assert.True(elise.wait);
            Assert.Contains(eliseAudio.lastOneShot, new[] { elise.painVoice01, elise.painVoice02 });

            // Dropping her to 30 health is expected to send her to heal. Finishing in z 17 to 19.1
            // puts her at the safe point at z 18.
            elise.health = 30;
            for (int i = 0; i < 600 && !elise.heal; i++) Frames(1);
            Assert.True(elise.heal);
            Assert.InRange(elise.transform.position.z, 17f, 19.1f);
            Assert.True(eliseAnim.GetBool("Heal"));
            Assert.Equal(elise.healSound, eliseAudio.lastOneShot);
            elise.HealEffect();
            Assert.True(elise.healParticles.isPlaying);
            // Heal at 0.9 normalized time finishes the heal and takes 30 up to 75.
            eliseAnim.SetStateInfo("Heal", "Heal", 0.9f);
            Frames(1);
            eliseAnim.SetStateInfo("Idle");
            Assert.Equal(75, elise.health);
            Assert.False(elise.needToHeal || elise.heal);
            Engine.Run(1.5f);
            // Another drop to 30 is expected not to start a second heal.
            elise.health = 30;
            Frames(30);
            Assert.False(elise.needToHeal);

            elise.health = 0;
            Frames(1);
            Assert.True(elise.dead);
            Assert.True(eliseAnim.GetBool("Die"));
            // Her death is expected to record quest state 3 and, 2.5 s later, leave four
            // toothWheel clones.
            Assert.Equal(3, data.eliseQuest);
            Assert.Equal(elise.dieVoice, eliseAudio.lastOneShot);
            Engine.Run(2.5f);
            Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name == "toothWheel(Clone)"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void HerBladeCutsTheBossOnceAndIsThenPutAway()
        {
            // Starting at z 29.3 puts the blade edge at 29.5 to 30.3. That overlaps the boss hit
            // box, which spans z 30 to 32.
            BuildFight(eliseZ: 29.3f);
            Land();
            elise.WeaponOn();
            Assert.True(blade.activeSelf);
            Assert.Contains(eliseAudio.lastOneShot, new[] { elise.attack01Sound, elise.attack02Sound });
            Frames(2);
            // One cut takes 100 down to 88 and raises agro to 22; the blade is then expected to
            // switch itself off, so it cuts only once.
            Assert.Equal(88, queen.enemyHealth);
            Assert.Equal(22, queen.agro);
            Assert.False(blade.activeSelf);
            elise.BladeEnd();
            Assert.True(elise.wait);

            elise.GetHeavyHit();
            Assert.True(eliseAnim.GetBool("FlyBack"));
            float z = elise.transform.position.z;
            Engine.Run(0.5f);
            // Half a second of the heavy-hit knockback is expected to move her back by more than
            // one unit.
            Assert.True(elise.transform.position.z < z - 1f);
            elise.StopMoveBackwards();
            Assert.Equal(elise.hitGround, eliseAudio.lastOneShot);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData("Bug", 84, 0)]
        [InlineData("KnightFlora", 88, 22)]
        [InlineData("Blocking", 100, 0)]
        public void InTheGardenHerBladeCutsEnemiesTheKnightOrIsBlocked(string struck, float healthLeft, float agro)
        {
            BuildPlayer();
            // Builds a trigger-boxed target with its script disabled and 100 health, so only the
            // blade changes it.
            EnemyController Target(string name, System.Type type, float x)
            {
                var go = Make(name, "Enemy", active: false);
                go.transform.position = new Vector3(x, 0, 5);
                var box = go.AddComponent<BoxCollider>();
                box.isTrigger = true;
                var enemy = (EnemyController)go.AddComponent(type);
                enemy.enabled = false;
                enemy.enemyHealth = 100;
                enemy.anim = go.AddComponent<Animator>();
                enemy.audioSource = go.AddComponent<AudioSource>();
                go.SetActive(true);
                return enemy;
            }
            var bug = Target("Bug", typeof(EnemyController), 0);
            var knight = (KnightFlora)Target("KnightFlora", typeof(KnightFlora), 10);
            knight.bossExtraAudio = knight.audioSource;
            // Offsets the knight's hit box 2 units toward negative z, away from the Block-tagged
            // child at its centre. The blade can then touch one or the other.
            knight.GetComponent<BoxCollider>().center = new Vector3(0, 0, -2);
            var block = Make("Blocking", "Block", knight.gameObject);
            block.AddComponent<BoxCollider>();

            var bladeObj = Make("Blade", active: false);
            bladeObj.AddComponent<BoxCollider>().isTrigger = true;
            bladeObj.AddComponent<Rigidbody>().isKinematic = true;
            bladeObj.AddComponent<EliseBladeCollider>().gardenBoss = true;
            // Bug puts the blade on the bug, KnightFlora puts it on the offset hit box, and
            // Blocking puts it on the block child.
            bladeObj.transform.position = struck == "Bug" ? bug.transform.position : struck == "KnightFlora"
                ? knight.transform.position + new Vector3(0, 0, -2) : knight.transform.position;
            bladeObj.SetActive(true);
            Frames(2);

            // The blocked case reads the knight, whose health is expected to stay at 100.
            var hit = struck == "Bug" ? bug : knight;
            Assert.Equal(healthLeft, hit.enemyHealth);
            // Knight agro is expected to stay 0 unless its hit box is cut, and BlockHit is
            // expected only when the block is struck.
            Assert.Equal(agro, knight.agro);
            Assert.False(bladeObj.activeSelf);
            Assert.Equal(struck == "Blocking", knight.anim.GetBool("BlockHit"));
            Assert.Empty(Debug.exceptions);
        }
    }
}
