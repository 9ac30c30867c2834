/*
 * Exercises the puppet shop menu. BuildShop wires a hidden shop screen, hides every GameObject the
 * menu holds, and places the shop collider ahead of the player so that Action opens it through
 * Interaction. Each test then calls the menu's button methods or presses keys. It checks wheels,
 * sold flags, sold-out marks, the selected button and the sounds played through uiAudio. shopDepth
 * follows the second shop's menus: -1 in mods, 0 at its main buttons, 1 in the reward list and 2
 * in a boss's slots.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopPuppetTests : ShopRig
    {
        PuppetShopMenu shop;
        GameObject shopScreen;
        ProgressData data => ProgressManager.instance.data;

        /// The shop screen (inactive until Interaction opens it) with its menu script, the shop
        /// collider in front of the player and the two idle puppets.
        void BuildShop()
        {
            shopScreen = Make("ShopScreen", active: false);
            shopScreen.AddComponent<Image>();
            // Array fields get 17 entries each.
            shop = Inspector.Wire(shopScreen.AddComponent<PuppetShopMenu>(), arrayLength: 17);
            // Screens, marks, slots and panels start hidden; the menu shows what it opens.
            foreach (var f in typeof(PuppetShopMenu).GetFields())
            {
                if (f.GetValue(shop) is GameObject go) go.SetActive(false);
                if (f.GetValue(shop) is GameObject[] all) foreach (var one in all) one.SetActive(false);
            }
            // Both puppets report the Idle state.
            shop.puppetAnim.SetStateInfo("Idle", "Idle");
            shop.puppetAnim2.SetStateInfo("Idle", "Idle");
            // Interaction is given the screen and menu so that Action can open them.
            BuildPlayer(i => { i.shopScreen = shopScreen; i.shopMenu = shop; });
            equipmentMenu.shopMenu = shop;
            var col = Make("ShopCollider");
            // Placed 0.3 ahead of the player, within reach of Action.
            col.transform.position = new Vector3(0, 0, 0.3f);
            col.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
        }

        void OpenShop()
        {
            // Action opens the shop; 1.2 s lets the opening finish.
            Press(settings.keys["Action"]);
            Engine.Run(1.2f);
        }

        [Fact]
        public void TheShopOpensSellsAWeaponShowsTheWheelsAndCloses()
        {
            BuildShop();
            // 74 wheels; the M1 costs 32, leaving 42, shown as the four-digit 0042.
            data.currentToothWheels = 74;
            OpenShop();

            Assert.True(shopScreen.activeSelf);
            Assert.True(pauze.pauzed);
            Assert.Same(shop.weaponsButton, EventSystem.current.currentSelectedGameObject);
            Assert.True(shop.puppetAnim.GetBool("Active"));
            Assert.Contains(shop.welcomeVoice, uiAudio.oneShots);
            Assert.Contains(shop.comeUpSound, uiAudio.oneShots);

            shop.WeaponsButton();
            Assert.True(shop.weaponsScreen.activeSelf);
            shop.BuyM1();
            Frames(1);
            Assert.Equal(42, data.currentToothWheels);
            Assert.True(data.m1Sold);
            Assert.Equal("0042", shop.moneyCounter.text);
            // The M1 sits in weapon slot 3, whose sold-out mark shows.
            Assert.True(shop.weaponSlot03SoldOut.activeSelf);
            Engine.Run(0.5f);
            // The thanks voice comes half a second after the sale.
            Assert.Equal(shop.thanksVoice, uiAudio.lastOneShot);

            Engine.Run(1f);
            // Closing takes up to 1.5 s; it hides the screen, ends the interaction and unpauses.
            shop.CloseMenu();
            Engine.Run(1.5f);
            Assert.False(shopScreen.activeSelf);
            Assert.False(interaction.interactionIsActive);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void EachKindOfStockIsSoldOnceOrWhileInStockAndTheSaveCostsOneWheel()
        {
            BuildShop();
            // Scene content with empty enemy and item lists, set before it is turned on.
            var content = Make("SceneContent", active: false);
            var sc = content.AddComponent<SceneContent>();
            sc.enemies = new EnemyController[0];
            sc.items = new GameObject[0];
            content.SetActive(true);
            data.currentToothWheels = 200;
            // Item 3 is active, so the save records activeItemsInList[3] as true while [4] stays
            // false.
            itemList.itemsTotal[3].SetActive(true);
            OpenShop();

            shop.BuyWetSuitDress();
            // The wet suit sells only once: the second buy costs nothing, and wheels go from 200
            // to 184.
            shop.BuyWetSuitDress();
            Assert.Equal(184, data.currentToothWheels);
            shop.BuyPistolAmmo();
            // Three heal buys leave healItemStock at 0 with its sold-out mark shown, so stock
            // limits how many go through.
            shop.BuyHealItem();
            shop.BuyHealItem();
            shop.BuyHealItem();
            Frames(1);
            Assert.True(data.wetSuitSold);
            Assert.True(shop.wetSuitSoldOut.activeSelf);
            Assert.Equal(4, data.martinAmmoStock);
            Assert.Equal(12, data.martinShots_Total);
            Assert.Equal("x4", shop.pistolAmmoCounter.text);
            Assert.Equal(2, data.medkitAmount);
            Assert.Equal(0, data.healItemStock);
            Assert.True(shop.healItemSoldOut.activeSelf);
            // Ammo and heal items together cost 13 (184 to 171), and usedToothwheels counts all 29
            // wheels spent.
            Assert.Equal(171, data.currentToothWheels);
            Assert.Equal(29, data.usedToothwheels);

            // After 3 s the voices are done and no UI sound plays.
            Engine.Run(3f);
            Assert.False(uiAudio.isPlaying);
            // The save costs one wheel, 171 to 170, and writes Slot<n>.sav for the current slot;
            // saving again right after costs nothing.
            shop.BuySaveGame();
            Assert.Equal(170, data.currentToothWheels);
            Assert.True(System.IO.File.Exists(saveFolder + "/Slot" + ProgressManager.instance.currentSaveSlot + ".sav"));
            Assert.True(data.activeItemsInList[3]);
            Assert.False(data.activeItemsInList[4]);
            shop.BuySaveGame();
            Assert.Equal(170, data.currentToothWheels);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void WithoutEnoughWheelsThePuppetRefusesOnceAndNothingIsSold()
        {
            BuildShop();
            data.currentToothWheels = 10;
            OpenShop();
            Engine.Run(3f);
            // The opening sounds are cleared so that only the refusal is counted.
            uiAudio.oneShots.Clear();

            shop.BuyRevolver();
            // Two tries at 10 wheels: nothing is charged or sold, and the refusal voice plays
            // once.
            shop.BuyRevolver();
            Frames(1);
            Assert.Equal(10, data.currentToothWheels);
            Assert.False(data.revolverSold);
            Assert.True(shop.puppetAnim.GetBool("NotEnough"));
            Assert.Equal(new[] { shop.notEnoughVoice }, uiAudio.oneShots);
            Assert.True(shop.subtitles.activeSelf);
            // The refusal subtitle shows the notenough sprite and hides after about 2 s.
            Assert.Same(shop.notenough, shop.subtitles.GetComponent<Image>().sprite);
            Engine.Run(2.1f);
            Assert.False(shop.subtitles.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheSecondShopSellsModsAndOneRewardPerBossAndCancelStepsBackToClosing()
        {
            BuildShop();
            var edmiston = Make("EdmistonButton");
            edmiston.AddComponent<Button>();
            // An active boss reward button, which the rewards list selects first.
            edmiston.AddComponent<BossRewardButton>().buttonActive = true;
            shop.edmistonButton = edmiston;
            data.currentToothWheels = 100;
            OpenShop();

            // Switching to the second shop shows its buttons, wakes the second puppet and selects
            // modifications.
            shop.ChangeShopButton();
            Engine.Run(0.6f);
            Assert.True(shop.shopchanged);
            Assert.True(shop.buttons3.activeSelf);
            Assert.True(shop.puppetAnim2.GetBool("Active"));
            Assert.Same(shop.modificationsButton, EventSystem.current.currentSelectedGameObject);

            shop.ModificationButton();
            // Mods set shopDepth to -1; SecondShopBack returns it to 0.
            Assert.Equal(-1, shop.shopDepth);
            shop.BuyMagneticFingers();
            Engine.Run(0.5f);
            // Magnetic fingers set autoAim to 2 and count one implanted mod, followed by the pier
            // thanks voice.
            Assert.Equal(2, data.autoAim);
            Assert.Equal(1, data.modsImplanted);
            Assert.True(shop.newSoldOuts[0].activeSelf);
            Assert.Equal(shop.pier_ThanksVoice, uiAudio.lastOneShot);
            shop.SecondShopBack();
            Assert.Equal(0, shop.shopDepth);
            Assert.Same(shop.modificationsButton, EventSystem.current.currentSelectedGameObject);

            shop.RewardsButton();
            Assert.Same(edmiston, EventSystem.current.currentSelectedGameObject);
            Frames(1);
            Assert.True(shop.rewardInfoAvailable.activeSelf);
            shop.BossButton();
            // A boss's slots are depth 2; SecondShopBack from there goes to depth 1, the reward
            // list.
            Assert.Equal(2, shop.shopDepth);
            Assert.True(shop.edmistonSlots.activeSelf);
            Assert.Same(shop.rewardsFirstSelected[0], EventSystem.current.currentSelectedGameObject);
            shop.BuyTeethStone();
            shop.BuyHammer();
            // One reward per boss: the teeth stone is claimed and item 22 given, so the hammer is
            // refused. The mod and the stone together spent 50 wheels.
            Assert.Equal(50, data.currentToothWheels);
            Assert.True(data.reward01Claimed);
            Assert.False(data.hammerSold);
            Assert.True(itemList.itemsTotal[22].activeSelf);

            Engine.Run(1f);
            shop.SecondShopBack();
            Assert.Equal(1, shop.shopDepth);
            Assert.Same(edmiston, EventSystem.current.currentSelectedGameObject);
            // From depth 1, two Cancels reach depth 0 and a third closes the shop.
            Press(settings.keys["Cancel"], 2);
            Assert.Equal(0, shop.shopDepth);
            Assert.True(shop.buttons3.activeSelf);
            Press(settings.keys["Cancel"]);
            Engine.Run(1.5f);
            Assert.False(shopScreen.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void CancelButtonsShowTheSlotInfoGoBackOneLevelOrCloseTheShop()
        {
            BuildShop();
            // Builds a cancel button on the shop screen with its own render object and move and
            // cancel clips; weapons marks it as the weapon screen's back button.
            ShopCancelButton Back(string name, bool weapons)
            {
                var go = Make(name, parent: shopScreen);
                var b = go.AddComponent<ShopCancelButton>();
                b.shopUI = shopScreen;
                b.weaponsButton = weapons;
                b.myRenderObj = Make(name + "Render");
                b.moveSelected = new AudioClip("move", 0.1f);
                b.cancelSelected = new AudioClip("cancel", 0.1f);
                return b;
            }
            var weaponsBack = Back("WeaponsBack", true);
            var slot = Back("WeaponSlot03", false);
            OpenShop();
            Engine.Run(2f);

            shop.WeaponsButton();
            // With Horizontal held, selecting slot 3 counts as navigation: it shows the M1 info
            // and plays the move clip.
            Input.SetAxis("Horizontal", 1f);
            EventSystem.current.SetSelectedGameObject(slot.gameObject);
            Input.ClearAxis("Horizontal");
            Assert.True(shop.M1_info.activeSelf);
            Assert.False(shop.saber_info.activeSelf);
            Assert.Equal(slot.moveSelected, uiAudio.lastOneShot);

            EventSystem.current.SetSelectedGameObject(weaponsBack.gameObject);
            // While selected, the back button turns its render object.
            Frames(2);
            Assert.NotEqual(Quaternion.identity, weaponsBack.myRenderObj.transform.rotation);
            // Three Cancels on the weapons back button return to the main buttons with
            // weaponsButton selected, and the shop stays open.
            Press(settings.keys["Cancel"], 3);
            Assert.False(shop.weaponsScreen.activeSelf);
            Assert.True(shop.buttons.activeSelf);
            Assert.Same(shop.weaponsButton, EventSystem.current.currentSelectedGameObject);
            Assert.Contains(weaponsBack.cancelSelected, uiAudio.oneShots);
            Assert.True(shopScreen.activeSelf);

            EventSystem.current.SetSelectedGameObject(slot.gameObject);
            Frames(1);
            // Cancel on a plain slot at the main level closes the shop.
            Press(settings.keys["Cancel"]);
            Engine.Run(1.5f);
            Assert.False(shopScreen.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void PuppetsHideFromAWeaponAndShowOnlyInTheirShopAndPlayTheirEvents()
        {
            BuildShop();
            // The Cutscene03_3 object is wired so that the bonk event can play its hammer sound.
            data.cutscene03 = false;
            var cutscene = Make("Cutscene03_3", active: false);
            cutscene.AddComponent<AudioSource>();
            cutscene.AddComponent<BoxCollider>();
            var cut = Inspector.Wire(cutscene.AddComponent<Cutscene03_3>(), arrayLength: 17);
            cut.blackBars.gameObject.AddComponent<Canvas>();
            cutscene.SetActive(true);
            // Builds a wired puppet at a given position, pier or not, linked to the cutscene.
            PuppetAnimationTriggers Puppet(string name, bool pier, Vector3 at)
            {
                var go = Make(name, active: false);
                go.transform.position = at;
                go.AddComponent<AudioSource>();
                go.AddComponent<Animator>();
                var p = Inspector.Wire(go.AddComponent<PuppetAnimationTriggers>(), arrayLength: 17);
                p.isPier = pier;
                p.cutscene3_3 = cut;
                go.SetActive(true);
                return p;
            }
            var first = Puppet("Puppet", false, new Vector3(0, 0, 2));
            var pier = Puppet("PierPuppet", true, new Vector3(0, 0, -2));
            var inShop = Make("ShopPuppet", active: false).AddComponent<PuppetInShopAnimTriggers>();
            inShop.shop = shop;
            inShop.gameObject.SetActive(true);
            Frames(2);
            bool Hidden(PuppetAnimationTriggers p) => p.GetComponent<Animator>().GetBool("Hide");

            // Before the shop changes, the first puppet shows and the pier puppet hides. Aiming
            // hides the first; after the change the two swap.
            Assert.False(Hidden(first));
            Assert.True(Hidden(pier));
            player.GetComponent<WeaponControl>().isAiming = true;
            Frames(1);
            Assert.True(Hidden(first));
            player.GetComponent<WeaponControl>().isAiming = false;
            shop.shopchanged = true;
            Frames(1);
            Assert.True(Hidden(first));
            Assert.False(Hidden(pier));

            // Animation events: showing and hiding the toothwheel, the smack sound, and the bonk
            // that triggers the other puppet and the cutscene's hammer sound.
            first.ShowToothwheel();
            Assert.True(first.toothwheel.activeSelf);
            first.HideToothwheel();
            Assert.False(first.toothwheel.activeSelf);
            first.SmackSound();
            Assert.Equal(first.smackSound, first.GetComponent<AudioSource>().lastOneShot);
            first.BonkHit();
            Assert.True(first.otherPuppet.GetBool("Bonk"));
            Assert.Equal(cut.hammerHitSound, cutscene.GetComponent<AudioSource>().lastOneShot);
            // The in-shop puppet's come-up sound goes through uiAudio.
            inShop.ComeUpSound();
            Assert.Equal(shop.comeUpSound, uiAudio.lastOneShot);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void UnlockTiersOpenMoreSlotsAndAfterThePierCutsceneTheShopOffersItsSecondHalf()
        {
            BuildShop();
            // The curtains start shown so that the assert sees tier 2 take them down.
            shop.item04_CurtainsClosed.SetActive(true);
            // Tier 2 shows the dress 2, weapon 3, item 4 and dress 4 buttons and keeps the later
            // ones hidden.
            data.shopUnlocks = 2;
            data.cutscene03_3 = true;
            OpenShop();
            Assert.True(shop.dress02_Button.activeSelf && shop.weapon03_Button.activeSelf && shop.item04_Button.activeSelf);
            Assert.False(shop.item04_CurtainsClosed.activeSelf);
            Assert.True(shop.dress04_Button.activeSelf);
            Assert.False(shop.weapon05_Button.activeSelf || shop.item06_Button.activeSelf || shop.weapon06_Button.activeSelf);
            Assert.False(shop.dress06_Button.activeSelf || shop.modBladesButton.activeSelf);
            // Tier 4 with new game plus and the blades mod shows the rest on the next frame.
            data.shopUnlocks = 4;
            data.newGamePlus = 1;
            data.bladesModUnlocked = true;
            Frames(1);
            Assert.True(shop.weapon05_Button.activeSelf && shop.item06_Button.activeSelf && shop.weapon06_Button.activeSelf);
            Assert.True(shop.dress06_Button.activeSelf && shop.modBladesButton.activeSelf);

            // After the pier cutscene, the screen uses the new-shop sprite and its second button
            // set, with weaponsButton2 selected.
            Assert.Same(shop.newShopScreen, shopScreen.GetComponent<Image>().sprite);
            Assert.True(shop.buttons2.activeSelf);
            Assert.Same(shop.weaponsButton2, EventSystem.current.currentSelectedGameObject);
            // Items goes to its first slot, and going back selects itemsButton2.
            shop.ItemsButton();
            Assert.Same(shop.firstItemsSlot, EventSystem.current.currentSelectedGameObject);
            shop.ItemsBackToMain();
            Assert.Same(shop.itemsButton2, EventSystem.current.currentSelectedGameObject);
            Assert.Empty(Debug.exceptions);
        }
    }
}
