/*
 * Builds the shared test world for the inventory tests: the persistence root, the player with its
 * model, text box, weapons and Interaction, the player UI with the equipment menu, and the render
 * texture set with 28 inventory slots. Tests call BuildScene first and then use the optional
 * builders for tabs, equipment buttons, the make-up menu and the key item menu. Each builder wires
 * its component against the props object. Objects are created inactive where possible and switched
 * on once their references are set. NoExceptions turns any logged script exception into a failure.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// The player, its UI and the persistent root that the in-game menus find.
    public abstract class InventoryScene : EngineTest
    {
        /// <summary>
        /// Handles filled by BuildScene and read by the test classes afterwards; they stay unset
        /// until BuildScene runs.
        /// </summary>
        protected GameObject props, player, alisa, playerUI, equipmentScreen, iconHolder, closetScreen, mapScreen, renderSet;
        protected Animator anim, fade;
        protected Interaction interaction;
        protected EquipmentMenu equipmentMenu;
        protected QuickUIController quickUI;
        protected Settings settings;
        /// <summary>
        /// Read through the singleton on every access, so it always reflects the data the root
        /// currently holds.
        /// </summary>
        protected ProgressData data => ProgressManager.instance.data;

        /// Builds the scene wiring; the player and the UI wake together once everything is in place.
        protected void BuildScene()
        {
            // The persistence root supplies Settings; the camera, fade, music and text objects
            // follow.
            var root = PersistenceRoot();
            settings = root.GetComponent<Settings>();
            props = Make("Props");
            Make("EventSystem").AddComponent<EventSystem>();
            Make("Main Camera", "MainCamera").AddComponent<Camera>();
            fade = Make("FadeEffect", "FadeEffect").AddComponent<Animator>();
            Make("MusicPlayer", "MusicPlayer").AddComponent<AudioSource>();
            Make("TextObject", "Text").AddComponent<Text>();

            // The player, the UI holder and the render set are made inactive, so their components
            // do not wake until every reference below has been assigned.
            player = Make("AlisaController", "Player", active: false);
            alisa = Make("Alisa", parent: player);
            anim = alisa.AddComponent<Animator>();
            var textManager = Make("TextManager", parent: player).AddComponent<TextBoxManager>();
            textManager.textFile = new TextAsset("line");
            textManager.enabled = false;
            var ray = Make("RayCastPoint", "RayCastPoint", player);
            var weapons = player.AddComponent<WeaponControl>();
            weapons.holsteredJavelin = Make("HolsteredJavelin", parent: props);
            weapons.holsteredJavelin.AddComponent<MeshRenderer>();
            // Wire returns the component, so it is disabled in the same statement, after wiring.
            Inspector.Wire(weapons, props).enabled = false;
            player.AddComponent<AlisaMovement>().enabled = false;
            player.AddComponent<AlisaAttributes>().enabled = false;
            player.AddComponent<Rigidbody>().isKinematic = true;

            var holder = Make("PlayerUIHolder", active: false);
            // The holder is moved to x 100, away from the origin where the player and test doors
            // sit.
            holder.transform.position = new Vector3(100, 0, 0);
            playerUI = Make("PlayerUI", "PlayerUI", holder);
            playerUI.AddComponent<AudioSource>();
            Make("TextHolder", parent: playerUI).AddComponent<Text>();
            var quick = Make("QuickUI", parent: playerUI);
            var quickBase = Make("UI_Base", parent: quick, active: false);
            quickBase.AddComponent<RectTransform>();
            quickUI = quickBase.AddComponent<QuickUIController>();
            quickUI.rayOrigin = quickUI.rayOriginMelee = quickUI.rayOriginFireBall = props.transform;
            quickUI.enabled = false;
            iconHolder = Make("EquipmentIconHolder", parent: playerUI);
            closetScreen = Make("WeaponClosetScreen", parent: playerUI);
            equipmentScreen = Make("EquipmentScreen", parent: playerUI);
            mapScreen = Make("MapScreen", parent: playerUI, active: false);
            equipmentMenu = playerUI.AddComponent<EquipmentMenu>();
            equipmentMenu.playerUI = playerUI.AddComponent<Canvas>();
            Inspector.Wire(equipmentMenu, props);

            renderSet = Make("RenderTextureSet", "RenderTextureSet", active: false);
            Inspector.Wire(renderSet.AddComponent<GuiObjects>(), props);
            var inventory = renderSet.AddComponent<InventoryItems>();
            // 28 slots; the summoning test checks slots 25 and 26.
            inventory.itemList = new GameObject[28];
            for (int i = 0; i < 28; i++) inventory.itemList[i] = Make("InventoryItem" + i, parent: props);

            // The ray point gets its ActivateTextAtLine before Interaction is added and wired.
            ray.AddComponent<ActivateTextAtLine>().theText = new TextAsset("line");
            interaction = ray.AddComponent<Interaction>();
            interaction.mapScreen = mapScreen;
            Inspector.Wire(interaction, props);
            // Activation order: holder, render set, player, then the quick UI base. The closet
            // screen is switched off last, after the rest have woken with it active.
            holder.SetActive(true);
            renderSet.SetActive(true);
            player.SetActive(true);
            quickUI.gameObject.SetActive(true);
            closetScreen.SetActive(false);
        }

        /// The equipment buttons on the player UI, with the player's model they dress.
        protected EquipmentMenuButtons AddEquipmentButtons()
        {
            // A Graphics object with a skinned mesh under the model serves as the player graphics
            // that the buttons dress.
            var graphics = Make("Graphics", parent: alisa);
            graphics.AddComponent<SkinnedMeshRenderer>();
            var buttons = playerUI.AddComponent<EquipmentMenuButtons>();
            buttons.playerGraphics = graphics;
            buttons.renderTextureSet = renderSet;
            Inspector.Wire(buttons, props);
            // Every public field whose name contains AtSlot0 or starts with straightJacketSlot0
            // and holds a GameObject is switched off, so those indicators start hidden.
            foreach (var f in typeof(EquipmentMenuButtons).GetFields())
                if ((f.Name.Contains("AtSlot0") || f.Name.StartsWith("straightJacketSlot0")) && f.GetValue(buttons) is GameObject indicator) indicator.SetActive(false);
            return buttons;
        }

        /// The make-up menu (its own canvas and camera under a persistent parent) with `count` costumes.
        protected MakeUpMenu AddMakeUpMenu(int count, GameObject statsScreen)
        {
            // The parent stays inactive until the menu is wired, so the menu wakes with all of its
            // arrays filled.
            var parent = Make("MakeUpHolder", active: false);
            var menu = Make("MakeUpMenu", parent: parent).AddComponent<MakeUpMenu>();
            menu.gameObject.AddComponent<AudioSource>();
            var canvas = menu.gameObject.AddComponent<Canvas>();
            canvas.worldCamera = Make("MakeUpCamera", parent: parent, active: false).AddComponent<Camera>();
            menu.gameObject.AddComponent<ActivateTextAtLine>().theText = new TextAsset("line");
            menu.character = Make("Preview", parent: parent).transform;
            Make("PreviewModel", parent: menu.character.gameObject).AddComponent<SkinnedMeshRenderer>();
            menu.costumeMeshes = new Mesh[count];
            menu.costumeMats = new Material[count];
            menu.iconHolders = new Transform[count];
            menu.slotPositions = new Vector3[count];
            menu.makeUpNames = new string[count];
            // Slot i gets mesh MakeUp i, material MakeUpMat i, an icon, position (i, 0, 0) and
            // title Look i; for example, slot 4 is titled Look 4.
            for (int i = 0; i < count; i++)
            {
                menu.costumeMeshes[i] = new Mesh { name = "MakeUp" + i };
                menu.costumeMats[i] = new Material { name = "MakeUpMat" + i };
                menu.iconHolders[i] = Make("Icon" + i, parent: parent).transform;
                menu.slotPositions[i] = new Vector3(i, 0, 0);
                menu.makeUpNames[i] = "Look " + i;
            }
            menu.statsScreen = statsScreen;
            menu.fadeEffect = fade;
            Inspector.Wire(menu, props);
            parent.SetActive(true);
            return menu;
        }

        /// The key item menu: a row of 24 items (index 0 the key ring), those in `held` active, and a
        /// ray point behind them; the keys tab opens it.
        protected KeysMenuV2 AddKeysMenu(params int[] held)
        {
            var menuObject = Make("KeysMenu", parent: playerUI, active: false);
            var menu = menuObject.AddComponent<KeysMenuV2>();
            menu.itemList = Make("KeyItemList", parent: props, active: false).AddComponent<KeyItemList>();
            var row = Make("Items", parent: menuObject);
            // The item row sits 0.8 along z under the menu object.
            row.transform.localPosition = new Vector3(0, 0, 0.8f);
            menu.itemList.itemsTotal = new GameObject[24];
            for (int i = 0; i < 24; i++)
            {
                // A slot is active only if its index appears in held; for example, AddKeysMenu(0,
                // 1) leaves KeyRing and Item1 active and Item2 to Item23 inactive.
                var item = Make(i == 0 ? "KeyRing" : "Item" + i, parent: row, active: System.Array.IndexOf(held, i) >= 0);
                item.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
                menu.itemList.itemsTotal[i] = item;
            }
            menu.keyRing_Obj = menu.itemList.itemsTotal[0];
            // The ring's animator is the keyAnim that the key ring test sets state on.
            menu.keyAnim = menu.keyRing_Obj.AddComponent<Animator>();
            menu.rayPoint = Make("RayPoint", parent: menuObject).transform;
            menu.equipmentScreen = equipmentScreen;
            menu.itemsCurrent = new System.Collections.Generic.List<GameObject>();
            Inspector.Wire(menu, props);
            // Cleared after wiring, so the menu starts with no selection.
            menu.previousItem = menu.currentSelectedItem = null;
            // Keys 2 to 8 start hidden.
            foreach (var key in new[] { menu.key02, menu.key03, menu.key04, menu.key05, menu.key06, menu.key07, menu.key08 }) key.SetActive(false);
            // The item list object is activated last, after the menu holds it.
            menu.itemList.gameObject.SetActive(true);
            return menu;
        }

        /// Fails with the first logged script exception, if any.
        protected static void NoExceptions()
        {
            // The failure message is the first exception's text when any were logged, and empty
            // otherwise.
            Assert.True(Debug.exceptions.Count == 0, Debug.exceptions.Count == 0 ? "" : Debug.exceptions[0].ToString());
        }

        /// The inventory tab bar on the equipment screen, awake once the screen first opens.
        protected InventoryTabButtons AddTabs()
        {
            var tabs = equipmentScreen.AddComponent<InventoryTabButtons>();
            tabs.renderTextureSet = renderSet;
            tabs.equipmentIconHolder = iconHolder;
            tabs.mapScreen = mapScreen;
            return Inspector.Wire(tabs, props);
        }
    }
}
