/*
 * Builds the player and UI object trees by hand: event system and music first, then the UI holder
 * and its children, then the player root with its model, interaction point, text manager,
 * movement, weapons and attributes. The optional beforeWake callback runs while the holder, the
 * root and QuickUI are still inactive. Any field or child a test adds there is therefore in place
 * before their scripts' Awake runs. Activation then goes holder, root, QuickUI, which fixes the
 * order in which those scripts wake. The public fields hand tests the pieces they drive and assert
 * on.
 */
using UnityEngine;

namespace Game.Tests
{
    /// The player's part of the common scene wiring, built inactive and woken at once so
    /// every Awake finds the others: AlisaController with Alisa, the RayCastPoint (Interaction) and
    /// TextManager (TextBoxManager); PlayerUIHolder/PlayerUI with the FadeEffect and Text; the
    /// MusicPlayer; an EventSystem, and a new one in each scene loaded. The player and UI holders
    /// are kept across loads by their own DontDestroy scripts. Scripts other jobs own (WeaponControl,
    /// StraightJacketWeapons, EquipmentMenu, EquipmentMenuButtons, QuickUIController, TipScreen,
    /// ToothwheelsQuickUI, AlisaAnimationEvents) are there for their fields but disabled.
    public class PlayerRig
    {
        public GameObject root, alisa, rayPoint, ui, fade, music;
        public Animator anim;
        public AlisaMovement movement;
        public AlisaAttributes attributes;
        public WeaponControl weapon;
        public Interaction interact;
        public FootSteps footsteps;
        public TextBoxManager textBox;
        public UnityEngine.UI.Text text;
        public AudioSource audio;
        public Rigidbody body;

