using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    /// The scene wiring the shop and mini-game scripts find: the persistent root, the player, its UI,
    /// the fade, the camera, the music player and an event system. Inspector fields are filled by
    /// Inspector.Wire.
    public abstract class ShopRig : EngineTest
    {
        protected GameObject player, alisa, rayPoint, playerUI;
        protected Interaction interaction;
        protected TextBoxManager textBox;
        protected EquipmentMenu equipmentMenu;
        protected KeyItemList itemList;
        protected InventoryItems inventory;
        protected UseKeys useKeys;
        protected AudioSource uiAudio;
        protected Animator fade, alisaAnim;
        protected Settings settings;
        protected PauzeGame pauze;

        /// Builds the common scene wiring. The player's own controllers (attributes, weapon, movement,
        /// menus) are present for the scripts to find but switched off: their jobs are not these.
        /// handInteraction sets Interaction's inspector fields before it wakes; a scene name loads
        /// that scene first.
        protected void BuildPlayer(Action<Interaction> handInteraction = null, string scene = null)
        {
            if (scene != null) { UnityEngine.SceneManagement.SceneManager.LoadScene(scene); Frames(1); }
            var root = PersistenceRoot();
            settings = root.GetComponent<Settings>();
            pauze = root.GetComponent<PauzeGame>();
            fade = Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
            Make("Main Camera", "MainCamera").AddComponent<Camera>();
            var music = Make("MusicPlayer", "MusicPlayer", active: false);
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlayer>();
            music.SetActive(true);
            Make("EventSystem").AddComponent<EventSystem>();
            Make("TextObject", "Text").AddComponent<Text>();
            inventory = Make("RenderTextureSet", "RenderTextureSet").AddComponent<InventoryItems>();
            inventory.itemList = new GameObject[30];
            for (int i = 0; i < 30; i++) inventory.itemList[i] = Make("InventoryItem" + i, active: i == 29);

            var holder = Make("PlayerUIHolder", active: false);
            playerUI = Make("PlayerUI", "PlayerUI", holder);
            uiAudio = playerUI.AddComponent<AudioSource>();
            equipmentMenu = playerUI.AddComponent<EquipmentMenu>();
            equipmentMenu.enabled = false;
            playerUI.AddComponent<ClosetManager>().enabled = false;
            itemList = playerUI.AddComponent<KeyItemList>();
            itemList.itemsTotal = new GameObject[30];
            for (int i = 0; i < 30; i++) itemList.itemsTotal[i] = Make("Item" + i, active: false);
            Make("EquipmentScreen", parent: playerUI);
            Make("EquipmentIconHolder", parent: playerUI);
            Make("WeaponClosetScreen", parent: playerUI);
            Make("TextHolder", parent: playerUI).AddComponent<Text>();
            var quickUi = Make("UI_Base", parent: Make("QuickUI", parent: playerUI), active: false);
            var quick = quickUi.AddComponent<QuickUIController>();
            quick.rayOrigin = quick.rayOriginMelee = quick.rayOriginFireBall = quickUi.transform;
            quick.enabled = false;
            holder.SetActive(true);

            player = Make("AlisaController", "Player", active: false);
            player.AddComponent<Rigidbody>().isKinematic = true; // standing; the rig has no floor
            player.AddComponent<AudioSource>();
            player.AddComponent<AlisaAttributes>().enabled = false;
            var weapon = player.AddComponent<WeaponControl>();
            weapon.holsteredJavelin = Make("HolsteredJavelin", parent: player);
            weapon.enabled = false;
            player.AddComponent<AlisaMovement>().enabled = false;
            useKeys = player.AddComponent<UseKeys>();
            alisa = Make("Alisa", parent: player);
            alisaAnim = alisa.AddComponent<Animator>();
            rayPoint = Make("RayCastPoint", "RayCastPoint", player);
            var lines = new TextAsset(string.Join("\n", Enumerable.Range(0, 1000).Select(i => "Line " + i)));
            rayPoint.AddComponent<ActivateTextAtLine>().theText = lines;
            interaction = rayPoint.AddComponent<Interaction>();
            interaction.mapScreen = Make("MapScreen", active: false);
            textBox = Make("TextManager", parent: player).AddComponent<TextBoxManager>();
            textBox.textFile = lines;
            handInteraction?.Invoke(interaction);
            player.SetActive(true);
            quickUi.SetActive(true);
            Engine.Run(0.3f); // the text box's start-up release of interaction runs out
        }

        /// Makes the objects along a "/"-separated path under a parent; returns the last.
        protected static GameObject MakePath(GameObject parent, string path)
        {
            foreach (var part in path.Split('/'))
                parent = parent.transform.Find(part)?.gameObject ?? Make(part, parent: parent);
            return parent;
        }
    }
}
