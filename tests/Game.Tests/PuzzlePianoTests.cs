/*
 * Checks the bathroom mirror that shows the piano code and the piano's three-dial lock that takes
 * it. The code has three digits, read as red hundreds, yellow tens and blue units. Each digit is
 * shown as that many active fish out of nine of its colour. BuildMirror and BuildPiano assemble
 * their objects inactive and then activate them, and OpenPiano replays what Interaction does at
 * the piano. Each dial starts at 1: a down tap raises the selected digit by one, an up tap from 1
 * wraps to 9, and left from the first dial wraps to the third.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzlePianoTests : PuzzleTest
    {
        /// <summary>
        /// Resting rotation of every dial; after a cancel, the first dial is expected back at
        /// exactly this rotation.
        /// </summary>
        static readonly Quaternion dialRest = Quaternion.Euler(-12.136f, 0, 0);
        GreenBathroomMirror mirror;
        PianoPuzzle piano;
        ActivateTextAtLine pianoText;

        /// <summary>
        /// Nine fish per colour, all inactive, so a digit from 1 to 9 appears as that many active
        /// fish.
        /// </summary>
        static GameObject[] Fish(string name, GameObject parent) =>
            Enumerable.Range(0, 9).Select(i => Make(name + i, parent: parent, active: false)).ToArray();

        void BuildMirror()
        {
            player.AddComponent<CapsuleCollider>();
            var go = Make("MirrorCollider", active: false);
            mirror = go.AddComponent<GreenBathroomMirror>();
            mirror.redFishCluster = Make("Red", parent: go, active: false);
            mirror.yellowFishCluster = Make("Yellow", parent: go, active: false);
            mirror.blueFishCluster = Make("Blue", parent: go, active: false);
            mirror.redFish = Fish("RedFish", mirror.redFishCluster);
            mirror.yellowFish = Fish("YellowFish", mirror.yellowFishCluster);
            mirror.blueFish = Fish("BlueFish", mirror.blueFishCluster);
            mirror.backgroundWalls = Make("Walls", parent: go);
            mirror.backgroundBorders = Make("Borders", parent: go);
            mirror.gameCamera = Make("GameCamera", parent: go);
            mirror.mirrorCamera = Make("MirrorCamera", parent: go, active: false);
            mirror.enemy = Make("Enemy").transform;
            go.SetActive(true);
            Frames(1);
        }

        void BuildPiano()
        {
            var go = Make("PianoPuzzle", active: false);
            pianoText = Talk(go, 389, 391);
            piano = go.AddComponent<PianoPuzzle>();
            piano.puzzleCamera = Make("PianoCamera", parent: go, active: false);
            Transform Dial(string name) { var t = Make(name, parent: go).transform; t.rotation = dialRest; return t; }
            piano.dial01 = Dial("Dial01");
            piano.dial02 = Dial("Dial02");
            piano.dial03 = Dial("Dial03");
            piano.target09 = Make("Target09", parent: go).transform;
            piano.target09.rotation = Quaternion.Euler(-12.136f, 0, -40);
            piano.arrow = Make("Arrow", parent: go).transform;
            piano.background = Make("Background", parent: go).AddComponent<Image>();
            piano.render02 = new Sprite();
            piano.render03 = new Sprite();
            piano.keyObj = Make("Key", parent: go, active: false);
            piano.cameraBackground02 = Make("CamBg02", parent: go).AddComponent<Image>();
            piano.cameraBackground03 = Make("CamBg03", parent: go).AddComponent<Image>();
            piano.cameraRender02 = new Sprite();
            piano.cameraRender03 = new Sprite();
            piano.openPiano = new AudioClip("openPiano", 1f);
            piano.moveDial = new AudioClip("moveDial", 0.1f);
            piano.unlockedSound = new AudioClip("unlocked", 1f);
            piano.takeKey = new AudioClip("takeKey", 1f);
            go.SetActive(true);
            Frames(1);
        }

        /// What Interaction does at the piano: its dialogue, and a pause.
        void OpenPiano()
        {
            // Starts the piano's dialogue and pauses; the three actions then step through it into
            // the puzzle.
            pianoText.ActivateText();
            pauze.pauzeOn();
            Engine.Run(0.3f);
            Action();
            Action();
            Action();
        }

        void Dial(int turnsDown)
        {
            // Each down tap gets 0.2 seconds for the dial to turn.
            for (int i = 0; i < turnsDown; i++) Tap(KeyCode.DownArrow, 0.2f);
        }

        int Shown(GameObject[] fish) => fish.Count(f => f.activeSelf);

        [Fact]
        public void TheMirrorShowsTheCodeAsFishAndDiallingItAfterACancelOpensThePiano()
        {
            Scene();
            BuildMirror();
            int code = ProgressManager.instance.data.pianoCode;
            // Splits the code by place value; for example, 913 gives red 9, yellow 1 and blue 3.
            int red = code / 100, yellow = code / 10 % 10, blue = code % 10;
            // A generated code has three nonzero digits that are all different.
            Assert.True(red >= 1 && yellow >= 1 && blue >= 1 && red != yellow && blue != red && blue != yellow);
            Assert.Equal((red, yellow, blue), (Shown(mirror.redFish), Shown(mirror.yellowFish), Shown(mirror.blueFish)));

            mirror.StartInteraction();
            pauze.pauzeOn();
            Engine.Run(5.2f);
            Assert.True(mirror.redFishCluster.activeSelf && mirror.blueFishCluster.activeSelf && mirror.mirrorCamera.activeSelf);
            // Puts the player's animator in the idle mirror state so that the next action can
            // close the mirror view.
            player.GetComponentInChildren<Animator>().SetStateInfo("IdleMirror");
            Action(1.4f);
            Assert.False(mirror.blueFishCluster.activeSelf || mirror.mirrorCamera.activeSelf);
            Assert.True(ProgressManager.instance.data.checkedTheMirror && !pauze.pauzed);

            BuildPiano();
            OpenPiano();
            Assert.True(piano.puzzleCamera.activeSelf && !mainCamera.activeSelf && piano.active);
            Dial(1);
            // The dials start at 111, so one down tap on the first dial gives 211.
            Assert.Equal(211, piano.CurrentCode);
            Cancel();
            Assert.False(piano.active || piano.puzzleCamera.activeSelf);
            Assert.True(mainCamera.activeSelf && piano.dial01.rotation == dialRest);
            Assert.Equal("L394", shownText.text);
            Action();
            Assert.Equal((389, 391), (pianoText.startLine, pianoText.endLine));

            OpenPiano();
            // Each dial already reads 1, so a digit d needs d - 1 down taps; a red digit of 4
            // takes three.
            Dial(red - 1);
            Tap(KeyCode.RightArrow, 0.1f);
            Dial(yellow - 1);
            Tap(KeyCode.RightArrow, 0.1f);
            Dial(blue - 1);
            Assert.Equal(code, piano.CurrentCode);
            // Reaching the code marks the puzzle done straight away and plays the unlock sound.
            Assert.True(ProgressManager.instance.data.pianoPuzzleDone);
            Assert.Equal("unlocked", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal("L396", shownText.text);
            Action();
            Assert.Same(piano.render02, piano.background.sprite);
            Action();
            Assert.True(piano.keyObj.activeSelf);
            Action();
            Action();
            Assert.False(piano.keyObj.activeSelf);
            Assert.Equal("takeKey", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal("L400", shownText.text);
            Action(0.5f);
            Assert.True(mainCamera.activeSelf && !piano.puzzleCamera.activeSelf && !pauze.pauzed);
            Assert.Equal(403, pianoText.startLine);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ASavedCodeIsShownAsItIsADialTurnedUpFromOneWrapsToNineAndTheSolvedPianoStaysOpen()
        {
            Scene();
            // Set before the mirror is built: a saved code is kept and shown as it is, not
            // replaced.
            ProgressManager.instance.data.pianoCode = 913;
            BuildMirror();
            Assert.Equal(913, ProgressManager.instance.data.pianoCode);
            Assert.Equal((9, 1, 3), (Shown(mirror.redFish), Shown(mirror.yellowFish), Shown(mirror.blueFish)));

            BuildPiano();
            OpenPiano();
            // Up from 1 wraps to 9, so 111 becomes 911.
            Tap(KeyCode.UpArrow, 0.2f);
            Assert.Equal(911, piano.CurrentCode);
            // Left from the first dial wraps to the third, and two down taps move it from 1 to 3,
            // giving 913.
            Tap(KeyCode.LeftArrow, 0.1f);
            Dial(2);
            Assert.True(ProgressManager.instance.data.pianoPuzzleDone);

            Object.Destroy(piano.gameObject);
            Frames(1);
            BuildPiano();
            Assert.Equal((403, 403), (pianoText.startLine, pianoText.endLine));
            Assert.Same(piano.cameraRender02, piano.cameraBackground02.sprite);
            Assert.Empty(Debug.exceptions);
        }
    }
}
