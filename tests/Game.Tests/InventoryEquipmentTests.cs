/*
 * Exercises the equipment menu: opening it with Submit, slot and dress buttons, the LMG taking
 * both slots, slot buttons showing info and spinning previews, the wardrobe, the keys tab with
 * pause, and swapping the held weapon from the slot tabs. Most tests start from BuildScene and add
 * tabs, equipment buttons or a disabled ClosetButtonsSorting as needed. Time runs through Frames
 * or Engine.Run, the tests read the data values and objects the menus switch, and each test ends
 * by checking that no exception was logged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class InventoryEquipmentTests : InventoryScene
    {
        [Fact]
        public void SubmitOpensTheMenuWhoseButtonsEquipSlotsAndExitClosesIt()
        {
            BuildScene();
            var tabs = AddTabs();
            var buttons = AddEquipmentButtons();
            playerUI.AddComponent<ClosetButtonsSorting>().enabled = false;
            // The menu can only open once canOpenMenu is true.
            equipmentMenu.canOpenMenu = true;
            Frames(2);

            // Submit mapped to Return opens the menu; after one second the screen and icon holder
            // are shown, buttons are unlocked, the keys button is selected, and playtime has grown
            // by more than 0.9 seconds.
            Input.PressKey(KeyCode.Return);
            Engine.Run(1f);
            NoExceptions();
            Assert.True(equipmentScreen.activeSelf);
            Assert.True(iconHolder.activeSelf);
            Assert.False(equipmentMenu.buttonLock);
            Assert.Equal(tabs.keysButton, EventSystem.current.currentSelectedGameObject);
            Assert.True(data.playtime > 0.9f);

            // Each button writes its item's number into data: the revolver gives 5 in slot one,
            // the shotgun 6 in slot two and the white dress 7 in slot three, with their button
            // markers and preview objects switched on.
            buttons.RevolverSlot01Button();
            buttons.ShotgunSlot02Button();
            buttons.WhiteDressButton();
            Frames(1);
            Assert.Equal(5, data.slot01Weapon);
            Assert.Equal(6, data.slot02Weapon);
            Assert.Equal(7, data.slot03Dress);
            Assert.True(buttons.revolverAtSlot01.activeSelf);
            Assert.True(buttons.shotgunAtSlot02.activeSelf);
            Assert.True(renderSet.GetComponent<GuiObjects>().slot01_Revolver_Obj.activeSelf);
            Assert.False(renderSet.GetComponent<GuiObjects>().Slot01_None_Obj.activeSelf);

            // Exit needs about a second to close the screen and let the menu open again.
            tabs.ExitButton();
            Engine.Run(1.2f);
            Assert.False(equipmentScreen.activeSelf);
            Assert.True(equipmentMenu.canOpenMenu);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void TheLmgTakesBothSlotsAndEquippingAnotherReturnsItsAmmoWhileButtonsToggle()
        {
            BuildScene();
            var buttons = AddEquipmentButtons();
            var closet = playerUI.AddComponent<ClosetButtonsSorting>();
            closet.enabled = false;
            var previews = renderSet.GetComponent<GuiObjects>();
            // 30 rounds in the LMG and 100 in reserve, so the return of loaded ammo can be traced.
            data.LMG_CurrentAmmo = 30;
            data.luisBullets_Total = 100;
            Frames(1);

            // Equipping the LMG puts 11 into both slots, resets the closet's slot-two page from 2
            // to 0, shows both LMG previews and hides the closet's LMG.
            closet.slot02Page = 2;
            buttons.LMGSlot01Button();
            Frames(1);
            Assert.Equal(11, data.slot01Weapon);
            Assert.Equal(11, data.slot02Weapon);
            Assert.Equal(0, closet.slot02Page);
            Assert.True(previews.slot01_LMG_Obj.activeSelf);
            Assert.True(previews.slot02_LMG_Obj.activeSelf);
            Assert.True(previews.lmg_InUse);
            Assert.False(previews.lmgForCloset.activeSelf);

            // Putting the PPK in slot two frees slot one as well; the 30 loaded rounds go back to
            // reserve, 100 plus 30 gives 130, and the magazine drops to 0.
            buttons.PPKSlot02Button();
            Assert.Equal(0, data.slot01Weapon);
            Assert.Equal(1, data.slot02Weapon);
            Assert.Equal(0, data.LMG_CurrentAmmo);
            Assert.Equal(130, data.luisBullets_Total);

            // The PPK is already in slot two, so pressing its slot-one button leaves it there;
            // pressing slot two again empties that slot.
            buttons.PPKSlot01Button();
            Assert.Equal(0, data.slot01Weapon);
            Assert.Equal(1, data.slot02Weapon);
            buttons.PPKSlot02Button();
            Assert.Equal(0, data.slot02Weapon);

            // The dress buttons toggle as well: first press gives 1, second press 0.
            buttons.BlueDressButton();
            Assert.Equal(1, data.slot03Dress);
            buttons.BlueDressButton();
            Assert.Equal(0, data.slot03Dress);
            // One frame later the empty slots show their none markers and previews, and the player
            // mesh is the undressed one.
            Frames(1);
            Assert.True(buttons.noneAtSlot01.activeSelf);
            Assert.False(buttons.PPKAtSlot02.activeSelf);
            Assert.True(previews.Slot03_None_Obj.activeSelf);
            Assert.Equal(buttons.undressedMesh, buttons.playerMesh.sharedMesh);
            NoExceptions();
        }

        [Fact]
        public void ASlotButtonShowsTheInfoOfWhatItHoldsAndSpinsItsPreview()
        {
            BuildScene();
            AddEquipmentButtons();
            playerUI.AddComponent<ClosetButtonsSorting>().enabled = false;
            var previews = renderSet.GetComponent<GuiObjects>();
            var slot2 = Make("Slot02", parent: props, active: false).AddComponent<EquipmentMenuSlotButtonSelect>();
            slot2.renderTextureSet = renderSet;
            slot2.slotButton02 = true;
            // Only slot two is wired by Inspector; its info objects and clips are then shared by
            // the other two buttons.
            Inspector.Wire(slot2, props);
            var slot3 = Make("Slot03", parent: props, active: false).AddComponent<EquipmentMenuSlotButtonSelect>();
            var none = Make("Exit", parent: props, active: false).AddComponent<EquipmentMenuSlotButtonSelect>();
            // Copying every GameObject and AudioClip field makes all three buttons point at the
            // same info panels, so hiding one button's panel hides it for all.
            foreach (var f in typeof(EquipmentMenuSlotButtonSelect).GetFields())
                if (f.FieldType == typeof(GameObject) || f.FieldType == typeof(AudioClip)) { f.SetValue(slot3, f.GetValue(slot2)); f.SetValue(none, f.GetValue(slot2)); }
            slot3.slotButton03 = true;
            none.noSlotButton = true;
            foreach (var b in new[] { slot2, slot3, none }) b.gameObject.SetActive(true);
            // Weapon 8 in slot two and dress 13 in slot three decide which info panel each button
            // shows.
            data.slot02Weapon = 8;
            data.slot03Dress = 13;
            Frames(1);

            // Selecting slot two shows the rifle info, starts its preview spinning away from the
            // 90 degree rest pose, and plays no move sound.
            EventSystem.current.SetSelectedGameObject(slot2.gameObject);
            Frames(3);
            Assert.True(slot2.rifle_Info.activeSelf);
            Assert.False(slot2.PPK_Info.activeSelf);
            Assert.True(previews.slot02Rotate);
            Assert.True(previews.slot02_Rifle_Obj.activeSelf);
            Assert.NotEqual(Quaternion.Euler(0, 90, 0), previews.slot02_Rifle_Obj.transform.rotation);
            Assert.Null(playerUI.GetComponent<AudioSource>().lastOneShot);

            // The horizontal axis is held only around the selection change and no frame runs, so
            // the move sound must be played during the selection itself.
            Input.SetAxis("Horizontal", 1f);
            EventSystem.current.SetSelectedGameObject(slot3.gameObject);
            Input.SetAxis("Horizontal", 0f);
            Assert.Equal(slot3.moveSelected, playerUI.GetComponent<AudioSource>().lastOneShot);
            Assert.True(slot3.undressed_Info.activeSelf);
            Assert.False(slot3.rifle_Info.activeSelf);
            Assert.False(previews.slot02Rotate);
            Assert.True(previews.slot03Rotate);

            // Selecting the exit button hides the shared info, stops every spin and resets the
            // rifle preview to its 90 degree rest pose.
            EventSystem.current.SetSelectedGameObject(none.gameObject);
            Frames(1);
            Assert.False(none.undressed_Info.activeSelf);
            Assert.False(previews.slot03Rotate);
            Assert.Equal(Quaternion.Euler(0, 90, 0), previews.slot02_Rifle_Obj.transform.rotation);
            NoExceptions();
        }

        [Fact]
        public void TheWardrobeShowsWhatWasBoughtAndHidesUnboughtDresses()
        {
            PersistenceRoot();
            Make("EventSystem").AddComponent<EventSystem>();
            var closet = Make("Closet", active: false).AddComponent<ClosetManager>();
            Inspector.Wire(closet, props);
            // These buttons are switched off first, so the test can see them turned on again from
            // data.
            closet.m1Button01.SetActive(false);
            closet.m1Button02.SetActive(false);
            closet.rifleButton01.SetActive(false);
            closet.gameObject.SetActive(true);
            // The data is changed after activation but before the first frame runs.
            var data = ProgressManager.instance.data;
            data.m1Sold = true;
            data.ironArmorUnlocked = true;
            Frames(1);
            // A sold M1 shows both M1 buttons and unlocked iron armour shows its button, while the
            // rifle and military dress stay hidden.
            Assert.True(closet.m1Button01.activeSelf);
            Assert.True(closet.m1Button02.activeSelf);
            Assert.False(closet.rifleButton01.activeSelf);
            Assert.False(closet.militaryDressButton.activeSelf);
            Assert.True(closet.ironArmorButton.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void TheKeysTabSwapsScreensAndBackWhileEscapeOpensThePauseThatStopsPlayTime()
        {
            BuildScene();
            var tabs = AddTabs();
            var menu = AddKeysMenu(0);
            tabs.keysMenu = menu.gameObject;
            equipmentMenu.canOpenMenu = true;
            Frames(2);
            interaction.OpenMenu();
            Engine.Run(1f);

            // The keys tab swaps the equipment screen and icon holder for the keys menu, and
            // Backspace swaps them back with the keys button selected again and buttons unlocked.
            tabs.KeysButton();
            Engine.Run(0.7f);
            Assert.True(menu.gameObject.activeSelf);
            Assert.False(equipmentScreen.activeSelf);
            Assert.False(iconHolder.activeSelf);
            Input.PressKey(KeyCode.Backspace);
            Engine.Run(0.7f);
            Assert.False(menu.gameObject.activeSelf);
            Assert.True(equipmentScreen.activeSelf);
            Assert.True(iconHolder.activeSelf);
            Assert.Equal(tabs.keysButton, EventSystem.current.currentSelectedGameObject);
            Assert.False(equipmentMenu.buttonLock);

            tabs.ExitButton();
            Engine.Run(1.2f);
            Assert.True(equipmentMenu.canOpenMenu);
            // With the menu closed, Escape opens pause with the resume button selected, and
            // playtime must stay still over five frames.
            Input.PressKey(KeyCode.Escape);
            Frames(1);
            Assert.True(equipmentMenu.pauseMenu.activeSelf);
            Assert.True(equipmentMenu.pauseMenuIsActive);
            Assert.Equal(equipmentMenu.resumeButton, EventSystem.current.currentSelectedGameObject);
            var playtime = data.playtime;
            Frames(5);
            Assert.Equal(playtime, data.playtime);
            NoExceptions();
        }
    
        [Fact]
        public void TheSlotTabsSwapTheWeaponInHandOnlyWhenTheOtherSlotIsHeld()
        {
            BuildScene();
            var tabs = AddTabs();
            // The slot-two tag starts off so its switch-on can be seen.
            tabs.equipedSlot02Tag.SetActive(false);
            var weapons = player.GetComponent<WeaponControl>();
            weapons.disabled = true;
            data.slot01Weapon = 1;
            data.slot02Weapon = 6;
            Frames(1);
            interaction.OpenMenu();
            Engine.Run(1f);

            // The slot tab locks buttons at once; within 0.2 seconds the weapon is switched, the
            // SwapWeapon animator bool set and the tags swapped, and a second later weapons stay
            // disabled while the lock is released.
            tabs.Slot02Equip();
            Assert.True(equipmentMenu.buttonLock);
            Engine.Run(0.2f);
            Assert.True(weapons.weaponSwitched);
            Assert.True(anim.GetBool("SwapWeapon"));
            Assert.True(tabs.equipedSlot02Tag.activeSelf);
            Assert.False(tabs.equipedSlot01Tag.activeSelf);
            Engine.Run(1f);
            Assert.True(weapons.disabled);
            Assert.False(equipmentMenu.buttonLock);

            // Choosing the slot already held changes nothing, while slot one switches back and
            // clears weaponSwitched.
            tabs.Slot02Equip();
            Engine.Run(1.2f);
            Assert.True(weapons.weaponSwitched);
            tabs.Slot01Equip();
            Engine.Run(1.2f);
            Assert.False(weapons.weaponSwitched);
            Assert.True(tabs.equipedSlot01Tag.activeSelf);
            Assert.False(equipmentMenu.buttonLock);
            NoExceptions();
        }
    }
}
