/*
 * Checks the quick HUD against saved data: padded ammo text, tooth-wheel counters, life-bar size,
 * the pulse animator's health, quiver bolts and the ammo display, then the slide timing of the
 * panel and the wheel counter. Each component is given its references with Inspector.Wire, which
 * fills only unset public fields, before time is advanced with Frames or Engine.Run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InventoryHudTests : InventoryScene
    {
        [Fact]
        public void TheHudShowsTheHeldWeaponsPaddedAmmoToothWheelsAndHealth()
        {
            BuildScene();
            // The life bar is set before Wire, which skips fields that are already set, so its
            // RectTransform can be read afterwards.
            quickUI.lifeBar = Make("LifeBar", parent: props);
            var lifeBar = quickUI.lifeBar.AddComponent<RectTransform>();
            Inspector.Wire(quickUI, props).enabled = true;
            var wheelsObject = Make("ToothWheels", parent: playerUI, active: false);
            var wheelsSlide = wheelsObject.AddComponent<RectTransform>();
            var wheels = wheelsObject.AddComponent<ToothwheelsQuickUI>();
            wheels.quickUI = quickUI.gameObject;
            Inspector.Wire(wheels, props);
            wheelsObject.SetActive(true);
            var menuCounter = Inspector.Wire(Make("MenuCounter", parent: playerUI).AddComponent<MenuToothWheelCounter>(), props);
            var pulse = Make("LifePulse", parent: playerUI).AddComponent<Animator>();
            pulse.gameObject.AddComponent<LifeBarPulse>();
            var quiver = Inspector.Wire(Make("Quiver", parent: player).AddComponent<Quiver>(), props);
            var ammo = Inspector.Wire(Make("AmmoDisplay", parent: playerUI).AddComponent<AmmoDisplay>(), props);
            var weapons = player.GetComponent<WeaponControl>();
            // Slot one holds 1 and slot two holds 6; the mag and reserve counts let the padding be
            // traced.
            data.slot01Weapon = 1;
            data.slot02Weapon = 6;
            data.PPK_CurrentAmmo = 9;
            data.martinShots_Total = 18;
            data.shotgun_CurrentAmmo = 12;
            data.bobShells_Total = 150;
            data.currentToothWheels = 7;
            data.PlayerHealth = 50;
            data.sigwardBolts_Total = 0;
            Frames(2);

            // The held weapon's 9 rounds are padded to two digits, "09", and 18 in reserve to
            // three, "018", while wheels are padded to four, "0007".
            Assert.Equal("09", quickUI.magAmmo.text);
            Assert.Equal("018", quickUI.totalAmmo.text);
            Assert.True(quickUI.PPKIcon.activeSelf);
            Assert.False(quickUI.shotgunIcon.activeSelf);
            Assert.Equal("0007", wheels.counter.text);
            Assert.Equal("0007", menuCounter.counter.text);
            Assert.Equal(new Vector2(16, 24), lifeBar.sizeDelta);
            Assert.Equal(50f, pulse.GetFloat("Health"));
            Assert.False(quiver.bolts.activeSelf);
            // The ammo display shows the same numbers unpadded.
            Assert.Equal("9", ammo.slot01_MagAmmo.text);
            Assert.Equal("150", ammo.slot02_TotalAmmo.text);

            // After the switch the slot-two values 12 and 150 appear; aiming sets notHidden and
            // slides the wheel counter to y -152; 1234 fills all four digits; bolts above 0 show
            // the quiver.
            weapons.weaponSwitched = true;
            weapons.isAiming = true;
            data.currentToothWheels = 1234;
            data.sigwardBolts_Total = 3;
            Frames(10);
            Assert.Equal("12", quickUI.magAmmo.text);
            Assert.Equal("150", quickUI.totalAmmo.text);
            Assert.True(quickUI.shotgunIcon.activeSelf);
            Assert.False(quickUI.PPKIcon.activeSelf);
            Assert.True(quickUI.notHidden);
            Assert.Equal(-152f, wheelsSlide.localPosition.y);
            Assert.Equal("1234", wheels.counter.text);
            Assert.Equal("1234", menuCounter.counter.text);
            Assert.True(quiver.bolts.activeSelf);
            NoExceptions();
        }
    
        [Fact]
        public void ThePanelSlidesInWhileAimingAndOutTwoSecondsAfterAndTheWheelCounterFlashesForThree()
        {
            BuildScene();
            quickUI.lifeBar = Make("LifeBar", parent: props);
            quickUI.lifeBar.AddComponent<RectTransform>();
            Inspector.Wire(quickUI, props).enabled = true;
            var panel = quickUI.GetComponent<RectTransform>();
            panel.localPosition = new Vector3(390, -202, 0);
            var wheelsObject = Make("ToothWheels", parent: playerUI, active: false);
            var wheelsSlide = wheelsObject.AddComponent<RectTransform>();
            wheelsSlide.localPosition = new Vector3(390, -218, 0);
            var wheels = wheelsObject.AddComponent<ToothwheelsQuickUI>();
            wheels.quickUI = quickUI.gameObject;
            Inspector.Wire(wheels, props);
            wheelsObject.SetActive(true);
            var weapons = player.GetComponent<WeaponControl>();
            Frames(2);
            Assert.False(quickUI.notHidden);

            // Aiming slides the panel from x 390 to 250 within ten frames; it holds there 1.5
            // seconds after aiming stops and is back by 2.5.
            weapons.isAiming = true;
            Frames(10);
            Assert.Equal(new Vector3(250, -202, 0), panel.localPosition);
            weapons.isAiming = false;
            Engine.Run(1.5f);
            Assert.Equal(new Vector3(250, -202, 0), panel.localPosition);
            Engine.Run(1f);
            Assert.Equal(new Vector3(390, -202, 0), panel.localPosition);
            Assert.False(quickUI.notHidden);

            // A flash brings the wheel counter to x 250 with its height kept, and it returns to
            // 390 within 3.5 seconds.
            wheels.FlashOverlay();
            Engine.Run(0.5f);
            Assert.Equal(250f, wheelsSlide.localPosition.x);
            Assert.Equal(-218f, wheelsSlide.localPosition.y);
            Engine.Run(3f);
            Assert.Equal(390f, wheelsSlide.localPosition.x);
            NoExceptions();
        }
    }
}
