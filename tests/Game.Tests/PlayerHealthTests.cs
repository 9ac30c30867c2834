/*
 * Tests the player's health paths. Rig builds the persistence root, starts a new game and returns
 * a PlayerRig in the Idle state. Weapon makes an inactive trigger carrying hit settings, and
 * Strike switches it on and steps two frames. Each test then steps or runs the engine and checks
 * health, animator flags, the active scene and the exceptions logged in Debug.exceptions.
 * EngineTest gives every test a fresh engine and an empty save folder.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PlayerHealthTests : EngineTest
    {
        /// <summary>
        /// Left inactive so strength, heavy flag and projectile mode are set before any of its code
        /// runs; callers may also set enemyTransform, isGlass or a sound before Strike. at defaults
        /// to the origin.
        /// </summary>
        static EnemyWeaponCollider Weapon(float strength, bool heavy = false, Vector3 at = default(Vector3))
        {
            var go = Make("EnemyWeapon", active: false);
            go.transform.position = at;
            go.AddComponent<BoxCollider>().isTrigger = true;
            var weapon = go.AddComponent<EnemyWeaponCollider>();
            weapon.projectile = true;
            weapon.attackStrength = strength;
            weapon.heavyWeapon = heavy;
            return weapon;
        }

        /// <summary>
        /// Activation is the hit; the two 1/30 s frames come before the caller's asserts.
        /// </summary>
        static void Strike(EnemyWeaponCollider weapon)
        {
            weapon.gameObject.SetActive(true);
            Frames(2);
        }

        /// <summary>
        /// The root has to exist first, because NewGame goes through ProgressManager.instance. Idle
        /// keeps hits from being handled as slide hits; the second test switches to Slide on
        /// purpose.
        /// </summary>
        static PlayerRig Rig()
        {
            PersistenceRoot();
            ProgressManager.instance.NewGame();
            var rig = new PlayerRig();
            rig.anim.SetStateInfo("Idle", "Idle");
            return rig;
        }

        [Fact]
        public void EnemyHitsTakeHealthLessDefenceAndDeathEndsOnTheGameOverScreenWhoseContinueLoadsTheGame()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            // With dress 1, a strength-20 hit leaves 83 health, so 17 is taken.
            data.slot03Dress = 1;
            // One enemy flag of true is saved, so after death the test can check that scene
            // progress still holds it.
            ProgressManager.instance.SaveScene(new[] { true }, new bool[0]);
            ProgressManager.instance.SaveGame();
            var camera = Make("Main Camera", "MainCamera", active: false);
            camera.AddComponent<Camera>();
            var effects = camera.AddComponent<CameraEffects>();
            var dieObject = Make("DieEffect", active: false);
            dieObject.AddComponent<AudioSource>();
            var die = effects.dieEffect = dieObject.AddComponent<DieEffect>();
            die.image = Make("DieImage").AddComponent<Image>();
            die.gameOverImage = Make("GameOverImage").AddComponent<Image>();
            die.material = new Material();
            camera.SetActive(true);
            dieObject.SetActive(true);
            GameOverScreen screen = null;
            // Builds the screen the GameOver scene should contain when it loads, and keeps it in
            // screen for the later ContinueButton call.
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name != "GameOver") return;
                var go = Make("GameOverScreen", active: false);
                screen = go.AddComponent<GameOverScreen>();
                screen.continueButton = Make("Continue");
                screen.fadeEffect = Make("Fade").AddComponent<Animator>();
                screen.audioSource = go.AddComponent<AudioSource>();
                go.SetActive(true);
            };
            Frames(1);

            Strike(Weapon(20));
            Assert.Equal(83f, data.PlayerHealth, 3);
            Assert.True(rig.anim.GetBool("HitFront"));
            Assert.Equal(92f, rig.attributes.lifeBar.GetComponent<RectTransform>().sizeDelta.y);

            // At 10 health another strength-20 hit is lethal, which sets Die and turns off
            // movement.
            data.PlayerHealth = 10;
            Strike(Weapon(20));
            Assert.True(rig.anim.GetBool("Die"));
            Assert.False(rig.movement.enabled);
            // Ten seconds lets the death sequence run until GameOver is the active scene; one more
            // frame is needed before timesDied reads 1.
            Engine.Run(10f);
            Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
            Frames(1);
            Assert.Equal(1, ProgressManager.instance.data.timesDied);
            Assert.True(ProgressManager.instance.data.sceneProgressDictionary[""].enemies[0]);
            Assert.Null(GameObject.FindWithTag("Player"));

            screen.ContinueButton();
            Engine.Run(1.1f);
            Assert.Equal("LoadingDummy", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void HeavyHitsThrowThePlayerAwayFromTheEnemySlidingHitsKnockDownInvulnerabilityShieldsAndHitsFromBehindStagger()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            Frames(1);

            // The enemy at z = +2 is in front, so a heavy hit sets FlyBack. A heavy strength-10
            // hit takes 10 here: 100 to 90, then 80.
            var front = Weapon(10, heavy: true);
            front.enemyTransform = Make("EnemyInFront").transform;
            front.enemyTransform.position = new Vector3(0, 0, 2);
            Strike(front);
            Assert.True(rig.anim.GetBool("FlyBack"));
            Assert.False(rig.anim.GetBool("FlyForward"));
            Assert.Equal(90f, data.PlayerHealth, 3);

            // The trigger is cleared and the facing reset so that the enemy at z = -2 is plainly
            // behind and only FlyForward is new.
            rig.anim.ResetTrigger("FlyBack");
            rig.root.transform.rotation = Quaternion.identity;
            var behind = Weapon(10, heavy: true);
            behind.enemyTransform = Make("EnemyBehind").transform;
            behind.enemyTransform.position = new Vector3(0.5f, 0, -2);
            Strike(behind);
            Assert.True(rig.anim.GetBool("FlyForward"));
            Assert.False(rig.anim.GetBool("FlyBack"));
            Assert.Equal(80f, data.PlayerHealth, 3);

            // A hit during Slide knocks the player down and leaves her invulnerable, 80 to 70. The
            // Idle hit that follows takes nothing until the four-second run ends the
            // invulnerability.
            rig.anim.SetStateInfo("Slide", "Slide");
            Strike(Weapon(10));
            Assert.True(rig.anim.GetBool("KnockDown"));
            Assert.True(rig.attributes.invulnerable);
            Assert.Equal(70f, data.PlayerHealth, 3);

            rig.anim.SetStateInfo("Idle", "Idle");
            Strike(Weapon(10));
            Assert.Equal(70f, data.PlayerHealth, 3);
            Engine.Run(4f);
            Assert.False(rig.attributes.invulnerable);

            // Glass that lands on a slide hurts once, by the dress rule alone.
            rig.anim.SetStateInfo("Slide", "Slide");
            data.slot03Dress = 0;
            var glass = Weapon(10);
            glass.isGlass = true;
            glass.uniqueHitSound = new AudioClip("glass", 0.2f);
            Strike(glass);
            Assert.Equal(60f, data.PlayerHealth, 3);
            rig.anim.SetStateInfo("Idle", "Idle");

            // Called directly, with no weapon. At 60 health the one-shot is a pain clip; at 20 it
            // is a heavyPain clip.
            rig.attributes.GetHitBehind();
            Assert.True(rig.anim.GetBool("HitBack"));
            Assert.StartsWith("pain", rig.audio.lastOneShot.name);
            data.PlayerHealth = 20;
            rig.attributes.GetHitBehind();
            Assert.StartsWith("heavyPain", rig.audio.lastOneShot.name);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheResurrectionOrbRevivesOnceAndTheAimKeyIsNoDeath()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            var camera = Make("Main Camera", "MainCamera", active: false);
            camera.AddComponent<Camera>();
            var effects = camera.AddComponent<CameraEffects>();
            var die = effects.dieEffect = Make("DieEffect").AddComponent<DieEffect>();
            die.image = Make("DieImage").AddComponent<Image>();
            camera.SetActive(true);
            Frames(1);
            // With full health, pressing Space must not start the death image, so its sprite stays
            // null.
            Input.PressKey(KeyCode.Space);
            Frames(1);
            Assert.Null(die.image.sprite);

            // Health set straight to 0 with one orb starts Die and disables movement, and
            // resurectOrb reads 2. After five seconds Resurect replaces Die, health is back to 100
            // and resurectSound plays.
            data.resurectOrb = 1;
            data.PlayerHealth = 0;
            Frames(1);
            Assert.True(rig.anim.GetBool("Die"));
            Assert.True(rig.movement.disabled);
            Assert.Equal(2, data.resurectOrb);
            Engine.Run(5f);
            Assert.False(rig.anim.GetBool("Die"));
            Assert.True(rig.anim.GetBool("Resurect"));
            Assert.False(rig.movement.disabled);
            Assert.Equal(100f, data.PlayerHealth);
            Assert.Equal("resurectSound", rig.audio.lastOneShot.name);
            Assert.Empty(Debug.exceptions);

            // The second death with no revive checked: movement is off and CameraEffects has Die
            // pending.
            data.PlayerHealth = 0;
            Frames(1);
            Assert.False(rig.movement.enabled);
            Assert.True(effects.IsInvoking("Die"));
        }

        [Fact]
        public void QuittingFromGameOverDropsTheKeptObjectsAndGoesToTheSplashScreen()
        {
            PersistenceRoot();
            ProgressManager.instance.NewGame();
            Make("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Make("MusicPlayer", "MusicPlayer").AddComponent<AudioSource>();
            // The MusicPlayer script goes on through a tag search, after the object is already
            // active.
            GameObject.FindWithTag("MusicPlayer").AddComponent<MusicPlayer>();
            Make("Main Camera", "MainCamera").AddComponent<Camera>();
            var go = Make("GameOverScreen", active: false);
            var screen = go.AddComponent<GameOverScreen>();
            screen.continueButton = Make("Continue");
            screen.fadeEffect = Make("Fade").AddComponent<Animator>();
            screen.audioSource = go.AddComponent<AudioSource>();
            go.SetActive(true);
            Frames(1);
            Assert.Equal("Continue", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);

            // Quitting first sets the Fade flag. After 1.1 s the splash screen is active and the
            // kept objects are gone.
            screen.QuitButton();
            Frames(1);
            Assert.True(screen.fadeEffect.GetBool("Fade"));
            Engine.Run(1.1f);
            Assert.Equal("InfoSplashScreen", SceneManager.GetActiveScene().name);
            // A destroyed UnityEngine.Object only equals null through Unity's overloaded ==, so
            // Assert.Null would not see it.
            Assert.True(ProgressManager.instance == null);
            Assert.Null(GameObject.FindWithTag("MusicPlayer"));
        }
    
        [Fact]
        public void TheHealAnimationEventHealsFiftyOrSeventyFiveInDressFiveUpToFull()
        {
            // Healed adds 50 up to 100, so 80 becomes 100 and 10 becomes 60. In dress 5 it adds
            // 75, so 10 becomes 85.
            var rig = Rig();
            var data = ProgressManager.instance.data;
            var events = rig.alisa.GetComponent<AlisaAnimationEvents>();
            data.PlayerHealth = 80;
            events.Healed();
            Assert.Equal(100f, data.PlayerHealth);
            data.PlayerHealth = 10;
            events.Healed();
            Assert.Equal(60f, data.PlayerHealth);
            data.slot03Dress = 5;
            data.PlayerHealth = 10;
            events.Healed();
            Assert.Equal(85f, data.PlayerHealth);
        }
    }
}
