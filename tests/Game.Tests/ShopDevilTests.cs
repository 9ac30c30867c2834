/*
 * Exercises the devil's prize-wheel shop and the devil-coin gate in the warm room. The shop tests
 * cover opening with the Action key, paying fifty wheels for a spin, refusal below fifty, closing,
 * and the last prize. BuildDevil sets up the shop, and OpenDevil presses Action and lets three
 * seconds run. SpinToThePrize then drives the puppet's animator by hand, setting the states and
 * normalized times the shop reads, so a prize is handed over without real clips. Each shop test
 * ends by checking that control is handed back: camera off, game unpaused, and nothing logged to
 * Debug.exceptions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopDevilTests : ShopRig
    {
        DevilShop devil;
        AudioSource devilAudio;
        ProgressData data => ProgressManager.instance.data;

        /// The devil's shop object (found by name), its collider in front of the player, and five
        /// prize slots along the cursor's line.
        void BuildDevil(string scene = null)
        {
            // The optional scene name is passed straight to BuildPlayer.
            BuildPlayer(scene: scene);
            var go = Make("DevilShop", active: false);
            devilAudio = go.AddComponent<AudioSource>();
            go.AddComponent<AudioListener>();
            // The shop's text component reads the rig text box's own file, so lines appear in
            // textBox.theText.
            go.AddComponent<ActivateTextAtLine>().theText = textBox.textFile;
            devil = Inspector.Wire(go.AddComponent<DevilShop>(), arrayLength: 5);
            // The five slots sit 120 apart at x = -240, -120, 0, 120 and 240, all at y -222.
            for (int i = 0; i < 5; i++) devil.itemSlots[i].localPosition = new Vector3(-240 + 120 * i, -222, 0);
            devil.trap = devil.gameObject.AddComponent<SkinnedMeshRenderer>();
            // The marks, the present and the camera start hidden so the tests can see each one
            // turn on.
            foreach (var mark in devil.soldMarks) mark.SetActive(false);
            devil.present.SetActive(false);
            devil.cam01.SetActive(false);
            devil.myCollider = Make("DevilCollider");
            // A 0.2-wide box 0.3 ahead on z, close enough to the player for the Action press to
            // reach it.
            devil.myCollider.transform.position = new Vector3(0, 0, 0.3f);
            devil.myCollider.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            // Activated only after all references are set.
            go.SetActive(true);
            Frames(1);
        }

        void OpenDevil()
        {
            Press(settings.keys["Action"]);
            Engine.Run(3f);
        }

        /// Plays the puppet animator's part: the Spin state the trigger leads to, then the
        /// GetPresent state its bool leads to, until the prize is handed over.
        void SpinToThePrize()
        {
            devil.SpinButton();
            // 0.2 s after the button press, the Spin bool is expected to be set.
            Engine.Run(0.2f);
            Assert.True(devil.puppetAnim.GetBool("Spin"));
            // One frame in the Spin state at 0.4 normalized time, then back to Idle.
            devil.puppetAnim.SetStateInfo("Spin", normalizedTime: 0.4f);
            Frames(1);
            devil.puppetAnim.SetStateInfo("Idle");
            // Waits up to 300 frames for the shop to raise GetPresent.
            for (int i = 0; i < 300 && !devil.puppetAnim.GetBool("GetPresent"); i++) Frames(1);
            // Halfway through GetPresent the present is expected to be shown. At 0.96 the state is
            // treated as nearly done, and the animator then returns to Idle.
            devil.puppetAnim.SetStateInfo("GetPresent", normalizedTime: 0.5f);
            Frames(1);
            Assert.True(devil.present.activeSelf);
            devil.puppetAnim.SetStateInfo("GetPresent", normalizedTime: 0.96f);
            Frames(1);
            devil.puppetAnim.SetStateInfo("Idle");
        }

        [Fact]
        public void ASpinCostsFiftyWheelsAndGrantsOnePrize()
        {
            BuildDevil();
            data.currentToothWheels = 60;
            OpenDevil();
            Assert.True(devil.shopIsActive);
            Assert.True(devil.cam01.activeSelf);
            Assert.Same(devil.exitButton, EventSystem.current.currentSelectedGameObject);

            SpinToThePrize();
            // 60 - 50 = 10 wheels left, with the 50 recorded as used.
            Assert.Equal(10, data.currentToothWheels);
            Assert.Equal(50, data.usedToothwheels);
            // Prize flags in slot order, so the index of the single true one is also the index of
            // its sold mark.
            bool[] prizes = { data.blackNurseUnlocked, data.dualPistolsSold, data.demonDressUnlocked, data.trapSold, data.bulletBeltsUnlocked };
            Assert.Single(prizes, true);
            int won = System.Array.IndexOf(prizes, true);
            Frames(1);
            Assert.True(devil.soldMarks[won].activeSelf);
            Assert.Equal("Line " + (56 + 2 * won), textBox.theText.text);
            Assert.Equal(devil.receivePresentSound, devilAudio.lastOneShot);

            Engine.Run(0.5f);
            // Two Action presses step through the prize dialogue, after which selection is
            // expected back on the spin button.
            Press(settings.keys["Action"], 2);
            Assert.Same(devil.spinButton, EventSystem.current.currentSelectedGameObject);
            devil.ExitMenu();
            Engine.Run(1.6f);
            Assert.False(devil.cam01.activeSelf);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 0)]
        public void TheWelcomeVoicePlaysOnceAndOnlyWithTheVoiceOnAndCancelLeaves(int voice, int times)
        {
            BuildDevil();
            // With voice 0 the welcome clip is expected exactly once, and with voice 1 never.
            // Counting every one-shot also catches a double play.
            settings.voice = voice;
            OpenDevil();
            Assert.Equal(times, devilAudio.oneShots.FindAll(c => c == devil.welcomeVoice).Count);
            Assert.True(devil.puppetAnim.GetBool("Hello"));

            // Cancel is expected to close the shop immediately; the camera switches off 1.6 s
            // later, and the player stays at the origin.
            Press(settings.keys["Cancel"]);
            Assert.False(devil.shopIsActive);
            Engine.Run(1.6f);
            Assert.False(devil.cam01.activeSelf);
            Assert.Equal(Vector3.zero, player.transform.position);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ASpinIsRefusedWithoutFiftyWheelsAndTheLastPrizeClosesTheShop()
        {
            BuildDevil();
            // Four of the five prizes are already owned, so a paid spin can only give the bullet
            // belts.
            data.blackNurseUnlocked = data.dualPistolsSold = data.demonDressUnlocked = data.trapSold = true;
            data.currentToothWheels = 49;
            OpenDevil();
            // Cleared so that the assertion below sees only the sounds of the refused spin.
            devilAudio.oneShots.Clear();

            // With 49 wheels nothing is taken, the wheel does not spin, and only the not-enough
            // voice and subtitles appear.
            devil.SpinButton();
            Engine.Run(0.2f);
            Assert.Equal(49, data.currentToothWheels);
            Assert.False(devil.puppetAnim.GetBool("Spin"));
            Assert.True(devil.puppetAnim.GetBool("NotEnough"));
            Assert.Equal(new[] { devil.notEnoughVoice }, devilAudio.oneShots);
            Assert.True(devil.subtitles.activeSelf);

            // Exactly 50 is enough. The two seconds let the refusal finish before the next spin.
            data.currentToothWheels = 50;
            Engine.Run(2f);
            SpinToThePrize();
            Assert.True(data.bulletBeltsUnlocked);
            // After the last prize, the shop's collider is expected to be renamed
            // DialogueCollider.
            Assert.Equal("DialogueCollider", devil.myCollider.name);
            var puppetEvents = devil.puppetAnim.gameObject.AddComponent<DevilPuppetAnim>();
            puppetEvents.devilShop = devil;
            // Calls the puppet component's GetPresent directly and expects it to play the shop's
            // get-present sound.
            puppetEvents.GetPresent();
            Assert.Equal(devil.getPresentSound, devilAudio.lastOneShot);

            Engine.Run(0.5f);
            Press(settings.keys["Action"], 2);
            Engine.Run(0.9f);
            // Closing after the last prize raises Hide, switches off the shop camera and turns the
            // camera trigger back on.
            Assert.True(devil.puppetAnim.GetBool("Hide"));
            Assert.False(devil.shopIsActive);
            Engine.Run(1.5f);
            Assert.False(devil.cam01.activeSelf);
            Assert.True(devil.camTrigger.activeSelf);
            Assert.False(pauze.pauzed);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheDevilCoinUnlocksTheGateInTheWarmRoom()
        {
            BuildPlayer(scene: "WarmRoom");
            // The gate starts under the name SpecialDialogueCollider, 0.4 ahead of the player, and
            // is expected to be renamed DoorToDevilRoom once unlocked.
            var gate = Make("SpecialDialogueCollider", active: false);
            gate.transform.position = new Vector3(0, 0, 0.4f);
            gate.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            var gateAudio = gate.AddComponent<AudioSource>();
            var devilGate = gate.AddComponent<DevilGate>();
            devilGate.unlockSound = new AudioClip("unlock", 0.5f);
            gate.SetActive(true);
            // Inventory entry 21 is the one UseDevilCoin is expected to consume.
            inventory.itemList[21].SetActive(true);
            Frames(1);

            useKeys.UseDevilCoin();
            Assert.False(inventory.itemList[21].activeSelf);
            Assert.True(alisaAnim.GetBool("isInteracting"));
            Assert.True(pauze.pauzed);
            // The unlock is expected within 0.6 s, setting both saved door flags; the interaction
            // and the pause end about a second after that.
            Engine.Run(0.6f);
            Assert.Equal("DoorToDevilRoom", gate.name);
            Assert.True(data.devilGateUnlocked);
            Assert.False(data.devilDoorLocked);
            Assert.Equal(devilGate.unlockSound, gateAudio.lastOneShot);
            Engine.Run(1f);
            Assert.False(alisaAnim.GetBool("isInteracting"));
            Assert.False(pauze.pauzed);

            // A fresh gate made after the unlock is expected to take the door name on its first
            // frame, from the saved flag alone.
            var again = Make("SpecialDialogueCollider");
            again.AddComponent<DevilGate>();
            Frames(1);
            Assert.Equal("DoorToDevilRoom", again.name);
            Assert.Empty(Debug.exceptions);
        }
    }
}
