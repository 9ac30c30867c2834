/*
 * Builds a wardrobe scene on top of InventoryScene and drives it end to end. Pressing LeftControl
 * at the doors opens the closet, and turning a page rebuilds the visible button lists and their
 * navigation links. The first Backspace returns to the slot button, and the second closes the
 * closet and lifts the pause. ClosetButton and Backgrounds create the inactive buttons and
 * backgrounds that ClosetButtonsSorting's fields hold. The test fills those fields before
 * Inspector.Wire runs on the sorting component, and turns on only the first button of each slot
 * before the doors are activated.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InventoryWardrobeTests : InventoryScene
    {
        /// <summary>
        /// Creates an inactive closet button carrying Button, UIButton and ButtonSelected under
        /// props. renderTextureSet is assigned before Inspector.Wire runs on the ButtonSelected.
        /// </summary>
        ButtonSelected ClosetButton(string name, bool active = false)
        {
            var button = Make(name, parent: props, active: false);
            button.AddComponent<Button>();
            button.AddComponent<UIButton>();
            var selected = button.AddComponent<ButtonSelected>();
            selected.renderTextureSet = renderSet;
            Inspector.Wire(selected, props);
            return selected;
        }

        /// <summary>
        /// Six inactive backgrounds named name0 to name5, one array per closet slot.
        /// </summary>
        static GameObject[] Backgrounds(string name)
        {
            var list = new GameObject[6];
            for (int i = 0; i < 6; i++) list[i] = Make(name + i, active: false);
            return list;
        }

        [Fact]
        public void CharlottesDoorsOpenTheWardrobeWhosePagesAndPreviewsFollowTheSelectionAndCancelClosesIt()
        {
            BuildScene();
            var buttons = AddEquipmentButtons();
            var sorting = playerUI.AddComponent<ClosetButtonsSorting>();
            // Nine pages under closetScreen. The paging assertions below expect Slot01Weapon7 to
            // be moved under page 1.
            sorting.pages = new GameObject[9];
            for (int i = 0; i < 9; i++) sorting.pages[i] = Make("Page" + i, parent: closetScreen);
            sorting.slot01Backgrounds = Backgrounds("Slot01Background");
            sorting.slot02Backgrounds = Backgrounds("Slot02Background");
            sorting.slot03Backgrounds = Backgrounds("Slot03Background");
            var slotButtonObject = Make("Slot01Button", parent: props, active: false);
            // Slots 1 and 2 get 14 weapon buttons each. In slot 1 only index 1 is flagged as the
            // blunderbuss button, and every slot-1 button points back at the one shared
            // Slot01Button object.
            sorting.buttonsSlot01 = new GameObject[14];
            sorting.buttonsSlot02 = new GameObject[14];
            for (int i = 0; i < 14; i++)
            {
                var first = ClosetButton("Slot01Weapon" + i);
                first.itemButtonSlot01 = true;
                first.blunderbussButton = i == 1;
                first.slot_Button01 = slotButtonObject;
                sorting.buttonsSlot01[i] = first.gameObject;
                sorting.buttonsSlot02[i] = ClosetButton("Slot02Weapon" + i).gameObject;
            }
            sorting.buttonsSlot03 = new GameObject[12];
            for (int i = 0; i < 12; i++) sorting.buttonsSlot03[i] = ClosetButton("Dress" + i).gameObject;
            // By reflection, every public field whose name starts with buttonNextPage or
            // buttonPreviousPage gets its own closet button, named after the field.
            foreach (var f in typeof(ClosetButtonsSorting).GetFields())
                if (f.Name.StartsWith("buttonNextPage") || f.Name.StartsWith("buttonPreviousPage")) f.SetValue(sorting, ClosetButton(f.Name).gameObject);
            Inspector.Wire(sorting, props);
            // The shared slot button is built only after the sorting component is wired. It is
            // flagged as slot 1's button after its own wiring, then handed to the equipment
            // buttons as slot01Button.
            slotButtonObject.AddComponent<Button>();
            slotButtonObject.AddComponent<UIButton>();
            var slotButton = slotButtonObject.AddComponent<ButtonSelected>();
            slotButton.renderTextureSet = renderSet;
            Inspector.Wire(slotButton, props);
            slotButton.slotButton01 = true;
            buttons.slot01Button = slotButton.gameObject;
            // The doors stay inactive until every button, cutscene flag and data flag below is in
            // place.
            var doors = Make("CharlotteDoors", "Charlotte", active: false);
            doors.transform.position = new Vector3(0, 0, 0.3f);
            doors.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 0.1f);
            var doorAnim = doors.AddComponent<Animator>();
            doors.AddComponent<AudioSource>();
            var sounds = doors.AddComponent<CharlotteSounds>();
            Inspector.Wire(sounds, props);
            // A disabled Cutscene03_2 with cutsceneActive set. The assertions later expect opening
            // the doors to clear that flag.
            var cutscene = Make("Cutscene03_2Manager").AddComponent<Cutscene03_2>();
            cutscene.enabled = false;
            cutscene.cutsceneActive = true;
            // Only the first button of each slot starts active.
            foreach (var b in sorting.buttonsSlot01) b.SetActive(b.name == "Slot01Weapon0");
            foreach (var b in sorting.buttonsSlot02) b.SetActive(b.name == "Slot02Weapon0");
            foreach (var b in sorting.buttonsSlot03) b.SetActive(b.name == "Dress0");
            slotButton.gameObject.SetActive(true);
            doors.SetActive(true);
            // Marks every weapon as sold or found and the cutscene as seen before the scene runs
            // its first frames.
            data.blunderbussSold = data.saberSold = data.m1Sold = data.revolverSold = data.shotgunSold = data.crossbowFound = data.rifleSold = true;
            data.cutscene03_2 = true;
            Frames(3);

            // LeftControl at the doors opens them. 1.6 s covers the opening before the closet,
            // menu flags, selection and slot-1 preview are checked.
            Input.PressKey(KeyCode.LeftControl);
            Engine.Run(1.6f);
            Assert.True(doorAnim.GetBool("CharlotteIsOpen"));
            Assert.True(closetScreen.activeSelf);
            Assert.True(equipmentMenu.charlotteIsActive);
            Assert.False(equipmentMenu.buttonLock);
            Assert.False(cutscene.cutsceneActive);
            Assert.Equal(slotButton.gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.True(slotButton.buttonSet01.activeSelf);
            Assert.True(renderSet.GetComponent<GuiObjects>().slot01Rotate);
            sounds.OpenCharlotte();
            Assert.Equal(sounds.openCharlotte, doors.GetComponent<AudioSource>().lastOneShot);

            // Paging: the current slot-1 list holds six entries with the next-page button last.
            // Page 2's list is the previous-page button followed by weapons 5, 6 and 7, and weapon
            // 7 is reparented under page 1. Entry 1 links up to weapon 0, and entry 4 links down
            // to the next-page button.
            Assert.Equal(6, sorting.buttonsCurrentSlot01.Count);
            Assert.Equal(sorting.buttonNextPage01, sorting.buttonsCurrentSlot01[5]);
            Assert.Equal(new[] { sorting.buttonPreviousPage01, sorting.buttonsSlot01[5], sorting.buttonsSlot01[6], sorting.buttonsSlot01[7] }, sorting.buttonsCurrentSlot01_2);
            Assert.Equal(sorting.pages[1].transform, sorting.buttonsSlot01[7].transform.parent);
            Assert.Equal(sorting.buttonsSlot01[0], sorting.buttonsCurrentSlot01[1].GetComponent<UIButton>().navUp);
            Assert.Equal(sorting.buttonNextPage01, sorting.buttonsCurrentSlot01[4].GetComponent<UIButton>().navDown);

            // Selecting weapon 1, the blunderbuss button, turns on ClosetBlunderbussSelected and
            // its highlighted background.
            EventSystem.current.SetSelectedGameObject(sorting.buttonsSlot01[1]);
            Assert.True(renderSet.GetComponent<GuiObjects>().ClosetBlunderbussSelected);
            Assert.True(sorting.buttonsSlot01[1].GetComponent<ButtonSelected>().myHighlightedBackground.activeSelf);

            // Turning the page selects the previous-page button, shows page 1 in place of page 0,
            // and clears the blunderbuss preview.
            sorting.Slot01NextButton();
            Engine.Run(0.2f);
            Assert.Equal(sorting.buttonPreviousPage01, EventSystem.current.currentSelectedGameObject);
            Assert.True(sorting.pages[1].activeSelf);
            Assert.False(sorting.pages[0].activeSelf);
            Assert.False(renderSet.GetComponent<GuiObjects>().ClosetBlunderbussSelected);

            // Backspace from a weapon on page 1 returns selection to the slot button and resets
            // slot01Page to 0 with page 0 shown, while the closet stays open.
            EventSystem.current.SetSelectedGameObject(sorting.buttonsSlot01[6]);
            Frames(1);
            Input.PressKey(KeyCode.Backspace);
            Frames(2);
            Assert.Equal(slotButton.gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.Equal(0, sorting.slot01Page);
            Assert.True(sorting.pages[0].activeSelf);
            Assert.True(closetScreen.activeSelf);

            // A second Backspace closes the closet, shuts the doors, lets the menu open again,
            // empties buttonsCurrentSlot01 and lifts the pause. 2 s covers the closing.
            Input.PressKey(KeyCode.Backspace);
            Engine.Run(2f);
            NoExceptions();
            Assert.False(closetScreen.activeSelf);
            Assert.False(doorAnim.GetBool("CharlotteIsOpen"));
            Assert.False(equipmentMenu.charlotteIsActive);
            Assert.True(equipmentMenu.canOpenMenu);
            Assert.Empty(sorting.buttonsCurrentSlot01);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
        }
    }
}
