/*
 * Tests the clock puzzle, which needs two items used in turn. The pulse meter draws a four-digit
 * sheep code and shows it as pulses, and the clock hands are then turned in a close-up view. Build
 * wires a 28-slot inventory, a UseKeys on the player, a PulseMeterPointer with its animator, and a
 * ClockInteraction with cameras, hands, sheep doors and an eye-key animator; Small and Big read
 * the hands' z angles. The fact test plays the puzzle from first use to the falling key, and the
 * theory rebuilds each saved stage and checks that the meter replays the saved code.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleClockTests : PuzzleTest
    {
        GameObject clockGO, items;
        ClockInteraction clock;
        PulseMeterPointer meter;
        ActivateTextAtLine text;

        /// The clock the player faces, its close-up camera, hands, doors, pulse meter and eye key.
        void Build()
        {
            // InventoryItems gets 28 slots; the first test checks that slot 5 is hidden once the
            // meter is used.
            items = Make("RenderTextureSet", "RenderTextureSet");
            var list = new GameObject[28];
            for (int i = 0; i < list.Length; i++) list[i] = Make("Item" + i, parent: items);
            items.AddComponent<InventoryItems>().itemList = list;
            player.AddComponent<UseKeys>();

            var meterGO = Make("PulseMeter", active: false);
            meterGO.AddComponent<Animator>();
            meter = meterGO.AddComponent<PulseMeterPointer>();
            meter.audioSource = meterGO.AddComponent<AudioSource>();
            meter.clockTick = new AudioClip("tick", 0.1f);

            // Built inactive and switched on after all fields are set, with the meter activated
            // before the clock.
            clockGO = Make("Clock", active: false);
            clockGO.transform.position = new Vector3(0, 0, 0.9f);
            clockGO.AddComponent<BoxCollider>();
            clockGO.AddComponent<AudioSource>();
            text = Talk(clockGO, 254, 254);
            clock = clockGO.AddComponent<ClockInteraction>();
            clock.backgroundImage = Make("Background", parent: clockGO).AddComponent<Image>();
            clock.gameCamera = mainCamera;
            clock.clockCamera = Make("ClockCamera", parent: clockGO, active: false);
            clock.clockBackground = new Sprite();
            clock.pulseMeterBackground = new Sprite();
            clock.pulseMeterPointer = Make("Pointer", parent: meterGO, active: false);
            clock.pointersCollection = Make("Hands", parent: clockGO, active: false);
            clock.bigPointer = Make("BigHand", parent: clock.pointersCollection).transform;
            clock.smallPointer = Make("SmallHand", parent: clock.pointersCollection).transform;
            clock.sheepDoors = Make("SheepDoors", parent: clockGO);
            clock.sheepDoors.AddComponent<Animator>();
            clock.eyeKeyAnim = Make("EyeKey", parent: clockGO).AddComponent<Animator>();
            clock.movePointer = new AudioClip("movePointer", 0.05f);
            clock.clockChime = new AudioClip("chime", 2f);
            clock.keyFall = new AudioClip("keyFall", 1f);
            meterGO.SetActive(true);
            clockGO.SetActive(true);
            Frames(1);
        }

        /// <summary>
        /// Angles as Unity reports them, in the range 0 to 360.
        /// </summary>
        float Small => clock.smallPointer.localEulerAngles.z;
        float Big => clock.bigPointer.localEulerAngles.z;

        [Fact]
        public void ThePulseMeterGivesTheSheepCodeAndHandsSetToTwentyToFourDropTheEyeKey()
        {
            Scene();
            Build();
            var uses = player.GetComponent<UseKeys>();
            uses.UsePulseMeter();
            int code = ProgressManager.instance.data.sheepCode;
            // The code must lie in 1112 to 5554 and equal the four pulses read as decimal digits,
            // so pulses 3, 1, 4, 2 give 3142.
            Assert.True(ProgressManager.instance.data.pulseMeterUsed && code >= 1112 && code <= 5554);
            Assert.Equal(code, meter.firstPulse * 1000 + meter.secondPulse * 100 + meter.thirdPulse * 10 + meter.fourthPulse);
            Assert.True(meter.GetComponent<Animator>().GetBool("Pulse" + meter.firstPulse));
            Assert.True(clock.pulseMeterPointer.activeSelf && !clock.sheepDoors.activeSelf);
            Assert.False(items.GetComponent<InventoryItems>().itemList[5].activeSelf);
            Engine.Run(0.3f);
            Action();
            Assert.True(clock.active && clock.clockCamera.activeSelf);
            Cancel();
            Assert.Equal("L259", shownText.text);
            Action();

            uses.UseClockPointers();
            Assert.True(ProgressManager.instance.data.clockPointersUsed && clock.pointersCollection.activeSelf && clock.sheepDoors.activeSelf);
            Assert.False(clock.pulseMeterPointer.activeSelf);
            Engine.Run(0.3f);
            Action();
            Assert.True(clock.active && clock.clockCamera.activeSelf);
            // One tap moves the big hand 6 degrees and the small one 0.5, a ratio of 12 to 1.
            Tap(KeyCode.LeftArrow, 0.2f);
            Assert.Equal((6f, 0.5f), (Big, Small));
            Cancel();
            // Cancel resets both hands to 0, so turns never carry over to the next visit.
            Assert.Equal((0f, 0f), (Big, Small));
            Assert.Equal("L263", shownText.text);
            Action();

            clock.InteractWithPointersConnected();
            // Holding Sprint with Left turns the hands quickly. The loop stops once the small hand
            // reaches 113.9, or after 400 frames so a hand that never gets there cannot hang the
            // test.
            Input.SetKey(settings.keys["Sprint"], true);
            Input.SetKey(KeyCode.LeftArrow, true);
            for (int i = 0; i < 400 && Small < 113.9f; i++) Frames(1);
            Input.SetKey(KeyCode.LeftArrow, false);
            Input.SetKey(settings.keys["Sprint"], false);
            Frames(3);
            // Stopping short of the target must not finish the puzzle.
            Assert.False(clock.finished);
            Tap(KeyCode.LeftArrow, 0.2f);
            Tap(KeyCode.LeftArrow, 0.3f);
            // The target puts the small hand at 115 and the big hand at 115 × 12 = 1380, which is
            // 300 once three full turns are removed.
            Assert.Equal(300f, Big, 2);
            Assert.Equal(115f, Small, 2);
            Assert.True(clock.finished && clock.sheepDoors.GetComponent<Animator>().GetBool("Open"));
            Assert.True(clock.eyeKeyAnim.GetBool("Fall"));

            // The Fall state is set by hand, and the loop gives the script up to 60 frames to set
            // Idle before that state is set too.
            clock.eyeKeyAnim.SetStateInfo("Fall", "Fall");
            for (int i = 0; i < 60 && !clock.eyeKeyAnim.GetBool("Idle"); i++) Frames(1);
            clock.eyeKeyAnim.SetStateInfo("Idle");
            Assert.Equal("L265", shownText.text);
            Engine.Run(2.3f);
            // After 2.3 s the key must have reached its resting local position.
            Assert.True(clock.eyeKeyAnim.transform.localPosition == new Vector3(0f, -2.68f, 7.18f));
            Assert.Equal("keyFall", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Action(0.3f);
            Assert.True(ProgressManager.instance.data.clockPuzzleIsDone);
            Assert.Equal("L267", shownText.text);
            Assert.True(mainCamera.activeSelf && pauze.pauzed);
            Action(0.5f);
            Assert.False(pauze.pauzed);
            Assert.Equal(238, text.startLine);
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void AReloadRebuildsTheClockStageAndTheMeterReplaysTheSavedCode(int stage)
        {
            // Each stage sets the flags a save would hold: stage 1 only the meter, stage 2 also
            // the hands, stage 3 the solved puzzle.
            Scene();
            var data = ProgressManager.instance.data;
            data.pulseMeterUsed = true;
            data.sheepCode = 3142;
            data.clockPointersUsed = stage >= 2;
            data.clockPuzzleIsDone = stage == 3;
            Build();
            // 3142 splits into pulses 3, 1, 4 and 2; the animator shows Pulse3 at once and Pulse1
            // by 1.1 s.
            Assert.Equal((3, 1, 4, 2), (meter.firstPulse, meter.secondPulse, meter.thirdPulse, meter.fourthPulse));
            Assert.True(meter.GetComponent<Animator>().GetBool("Pulse3"));
            Engine.Run(1.1f);
            Assert.True(meter.GetComponent<Animator>().GetBool("Pulse1"));
            Assert.Equal(3142, data.sheepCode);
            if (stage == 1)
                Assert.True(clock.pulseMeterConnected && clock.pulseMeterPointer.activeSelf && !clock.sheepDoors.activeSelf);
            if (stage == 2)
                Assert.True(clock.pointersConnected && clock.pointersCollection.activeSelf && clock.backgroundImage.sprite == clock.clockBackground);
            if (stage == 3)
                Assert.Equal(238, text.startLine);
            Assert.Empty(Debug.exceptions);
        }
    }
}
