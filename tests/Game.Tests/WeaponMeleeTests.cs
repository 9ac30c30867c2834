/*
 * Runs each melee weapon script through a staged fight. The base class builds the player, then
 * each test wires one weapon with its colliders, sounds and particles onto slot1 or the player and
 * places an enemy ahead. The test fires, makes the animator report the state the weapon script
 * waits for, steps frames or seconds, and then reads enemy health, animator parameters, the last
 * sound played and the use counters in data. Order matters: inspector fields are set before the
 * frames that wake the scripts, and animator states are set before the frames that read them.
 * Every test ends by checking that no exception was logged.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WeaponMeleeTests : WeaponTestBase
    {
        [Fact]
        public void SaberSwingDamagesTheEnemyItTouchesAndTheBlockRaisesItsCollider()
        {
            BuildPlayer(3, 0);
            var blade = Make("Saber", parent: slot1);
            // Puts the blade one unit up and 0.8 forward of the slot, toward the enemy placed at z
            // 1.2, so that the two overlap once the blade's collider is on.
            blade.transform.localPosition = new Vector3(0, 1, 0.8f);
            blade.AddComponent<AudioSource>();
            // Starts disabled, so only the swing, and not the setup frames, can register a hit.
            blade.AddComponent<BoxCollider>().enabled = false;
            Make("Sparks", parent: blade).AddComponent<ParticleSystem>();
            var saber = blade.AddComponent<SaberWeaponBehaviour>();
            saber.holsteredWeapon = control.holsteredSaber;
            saber.blockCollider = Make("SaberBlock", parent: slot1).AddComponent<BoxCollider>();
            // The block collider is also off at first; the end of the test expects Reload to
            // switch it on.
            saber.blockCollider.enabled = false;
            saber.swingSound = new AudioClip("swing", 0.3f);
            saber.swordHitSound = new AudioClip("swordHit", 0.3f);
            var enemy = Enemy(z: 1.2f, trigger: true);
            // Two frames let the freshly added components wake and start before any input arrives.
            Frames(2);

            AimAndFire();
            Assert.True(anim.GetBool("shooting"));
            // After one swing, the saber's entry at index 6 of weaponOfChoice reads 1.
            Assert.Equal(1, data.weaponOfChoice[6]);
            // The hit is checked only after the animator reports the Attack state and two frames
            // pass, giving the enabled collider time to touch the enemy.
            anim.SetStateInfo("Attack", "Attack");
            Frames(2);

            Assert.Equal(85f, enemy.enemyHealth);
            Assert.True(enemy.meleeHitActive);
            Assert.Equal(saber.swordHitSound, blade.GetComponent<AudioSource>().lastOneShot);

            // The block is tried from the Aim state. Pressing Reload sets Blocking, enables the
            // block collider and clears canAttack, so no swing can start while blocking.
            anim.SetStateInfo("Aim", "Aim");
            Frames(2);
            Input.PressKey(settings.keys["Reload"]);
            Frames(1);
            Assert.True(anim.GetBool("Blocking"));
            Assert.True(saber.blockCollider.enabled);
            Assert.False(saber.canAttack);
            Assert.Empty(Debug.exceptions);
        }

        /// <summary>
        /// Runs twice. The enemy named "Enemy" keeps meleeHitActive set after a hit and is expected
        /// to ignore the next punch; BigDoll leaves the flag clear and takes it.
        /// </summary>
        [Theory]
        [InlineData("Enemy", true)]
        [InlineData("BigDoll", false)]
        public void FistsPunchFromAlternateHandsAndOnlyTheBigDollIsOpenToTheNextPunchAtOnce(string name, bool guarded)
        {
            BuildPlayer(0, 1);
            var fists = slot1.AddComponent<NoWeapon>();
            slot1.AddComponent<AudioSource>();
            fists.anim = anim;
            fists.player = player;
            fists.punchHitSound = new AudioClip("punchHit", 0.3f);
            fists.leftBlade = Make("LeftBlade", parent: slot1);
            fists.rightBlade = Make("RightBlade", parent: slot1);
            // Builds one fist: a disabled box collider 0.7 forward of the slot, plus a
            // FistCollider whose weapon01 and weapon02 both point at the same NoWeapon, so either
            // hand reports its hit there.
            BoxCollider Hand(string hand)
            {
                var go = Make(hand, parent: slot1);
                go.transform.localPosition = new Vector3(0, 1, 0.7f);
                var box = go.AddComponent<BoxCollider>();
                box.enabled = false;
                var fist = go.AddComponent<FistCollider>();
                fist.weapon01 = fist.weapon02 = fists;
                return box;
            }
            fists.damageCollider01 = Hand("LeftFist");
            fists.damageCollider02 = Hand("RightFist");
            fists.blockCollider = Make("FistBlockCol", parent: slot1).AddComponent<BoxCollider>();
            var enemy = Enemy(z: 1.2f, name: name, trigger: true);
            // Two frames are needed for the NoWeapon and both FistColliders to wake with their
            // fields already set.
            Frames(2);

            AimAndFire();
            // The first punch sets MeleeAttack to 1, one hand.
            Assert.Equal(1, anim.GetInteger("MeleeAttack"));
            anim.SetStateInfo("Attack", "Attack");
            Frames(2);
            // One punch leaves health at 95 in both cases. The difference in meleeHitActive is
            // what splits the second punch's outcome.
            Assert.Equal(95f, enemy.enemyHealth);
            Assert.Equal(guarded, enemy.meleeHitActive);
            // The left fist's collider is off again after the hit, so a single punch can land only
            // once.
            Assert.False(fists.damageCollider01.enabled);
            Assert.Equal(fists.punchHitSound, slot1.GetComponent<AudioSource>().lastOneShot);

            anim.SetStateInfo("Aim", "Aim");
            // After going back to Aim and waiting 0.6 s, the Action key is used for the follow-up
            // punch.
            Engine.Run(0.6f);
            Input.PressKey(settings.keys["Action"]);
            Frames(1);
            // The second press sets MeleeAttack to 2, the other hand.
            Assert.Equal(2, anim.GetInteger("MeleeAttack"));
            anim.SetStateInfo("Attack", "Attack");
            Frames(2);
            // Worked case: for Enemy, meleeHitActive is still true, so health stays at 95. For
            // BigDoll it drops another 5, from 95 to 90, the same amount as the first punch.
            Assert.Equal(guarded ? 95f : 90f, enemy.enemyHealth);
            // Index 3 counts both presses, 2 in total, whether or not the second one landed.
            Assert.Equal(2, data.weaponOfChoice[3]);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void JavelinIsThrownIntoTheEnemyAndPickedUpAgainWithoutBlockingOnAim()
        {
            BuildPlayer(14, 0);
            // A second TextManager is added under the player. Its component is disabled before the
            // object is activated, so on activation its Awake runs but its Update does not.
            var textManager = Make("TextManager", parent: player, active: false);
            var box = textManager.AddComponent<TextBoxManager>();
            box.textHolder = Make("TextHolder").AddComponent<UnityEngine.UI.Text>();
            Make("Text", "Text").AddComponent<UnityEngine.UI.Text>();
            box.endAtLine = 1;
            box.enabled = false;
            textManager.SetActive(true);
            var hand = Make("Javelin", parent: slot1);
            hand.AddComponent<AudioSource>();
            hand.AddComponent<BoxCollider>().enabled = false;
            hand.AddComponent<MeshRenderer>();
            // The same JavelinWeapon is stored on the hand and in control.javelin01, so the weapon
            // control and the hand act on one instance.
            var javelin = control.javelin01 = hand.AddComponent<JavelinWeapon>();
            javelin.damageCollider01 = Make("LeftFist", parent: slot1).AddComponent<BoxCollider>();
            javelin.damageCollider02 = Make("RightFist", parent: slot1).AddComponent<BoxCollider>();
            javelin.blockCollider = Make("FistBlockCol", parent: slot1).AddComponent<BoxCollider>();
            javelin.damageCollider01.enabled = javelin.damageCollider02.enabled = javelin.blockCollider.enabled = false;
            javelin.leftBlade = Make("LeftBlade", parent: slot1);
            javelin.rightBlade = Make("RightBlade", parent: slot1);
            javelin.spawnPoint = Make("SpawnPoint", parent: player).transform;
            javelin.spawnPoint.localPosition = new Vector3(0, 1, 0.6f);
            javelin.throwTarget = Make("ThrowTarget").transform;
            javelin.javelinThrowSound = new AudioClip("throw", 0.5f);
            // The throw instantiates this template. The thrown copy is later found by the name
            // "FlyingJavelin(Clone)".
            var flying = javelin.flyingJavelinPrefab = Engine.Prefab("FlyingJavelin");
            // With no gravity and a trigger collider, the spear flies straight and meets the
            // enemy's trigger without a physical bounce.
            flying.AddComponent<Rigidbody>().useGravity = false;
            flying.AddComponent<BoxCollider>().isTrigger = true;
            flying.transform.localScale = Vector3.one * 0.3f;
            flying.AddComponent<AudioSource>();
            flying.AddComponent<ActivateTextAtLine>();
            var spear = flying.AddComponent<FlyingJavelin>();
            spear.myPickUpSound = new AudioClip("pickUp", 0.5f);
            spear.hitSound = new AudioClip("hit", 0.5f);
            spear.sparks = Make("Sparks", parent: flying).AddComponent<ParticleSystem>();
            Make("SpearModel", parent: flying).AddComponent<MeshRenderer>();
            // The PickUp child, tagged Javelin, starts disabled. After the hit the test expects it
            // enabled and the spear's own collider disabled: the spent spear becomes a pickup.
            Make("PickUp", "Javelin", flying).AddComponent<BoxCollider>().enabled = false;
            var enemy = Enemy<WeaponTestEnemy>(z: 5f, trigger: true);
            // The shield, tagged Block, sits one unit in front of the enemy on the player's side
            // of it.
            var shield = Make("Shield", "Block", enemy.gameObject);
            shield.transform.localPosition = new Vector3(0, 0, -1);
            shield.AddComponent<BoxCollider>();
            Frames(2);

            // Aim is held rather than pressed, so the aim logic runs on each of the five frames.
            Input.SetKey(settings.keys["Aim"], true);
            anim.SetStateInfo("Aim", "Aim");
            Frames(5);
            // Aiming alone counts no block hit, and the throw target settles 0.5 short of the
            // shield's z.
            Assert.Equal(0, enemy.blockHits);
            Assert.Equal(shield.transform.position.z - 0.5f, javelin.throwTarget.position.z, 3);
            // The shield is removed so that the throw can reach the enemy itself.
            shield.SetActive(false);
            Frames(1);

            // The throw animation event is fired by hand. The held count drops to 0 and the hand's
            // model hides at once, before the spear lands.
            alisa.GetComponent<AlisaAnimationEvents>().JavelinThrow();
            Assert.Equal(0, data.javelin_Holding);
            Assert.False(hand.GetComponent<MeshRenderer>().enabled);
            Engine.Run(0.6f);
            var thrown = GameObject.Find("FlyingJavelin(Clone)").GetComponent<FlyingJavelin>();
            Assert.Equal(50f, enemy.enemyHealth);
            Assert.True(enemy.meleeHitActive);
            Assert.False(thrown.GetComponent<BoxCollider>().enabled);
            Assert.True(thrown.transform.Find("PickUp").GetComponent<BoxCollider>().enabled);

            // TakeJavelin picks the spear up. After 0.5 s the held count is back to 1, and the
            // pickup sound has played exactly once.
            thrown.TakeJavelin();
            Engine.Run(0.5f);
            Assert.Equal(1, data.javelin_Holding);
            Assert.Single(thrown.GetComponent<AudioSource>().oneShots, c => c == spear.myPickUpSound);
            // Pressing Action afterwards deactivates the spear on the ground and shows the hand's
            // model again.
            Input.PressKey(settings.keys["Action"]);
            Engine.Run(0.3f);
            Assert.False(thrown.gameObject.activeSelf);
            Assert.True(hand.GetComponent<MeshRenderer>().enabled);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SwordAndShieldSwingsBlocksAnEnemyWeaponOnTheShieldAndTheShieldGlowsWithTheBlows()
        {
            BuildPlayer(12, 0);
            var blade = Make("Sword", parent: slot1);
            blade.transform.localPosition = new Vector3(0, 1, 0.8f);
            blade.AddComponent<AudioSource>();
            blade.AddComponent<BoxCollider>().enabled = false;
            var sword = control.swordShield01 = blade.AddComponent<SwordAndShieldWeapon>();
            sword.swordHitSound = new AudioClip("swordHit", 0.3f);
            sword.blockImpactSound = new AudioClip("blockImpact", 0.3f);
            sword.sparks = Particles(blade, "Sparks");
            // There are three glow materials. After the blocked blow, plus the two shield events
            // called by hand, the shield is expected to show glow2, the last of them.
            sword.shieldGlow = new[] { new Material { name = "glow0" }, new Material { name = "glow1" }, new Material { name = "glow2" } };
            control.shield.AddComponent<MeshRenderer>();
            // The block object is created inactive and activated only after its trigger collider
            // is configured and disabled, so ShieldCollider wakes on finished wiring.
            var block = Make("ShieldBlock", "Block", player, active: false);
            block.transform.localPosition = new Vector3(0, 1, 3f);
            sword.blockCollider = block.AddComponent<BoxCollider>();
            sword.blockCollider.isTrigger = true;
            sword.blockCollider.enabled = false;
            block.AddComponent<ShieldCollider>();
            block.SetActive(true);
            var enemy = Enemy(z: 1.2f, trigger: true);
            Frames(2);
            // With this weapon set up, the shield object is active after the first two frames.
            Assert.True(control.shield.activeSelf);

            AimAndFire();
            // A sword-and-shield attack is counted at index 15.
            Assert.Equal(1, data.weaponOfChoice[15]);
            anim.SetStateInfo("Slash", "Attack");
            Frames(2);
            Assert.Equal(88f, enemy.enemyHealth);
            Assert.Equal(sword.swordHitSound, blade.GetComponent<AudioSource>().lastOneShot);

            anim.SetStateInfo("Aim", "Aim");
            // Reload is held with SetKey, not tapped, so the block stays up across frames.
            // ShieldBlock goes true, and only once the animator reports the Block state is the
            // block collider enabled.
            Input.SetKey(settings.keys["Reload"], true);
            Frames(2);
            Assert.True(anim.GetBool("ShieldBlock"));
            anim.SetStateInfo("ShieldBlock", "Block");
            Frames(1);
            Assert.True(sword.blockCollider.enabled);
            // The "enemy weapon" is an object named MainWeapon placed at the block's position.
            // Unity reports trigger contacts only when one of the pair has a Rigidbody, and making
            // it kinematic keeps it in place.
            var axe = Make("MainWeapon");
            axe.transform.position = block.transform.position;
            axe.AddComponent<BoxCollider>();
            axe.AddComponent<Rigidbody>().isKinematic = true;
            Frames(2);
            Assert.True(anim.GetBool("BlockImpact"));
            // The two shield animation events are called by hand. The frame after them shows the
            // impact sound and the last glow material.
            control.ShieldBlock();
            control.ShieldHitExtra();
            Frames(1);
            Assert.Equal(sword.blockImpactSound, blade.GetComponent<AudioSource>().lastOneShot);
            Assert.Equal("glow2", control.shield.GetComponent<MeshRenderer>().sharedMaterial.name);
            // Pressing Action while the animator reports Impact starts a new attack, so shooting
            // is set.
            anim.SetStateInfo("Impact", "Impact");
            Input.PressKey(settings.keys["Action"]);
            Frames(1);
            Assert.True(anim.GetBool("shooting"));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void HammerBlowDamagesKnocksTheEnemyBackAndTheGroundHitDoesNotRepeatTheHitSound()
        {
            BuildPlayer(13, 0);
            // The script lives on slot1, but the damage collider and HammerDamageCollider sit on
            // control.hammer, so the hit is reported from the hammer object.
            var hammer = control.hammer01 = slot1.AddComponent<HammerWeapon>();
            slot1.AddComponent<AudioSource>();
            hammer.hammerHitSound = new AudioClip("hammerHit", 0.3f);
            hammer.groundSmoke = Particles(slot1, "Smoke");
            hammer.blockCollider = Make("HammerBlock", parent: slot1).AddComponent<BoxCollider>();
            control.hammer.transform.localPosition = new Vector3(0, 1, 0.8f);
            hammer.damageCollider = control.hammer.AddComponent<BoxCollider>();
            // The damage collider is off until the swing state, so the setup frames cannot hit the
            // enemy at z 1.2.
            hammer.damageCollider.enabled = false;
            control.hammer.AddComponent<HammerDamageCollider>();
            var enemy = Enemy(z: 1.2f, trigger: true);
            Frames(2);
            Assert.True(control.hammer.activeSelf);

            AimAndFire();
            Assert.True(anim.GetBool("shooting"));
            anim.SetStateInfo("HammerSwing", "Attack");
            Frames(2);
            Assert.Equal(85f, enemy.enemyHealth);
            // Besides the damage, the blow sets hammerHit and hammerCool on the enemy.
            Assert.True(enemy.hammerHit);
            Assert.True(enemy.hammerCool);

            // The ground-hit event after the blow must not play the hit sound again: exactly one
            // hammerHit clip in total. The smoke still emits at least 3 particles.
            alisa.GetComponent<AlisaAnimationEvents>().GroundHitEffect();
            Assert.Single(slot1.GetComponent<AudioSource>().oneShots, c => c == hammer.hammerHitSound);
            Assert.True(hammer.groundSmoke.emittedCount >= 3);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void StraightJacketLashesTheWhipsThenAfterTheSwapRamsTheEnemy()
        {
            BuildPlayer(-1, -2);
            // The jacket is created inactive and activated only after its whips, whip collider and
            // ramming collider are assigned, so its start-up sees them.
            var jacket = Make("StraightJacket", parent: player, active: false);
            jacket.AddComponent<AudioSource>();
            var weapons = control.whipsScript = jacket.AddComponent<StraightJacketWeapons>();
            weapons.whipsObj = Make("Whips", parent: player);
            weapons.whipsObj.AddComponent<Animator>();
            Make("WhipsMesh", parent: weapons.whipsObj).AddComponent<SkinnedMeshRenderer>();
            weapons.whipsCollider = Make("WhipsCollider", parent: player).AddComponent<BoxCollider>();
            weapons.whipsCollider.enabled = false;
            weapons.whipAttackSound = new AudioClip("whip", 0.3f);
            weapons.lowCheck = Make("LowCheck", parent: player).transform;
            // The ramming collider starts inactive. The test expects it active once the animator
            // reports Ramming.
            var ram = Make("RammingCollider", parent: player, active: false);
            ram.transform.localPosition = new Vector3(0, 1, 0.8f);
            ram.AddComponent<BoxCollider>().isTrigger = true;
            weapons.rammingCollider = ram.AddComponent<RammingCollider>();
            jacket.SetActive(true);
            Frames(2);

            AimAndFire();
            // The first fire readies the whips and attacks with them, sets Punch, plays the whip
            // sound and counts one use at index 2.
            Assert.True(weapons.whipsObj.GetComponent<Animator>().GetBool("Ready"));
            Assert.True(weapons.whipsObj.GetComponent<Animator>().GetBool("Attack"));
            Assert.True(anim.GetBool("Punch"));
            Assert.Equal(weapons.whipAttackSound, jacket.GetComponent<AudioSource>().lastOneShot);
            Assert.Equal(1, data.weaponOfChoice[2]);

            // Aim is released, the state is set to Idle and a second passes before SwitchWeapon is
            // pressed. The swap sets weaponSwitched and MeleeAttack to 1.
            Input.SetKey(settings.keys["Aim"], false);
            anim.SetStateInfo("Idle", "Idle");
            Engine.Run(1f);
            Input.PressKey(settings.keys["SwitchWeapon"]);
            Frames(1);
            Assert.True(control.weaponSwitched);
            Assert.Equal(1, anim.GetInteger("MeleeAttack"));

            var enemy = Enemy(z: 1.2f, trigger: true);
            // Punch is cleared so that the next assertion proves the second fire set it again.
            anim.ResetTrigger("Punch");
            AimAndFire();
            Assert.True(anim.GetBool("Punch"));
            // After the swap, the fire gives the ramming collider a strength of 10, and the enemy
            // ends at 90.
            Assert.Equal(10f, weapons.rammingCollider.strength);
            anim.SetStateInfo("Ramming", "Ramming");
            Frames(2);
            Assert.True(ram.activeSelf);
            Assert.Equal(90f, enemy.enemyHealth);
            Assert.True(enemy.meleeHitActive);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void FireBallIsThrownOnTheAnimationEventAndBurnsTheEnemyItHits()
        {
            BuildPlayer(-3, 0);
            // The hand is created inactive so that FireBalls wakes only after all its fields are
            // set.
            var hand = Make("FireHand", parent: slot1, active: false);
            hand.transform.localPosition = new Vector3(0, 1, 0.5f);
            hand.AddComponent<AudioSource>();
            var fire = hand.AddComponent<FireBalls>();
            fire.throwSound = new AudioClip("throwFire", 0.3f);
            fire.handFire = Particles(hand, "HandFire");
            fire.rotPoint = Make("FireRotPoint", parent: player).transform;
            fire.rotPoint.localPosition = new Vector3(0, 1, 0.5f);
            fire.aimPoint = Make("FireAimPoint").transform;
            // This is the template that ThrowFireBall spawns. The ball has no gravity and a
            // trigger sphere, so it flies straight at the enemy 3 units ahead.
            var ball = fire.fireBall = Engine.Prefab("FireBall");
            ball.transform.localScale = Vector3.one * 0.3f;
            ball.AddComponent<Rigidbody>().useGravity = false;
            ball.AddComponent<SphereCollider>().isTrigger = true;
            ball.AddComponent<AudioSource>();
            var flying = ball.AddComponent<FlyingFireBall>();
            flying.hitEffect = Particles(ball, "Hit");
            flying.mainFire = Particles(ball, "Main");
            flying.burnOutEffect = Particles(ball, "BurnOut");
            flying.trailEffect = Particles(ball, "Trail");
            flying.fireLight = ball.AddComponent<Light>();
            flying.burnSound = new AudioClip("burn", 1f);
            hand.SetActive(true);
            var enemy = Enemy(z: 3f, trigger: true);
            Frames(2);

            AimAndFire();
            // Firing only starts the throw: Punch is set, the hand fire plays and the throw sound
            // is heard. The ball itself leaves on the animation event.
            Assert.True(anim.GetBool("Punch"));
            Assert.True(fire.handFire.isPlaying);
            Assert.Equal(fire.throwSound, hand.GetComponent<AudioSource>().lastOneShot);
            // The event is called twice, yet index 0 reads 1, so the repeated call is not counted
            // as a second use.
            alisa.GetComponent<AlisaAnimationEvents>().ThrowFireBall();
            alisa.GetComponent<AlisaAnimationEvents>().ThrowFireBall();
            Assert.Equal(1, data.weaponOfChoice[0]);
            Engine.Run(0.6f);
            // Health is 93 after the ball lands within 0.6 s. The burn over the next 4 s takes it
            // down to 72, another 21.
            Assert.Equal(93f, enemy.enemyHealth);
            Engine.Run(4f);
            Assert.Equal(72f, enemy.enemyHealth);
            Assert.Empty(Debug.exceptions);
        }
    }
}
