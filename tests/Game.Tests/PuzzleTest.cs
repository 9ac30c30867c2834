using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// The scene wiring the puzzles find: the persistent root, the player with its text box and
    /// (idle) interaction ray, the player UI, a main camera and an event system.
    public abstract class PuzzleTest : EngineTest
    {
        protected GameObject root, player, playerUI;
        protected Settings settings;
        protected PauzeGame pauze;
        protected TextBoxManager textBox;
        protected Text shownText;
        protected GameObject mainCamera;

        /// Lines "L0".."L699" as a dialogue file.
        protected static TextAsset Dialogue() => new TextAsset(string.Join("\n", Enumerable.Range(0, 700).Select(i => "L" + i)));

        protected void Scene()
        {
            root = PersistenceRoot();
            settings = root.GetComponent<Settings>();
            pauze = root.GetComponent<PauzeGame>();
            pauze.quickUi = Make("UI_Base", active: false).AddComponent<QuickUIController>();
            Make("EventSystem").AddComponent<EventSystem>();
            // Each scene brings its own event system.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Make("EventSystem").AddComponent<EventSystem>();
            mainCamera = Make("Main Camera", "MainCamera");
            mainCamera.AddComponent<Camera>();
            shownText = Make("TextLine", "Text").AddComponent<Text>();
            Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
            var music = Make("MusicPlayer", "MusicPlayer");
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlayer>();

            var holder = Make("PlayerUIHolder");
            playerUI = Make("PlayerUI", "PlayerUI", holder);
            playerUI.AddComponent<AudioSource>();
            playerUI.AddComponent<EquipmentMenu>().enabled = false;
            Make("EquipmentScreen", parent: playerUI);

            player = Make("AlisaController", "Player", active: false);
            player.AddComponent<AlisaMovement>().enabled = false;
            var weapons = player.AddComponent<WeaponControl>();
            weapons.enabled = false;
            weapons.holsteredJavelin = Make("Javelin", parent: player);
            Make("Alisa", parent: player).AddComponent<Animator>();
            textBox = Make("TextManager", parent: player).AddComponent<TextBoxManager>();
            textBox.textFile = Dialogue();
            textBox.textHolder = shownText;
            var interaction = Make("RayCastPoint", "RayCastPoint", player).AddComponent<Interaction>();
            interaction.enabled = false;
            interaction.mapScreen = Make("Map", active: false);
            player.SetActive(true);
            Frames(1);
        }

        /// The inventory list the item scripts find, and UseKeys on the player (items used from the menu).
        protected GameObject[] Inventory()
        {
            var items = Make("RenderTextureSet", "RenderTextureSet");
            var list = new GameObject[28];
            for (int i = 0; i < list.Length; i++) list[i] = Make("Item" + i, parent: items);
            items.AddComponent<InventoryItems>().itemList = list;
            player.AddComponent<UseKeys>();
            return list;
        }

        /// Stands the player in front of an object (the use and interaction rays reach 0.6 ahead).
        protected void Face(GameObject target)
        {
            player.transform.position = target.transform.position - new Vector3(0, 0, 0.9f);
        }

        /// A dialogue trigger as scenes set it: the shared dialogue file, scrolling text.
        protected static ActivateTextAtLine Talk(GameObject go, int start, int end)
        {
            var t = go.AddComponent<ActivateTextAtLine>();
            t.theText = Dialogue();
            t.startLine = start;
            t.endLine = end;
            t.scrollingText = true;
            return t;
        }

        /// Holds a key for one frame, then lets time run.
        protected static void Tap(KeyCode key, float after = 0.4f)
        {
            Input.SetKey(key, true);
            Frames(1);
            Input.SetKey(key, false);
            Engine.Run(after);
        }

        /// Holds a key for a number of frames.
        protected static void Hold(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            Frames(frames);
            Input.SetKey(key, false);
            Frames(1);
        }

        protected static void Choose(GameObject button)
        {
            EventSystem.current.SetSelectedGameObject(button);
            Tap(KeyCode.Return, 0.1f);
        }

        protected static GameObject ButtonFor(string name, GameObject parent, UnityEngine.Events.UnityAction click, bool active = true)
        {
            var go = Make(name, parent: parent, active: active);
            go.AddComponent<Button>().onClick.AddListener(click);
            return go;
        }

        protected void Action(float after = 0.4f) => Tap(settings.keys["Action"], after);
        protected void Cancel(float after = 0.4f) => Tap(settings.keys["Cancel"], after);
    }
}