        static GameObject Go(string name, string tag = null, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            // The parent is set with worldPositionStays false, so each child starts at its
            // parent's origin.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        public PlayerRig(System.Action<PlayerRig> beforeWake = null)
        {
            Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            // Every later scene load gets its own EventSystem through this handler on the static
            // sceneLoaded event.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            music = Go("MusicPlayer", "MusicPlayer");
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlayer>();

            var holder = Go("PlayerUIHolder", "PlayerUIHolder");
            // The holder is deactivated before any component is added, so neither
            // DontDestroyUIHolder nor its children's scripts wake until the end of the
            // constructor.
            holder.SetActive(false);
            holder.AddComponent<DontDestroyUIHolder>();
            fade = Go("FadeEffect", "FadeEffect", holder);
            fade.AddComponent<Animator>();
            ui = Go("PlayerUI", "PlayerUI", holder);
            ui.AddComponent<AudioSource>();
            ui.AddComponent<EquipmentMenu>().enabled = false;
            ui.AddComponent<EquipmentMenuButtons>().enabled = false;
            Go("TipScreen", null, ui).AddComponent<TipScreen>().enabled = false;
            Go("ToothwheelsQuickUI", null, ui).AddComponent<ToothwheelsQuickUI>().enabled = false;
            Go("EquipmentScreen", null, ui);
            Go("EquipmentIconHolder", null, ui);
            Go("WeaponClosetScreen", null, ui);
            var quickUI = Go("QuickUI", null, ui);
            // QuickUI stays inactive on its own and is activated last, so its controller's Awake
            // runs after the holder's and the root's scripts.
            quickUI.SetActive(false);
            var quick = Go("UI_Base", null, quickUI).AddComponent<QuickUIController>();
            quick.enabled = false;
            // All three ray origins point at the QuickUI transform so that none of them is left
            // unset.
            quick.rayOrigin = quick.rayOriginMelee = quick.rayOriginFireBall = quickUI.transform;
            Go("TextHolder", null, ui).AddComponent<UnityEngine.UI.Text>();
            text = Go("Text", "Text", ui).AddComponent<UnityEngine.UI.Text>();

            root = Go("AlisaController", "Player");
            // The root is deactivated before its scripts are added, for the same reason as the
            // holder.
            root.SetActive(false);
            root.AddComponent<DontDestroy>();
            body = root.AddComponent<Rigidbody>();
            // Gravity is off so the body does not fall between frames. Tests move it only by input
            // or by setting its position.
            body.useGravity = false;
            var capsule = root.AddComponent<CapsuleCollider>();
            capsule.radius = 0.2f;
            capsule.height = 1.1f;
            audio = root.AddComponent<AudioSource>();

            alisa = Go("Alisa", null, root);
            anim = alisa.AddComponent<Animator>();
            alisa.AddComponent<AudioSource>();
            footsteps = alisa.AddComponent<FootSteps>();
            footsteps.waterParticles = Go("WaterParticles", null, alisa).AddComponent<ParticleSystem>();
            footsteps.waterParticles2 = Go("WaterParticles2", null, alisa).AddComponent<ParticleSystem>();
            var splashes = Go("WaterSplashes", null, alisa);
            footsteps.waterSplashes = splashes.AddComponent<ParticleSystem>();
            splashes.AddComponent<ParticleSystemRenderer>();
            var events = alisa.AddComponent<AlisaAnimationEvents>();
            events.enabled = false;

            rayPoint = Go("RayCastPoint", "RayCastPoint", root);
            var point = rayPoint.AddComponent<SphereCollider>();
            point.isTrigger = true;
            point.radius = 0.1f;
            interact = rayPoint.AddComponent<Interaction>();
            interact.mapScreen = Go("MapScreen", null, ui);
            foreach (var clip in new[] { "openSimpleDoorSound", "closeSimpleDoorSound", "lockedSimpleDoorSound", "fenceGateLocked" })
                typeof(Interaction).GetField(clip).SetValue(interact, new AudioClip(clip.Replace("DoorSound", ""), 1f));
            rayPoint.AddComponent<ActivateTextAtLine>().enabled = false;
            textBox = Go("TextManager", null, root).AddComponent<TextBoxManager>();
            // The text manager gets an empty array rather than null, so it starts with no lines.
            textBox.textLines = new string[0];

            movement = root.AddComponent<AlisaMovement>();
            movement.model = alisa.transform;
            movement.animEvents = events;
            movement.rotPoint = Go("RotPoint", null, root).transform;
            movement.lookPoint = Go("LookPoint", null, movement.rotPoint.gameObject).transform;

            weapon = root.AddComponent<WeaponControl>();
            weapon.enabled = false;
            weapon.holsteredJavelin = Go("HolsteredJavelin", null, root);
            weapon.holsteredJavelin.AddComponent<MeshRenderer>();
            weapon.weaponSlot1 = Go("WeaponSlot1", "WeaponSlot1", root);
            weapon.weaponSlot2 = Go("WeaponSlot2", "WeaponSlot2", root);
            // Slot 2 starts inactive while slot 1 stays active.
            weapon.weaponSlot2.SetActive(false);
            var whips = Go("Whips", null, root);
            weapon.whipsScript = whips.AddComponent<StraightJacketWeapons>();
            weapon.whipsScript.enabled = false;
            weapon.whipsScript.whipsObj = Go("WhipsObj", null, whips);

            attributes = root.AddComponent<AlisaAttributes>();
            attributes.lifeBar = new GameObject("LifeBar", typeof(RectTransform));
            attributes.lifeBar.transform.SetParent(ui.transform, false);
            foreach (var name in new[] { "tail", "wings", "ghostChain01", "ghostChain02", "bloodyMaryParticles01", "bloodyMaryParticles02", "glasses" })
                typeof(AlisaAttributes).GetField(name).SetValue(attributes, Go(name, null, root));
            attributes.handFire = Go("HandFire", null, root).AddComponent<ParticleSystem>();
            attributes.hitParticles = Go("HitParticles", null, root).AddComponent<ParticleSystem>();
            attributes.flashParticles = Go("FlashParticles", null, root).AddComponent<ParticleSystem>();
            attributes.wetEffect = Go("WetEffect", null, root).AddComponent<ParticleSystem>();
            attributes.whiteFlash = Go("WhiteFlash", null, root).AddComponent<Animator>();
            attributes.ropes = new LineRenderer[4];
            attributes.ropeEnds = new Transform[4];
            // Four ropes, each with its own material, and four rope ends are paired by index.
            for (int i = 0; i < 4; i++)
            {
                attributes.ropes[i] = Go("Rope" + i, null, root).AddComponent<LineRenderer>();
                attributes.ropes[i].sharedMaterial = new Material();
                attributes.ropeEnds[i] = Go("RopeEnd" + i, null, root).transform;
            }
            foreach (var clip in new[] { "impactBluntHit", "pain02", "pain03", "pain04", "heavyPain01", "heavyPain02", "heavyPain03", "die01", "dodgeSound", "resurectSound" })
                typeof(AlisaAttributes).GetField(clip).SetValue(attributes, new AudioClip(clip, 1f));

            // This is the one point where a test can add fields and children that the scripts will
            // find when they wake. PlayerPickupMoreTests uses it for holsters and key entries.
            beforeWake?.Invoke(this);
            // Activation order sets the Awake order: the UI holder's scripts first, then the
            // player's, then QuickUI's.
            holder.SetActive(true);
            root.SetActive(true);
            quickUI.SetActive(true);
        }
    }
}
