/*
 * Builds, in plain code, the scene objects a cutscene script looks up by name, tag or component,
 * so that a test can run one without loading a level. The constructor creates the persistent
 * managers, the music, camera, UI and player hierarchies, and the scene content and cutscene
 * canvas, in that order. It keeps each root inactive while components are added, so that component
 * start-up runs only once the root is complete. TextBox and Cameras add optional pieces on top of
 * a rig that has already been built. ExceptionsOutside filters the exceptions logged during a test
 * by the script that threw them.
 */
using System.Reflection;
using UnityEngine;

namespace Game.Tests
{
    /// The common scene wiring a cutscene finds: the persistent root, FadeEffect, the
    /// MusicPlayer with a named clip in every song slot, the main camera, the player with Alisa's
    /// animator, the RayCastPoint, PlayerUI with its QuickUI, SceneContent and a "Cutscene" canvas with
    /// its black bars. Scripts other jobs own are there for their fields but disabled.
    public class StoryRig
    {
        /// <summary>
        /// weaponSlot holds the same object as weapon.weaponSlot1, so a test can reach it directly.
        /// </summary>
        public GameObject persistence, player, alisa, rayPoint, ui, fade, mainCam, canvas, weaponSlot;
        public ProgressManager progress;
        public PauzeGame pauze;
        public Settings settings;
        public Animator anim, fadeAnim, blackBars;
        public MusicPlayer music;
        public AudioSource musicAudio, playerAudio;
        public AlisaAnimationEvents events;
        public Interaction interact;
        public WeaponControl weapon;
        public AlisaMovement movement;

        /// <summary>
        /// Reads through the static ProgressManager.instance rather than the progress field.
        /// </summary>
        public ProgressData data => ProgressManager.instance.data;

