/*
 * Drives the candle puzzle from start to end. Build wires a CandleCodeMaker board of eight number
 * texts and a CandlePuzzle with eight candle images, cameras, a fence and sounds. Start opens the
 * puzzle through its dialogue, and Light steers the cursor to one candle and lights it. The first
 * test checks that a fresh code uses each of 1 to 8 once and shows as order numbers, that a wrong
 * order puts every candle out, and that the right order opens the fence. The second reads a saved
 * code back, lights one candle twice, cancels, and rebuilds the puzzle as solved.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleCandleTests : PuzzleTest
    {
        CandleCodeMaker maker;
        CandlePuzzle candles;
        ActivateTextAtLine text;

        /// <summary>
        /// Both objects are built inactive and switched on only after every field is set, and the
        /// closing frame lets their startup run before any test step.
        /// </summary>
        void Build()
        {
            var board = Make("CandleNumbers", active: false);
            maker = board.AddComponent<CandleCodeMaker>();
            // Starts as eight zeros; the second test shows the maker filling it with the digits of
            // the saved code.
            maker.candleNumber = new int[8];
            maker.numberText = Enumerable.Range(1, 8).Select(i => Make("Number" + i, parent: board).AddComponent<Text>()).ToArray();
            board.SetActive(true);

            var go = Make("CandlePuzzle", active: false);
            text = Talk(go, 595, 597);
            candles = go.AddComponent<CandlePuzzle>();
            candles.mainCamera = mainCamera;
            candles.puzzleCamera = Make("CandleCamera", parent: go, active: false);
            candles.camera01 = Make("FenceCamera", parent: go, active: false);
            candles.candles = Enumerable.Range(1, 8).Select(i =>
            {
                var img = Make("Candle" + i, parent: go).AddComponent<Image>();
                // Alpha 0 marks an unlit candle; the tests read alpha to tell lit from unlit.
                img.color = new Color(1, 1, 1, 0);
                return img;
            }).ToArray();
            candles.cursor = Make("Cursor", parent: go).transform;
            candles.background = Make("Background", parent: go).AddComponent<Image>();
            candles.newBackground = new Sprite();
            candles.candleLight = Make("CandleLight", parent: go, active: false);
            candles.smallFence = Make("SmallFence").transform;
            // Starts at y 5; the tests expect a solved puzzle to leave it above 5.937.
            candles.smallFence.position = new Vector3(0, 5f, 0);
            candles.fenceCollision = Make("FenceCollision");
            candles.candleOnSound = new AudioClip("candleOn", 0.2f);
            candles.fenceOpenSound = new AudioClip("fenceOpen", 1f);
            go.SetActive(true);
            Frames(1);
        }

        void Start()
        {
            text.ActivateText();
            pauze.pauzeOn();
            Engine.Run(0.3f);
            Action();
            Action();
            Action();
        }

        /// Walks the cursor to the top-left candle, then to the candle, and lights it.
        void Light(int candle)
        {
            // Two ups and two lefts first, so every walk starts from index 0 whatever candle was
            // lit before.
            foreach (var key in new[] { KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.LeftArrow }) Tap(key, 0.07f);
            int at = candle - 1;
            // Candles sit in rows starting at indices 0, 3 and 6: candle 5 is index 4, so it takes
            // one Down to reach 3, then one Right, ending at cursorPos 4.
            if (at >= 3) Tap(KeyCode.DownArrow, 0.07f);
            if (at >= 6) Tap(KeyCode.DownArrow, 0.07f);
            for (int i = at >= 6 ? 6 : at >= 3 ? 3 : 0; i < at; i++) Tap(KeyCode.RightArrow, 0.07f);
            Assert.Equal(at, candles.cursorPos);
            Action(0.4f);
        }

        [Fact]
        public void TheNumbersShowTheOrderAWrongOrderBlowsTheCandlesOutAndTheRightOneOpensTheFence()
        {
            Scene();
            Build();
            var code = ProgressManager.instance.data.candleCode.ToString();
            // Sorting the digits to 12345678 proves the code uses each candle exactly once.
            Assert.Equal("12345678", string.Concat(code.OrderBy(c => c)));
            for (int step = 0; step < 8; step++)
                Assert.Equal((step + 1).ToString(), maker.numberText[code[step] - '1'].text);

            Start();
            Assert.True(candles.puzzleActive && candles.puzzleCamera.activeSelf && !mainCamera.activeSelf);
            Assert.True(candles.cursor.gameObject.activeSelf);
            // Reversing eight distinct digits never gives the same order, so this sequence is
            // always wrong.
            var wrong = code.Reverse().Select(c => c - '0').ToArray();
            foreach (var candle in wrong) Light(candle);
            Assert.True(candles.turningOffCandles);
            Engine.Run(1.2f);
            // result restarts at "0" once the candles have been put out.
            Assert.Equal("0", candles.result);
            Assert.All(candles.candles, c => Assert.Equal(0f, c.color.a));
            Assert.False(ProgressManager.instance.data.candlePuzzleDone);

            foreach (var digit in code) Light(digit - '0');
            Assert.True(ProgressManager.instance.data.candlePuzzleDone);
            Assert.False(candles.puzzleActive);
            Engine.Run(3.5f);
            Assert.True(candles.smallFence.position.y > 5.937f);
            Assert.False(candles.fenceCollision.activeSelf);
            Assert.True(candles.candleLight.activeSelf && mainCamera.activeSelf && !pauze.pauzed);
            Assert.Same(candles.newBackground, candles.background.sprite);
            Assert.Equal("fenceOpen", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal(602, text.startLine);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ASavedCodeIsReadBackALitCandleCountsOnceCancelPutsThemOutAndASolvedRoomStaysOpen()
        {
            Scene();
            ProgressManager.instance.data.candleCode = 37182564;
            Build();
            // candleNumber holds the saved digits in order, while numberText holds each candle's
            // place in that order: candle 2 is fifth in 37182564, so it shows 5.
            Assert.Equal(new[] { 3, 7, 1, 8, 2, 5, 6, 4 }, maker.candleNumber);
            Assert.Equal(new[] { "3", "5", "1", "8", "6", "7", "2", "4" }, maker.numberText.Select(t => t.text));

            Start();
            Light(3);
            // Lighting candle 3 a second time leaves result at "03", so a lit candle is counted
            // once.
            Light(3);
            Assert.Equal("03", candles.result);
            Cancel(0.3f);
            Assert.False(candles.puzzleActive || candles.puzzleCamera.activeSelf || pauze.pauzed);
            Assert.Equal("0", candles.result);
            Assert.Equal(0f, candles.candles[2].color.a);

            // Marking the puzzle done and rebuilding from scratch checks that the solved state is
            // restored at load: the fence is already up, collision is off, the dialogue has moved
            // to 602, and the saved code is untouched.
            ProgressManager.instance.data.candlePuzzleDone = true;
            Object.Destroy(candles.gameObject);
            Frames(1);
            Build();
            Assert.Equal(5.937f, candles.smallFence.position.y, 3);
            Assert.False(candles.fenceCollision.activeSelf);
            Assert.Equal(602, text.startLine);
            Assert.Equal(37182564, ProgressManager.instance.data.candleCode);
            Assert.Empty(Debug.exceptions);
        }
    }
}