        /// <summary>
        /// Parenting uses worldPositionStays false, so a child keeps its default local position,
        /// rotation and scale under its parent.
        /// </summary>
        public static GameObject Go(string name, string tag = null, GameObject parent = null)
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// Every public AudioClip field of a script gets a clip named after the field.
        public static void Clips(object script, float length = 60f)
        {
            // Only public instance fields of exactly type AudioClip are filled, so clip arrays and
            // private clips stay untouched, and each existing value is overwritten.
            foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name, length));
        }

        public StoryRig()
        {
            // The root is switched off before its managers are added and on again afterwards, so
            // none of them starts up until all four are present.
            persistence = Go("ScenePersistenceManager", "PersistenceManager");
            persistence.SetActive(false);
            progress = persistence.AddComponent<ProgressManager>();
            settings = persistence.AddComponent<Settings>();
            pauze = persistence.AddComponent<PauzeGame>();
            persistence.AddComponent<KillCounter>();
            persistence.SetActive(true);

            Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            // The handler is never removed, so every scene loaded after this rig is built gets a
            // fresh EventSystem object.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Go("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            fade = Go("FadeEffect", "FadeEffect");
            fadeAnim = fade.AddComponent<Animator>();
            var musicGo = Go("MusicPlayer", "MusicPlayer");
            musicAudio = musicGo.AddComponent<AudioSource>();
            music = musicGo.AddComponent<MusicPlayer>();
            Clips(music);
            mainCam = Go("Main Camera", "MainCamera");
            mainCam.AddComponent<Camera>();
            Go("AimTargeter", "AimTargeter");

            var holder = Go("PlayerUIHolder");
            // The holder stays inactive until after the player is built, so the PlayerUI scripts
            // start up alongside the player rather than before it.
            holder.SetActive(false);
            ui = Go("PlayerUI", "PlayerUI", holder);
            ui.AddComponent<AudioSource>();
            ui.AddComponent<EquipmentMenu>().enabled = false;
            ui.AddComponent<EquipmentMenuButtons>().enabled = false;
            Go("EquipmentScreen", null, ui);
            Go("EquipmentIconHolder", null, ui);
            Go("WeaponClosetScreen", null, ui);
            var quick = Go("QuickUI", null, ui);

            player = Go("AlisaController", "Player");
            player.SetActive(false);
            player.AddComponent<Rigidbody>().useGravity = false;
            player.AddComponent<CapsuleCollider>();
            playerAudio = player.AddComponent<AudioSource>();
            alisa = Go("Alisa", null, player);
            anim = alisa.AddComponent<Animator>();
            alisa.AddComponent<AudioSource>();
            events = alisa.AddComponent<AlisaAnimationEvents>();
            events.enabled = false;
            var bone = alisa;
            // Each name is parented under the one before it, which gives the single chain
            // Alisa/Armature/Spine02_Bone/Spine01_Bone/Neck_Bone/Head_Bone.
            foreach (var name in new[] { "Armature", "Spine02_Bone", "Spine01_Bone", "Neck_Bone", "Head_Bone" }) bone = Go(name, null, bone);
            Go("FireBallRotPoint", null, player);
            rayPoint = Go("RayCastPoint", "RayCastPoint", player);
            interact = rayPoint.AddComponent<Interaction>();
            interact.enabled = false;
            interact.mapScreen = Go("MapScreen", null, ui);
            rayPoint.AddComponent<ActivateTextAtLine>().enabled = false;
            Go("TextManager", null, player);
            movement = player.AddComponent<AlisaMovement>();
            movement.enabled = false;
            movement.model = alisa.transform;
            movement.animEvents = events;
            movement.rotPoint = Go("RotPoint", null, player).transform;
            movement.lookPoint = Go("LookPoint", null, movement.rotPoint.gameObject).transform;
            weapon = player.AddComponent<WeaponControl>();
            weapon.enabled = false;
            weapon.holsteredJavelin = Go("HolsteredJavelin", null, player);
            weapon.holsteredJavelin.AddComponent<MeshRenderer>();
            weaponSlot = weapon.weaponSlot1 = Go("WeaponSlot1", "WeaponSlot1", player);
            weapon.weaponSlot2 = Go("WeaponSlot2", "WeaponSlot2", player);
            weapon.weaponSlot2.SetActive(false);
            weapon.holsteredCrossbow = Go("HolsteredCrossbow", null, player);
            weapon.boltHolstered = Go("BoltHolstered", null, player);
            // Any public GameObject field of WeaponControl that is still null and whose name
            // contains "holster" in any case gets an inactive child of the same name;
            // holsteredJavelin, holsteredCrossbow and boltHolstered were set above, so they are
            // skipped.
            foreach (var f in typeof(WeaponControl).GetFields())
                if (f.FieldType == typeof(GameObject) && f.GetValue(weapon) == null && f.Name.ToLower().Contains("holster"))
                {
                    var holstered = Go(f.Name, null, player);
                    holstered.SetActive(false);
                    f.SetValue(weapon, holstered);
                }
            player.AddComponent<AlisaAttributes>().enabled = false;

            // Both roots are switched on only after every player field is wired, so scripts that
            // start up then see the references assigned above.
            holder.SetActive(true);
            player.SetActive(true);
            // UI_Base is created with a RectTransform from the start, because it sits under the UI
            // hierarchy.
            var uiBase = new GameObject("UI_Base", typeof(RectTransform));
            uiBase.transform.SetParent(quick.transform, false);
            uiBase.AddComponent<QuickUIController>().enabled = false;

            var content = Go("SceneContent");
            content.SetActive(false);
            // The enemies and items arrays are set to empty before the object is activated, so
            // SceneContent starts up with empty arrays rather than null.
            var sc = content.AddComponent<SceneContent>();
            sc.enemies = new EnemyController[0];
            sc.items = new GameObject[0];
            content.SetActive(true);
            canvas = Go("Cutscene");
            canvas.AddComponent<Canvas>();
            blackBars = Go("BlackBars", null, canvas).AddComponent<Animator>();
        }

        /// The dialogue box on "AlisaController/TextManager", with the texts it finds.
        public TextBoxManager TextBox()
        {
            // The text objects must exist before the manager is switched on, so that it can find
            // them when it starts up.
            Go("TextHolder", null, ui).AddComponent<UnityEngine.UI.Text>();
            Go("Text", "Text", ui).AddComponent<UnityEngine.UI.Text>();
            Go("Subtitles", "Subtitles", ui).AddComponent<UnityEngine.UI.Text>();
            // Finds the TextManager child the constructor placed under the player.
            var manager = player.transform.Find("TextManager").gameObject;
            manager.SetActive(false);
            var box = manager.AddComponent<TextBoxManager>();
            // endAtLine is set while the manager is inactive, so the value is in place before
            // TextBoxManager starts up.
            box.endAtLine = 1;
            manager.SetActive(true);
            return box;
        }

        /// Exceptions logged by scripts other than the given ones: a cutscene that hands control back
        /// switches on the player's WeaponControl, whose own wiring (weapon models) is another job's.
        public static System.Collections.Generic.List<System.Exception> ExceptionsOutside(params string[] scripts)
        {
            // With no arguments, only exceptions thrown from WeaponControl are excluded.
            if (scripts.Length == 0) scripts = new[] { "WeaponControl." };
            // The leading space anchors the match to the start of a name in a stack frame: "at
            // WeaponControl.Update" contains " WeaponControl.", but a frame in a class named
            // FooWeaponControl does not.
            return Debug.exceptions.FindAll(e => !System.Array.Exists(scripts, s => e.StackTrace.Contains(" " + s)));
        }

        public GameObject[] Cameras(int count)
        {
            var cams = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                // Each camera carries the MainCamera tag but is left inactive, so it neither
                // renders nor competes with the rig's main camera until a cutscene switches it on.
                cams[i] = Go("CutsceneCam" + i, "MainCamera");
                cams[i].AddComponent<Camera>();
                cams[i].SetActive(false);
            }
            return cams;
        }
    }
}
