/*
 * Drives the slide puzzle through the shared scene from PuzzleTest. Build wires the stand
 * (cameras, dialogue, interaction script) and the board (key, cursor, arrows and three buttons),
 * and keeps both inactive until every field is set. Approach then repeats what the player's
 * interaction does on the stand. One test takes key mode from blocked moves to the key leaving the
 * board and being picked up. The other moves a piece in slide mode and checks that leaving the
 * puzzle restores the board, the dialogue and the pause state. Every input helper runs simulated
 * time afterwards, so moves and sounds have finished before the asserts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleSlideTests : PuzzleTest
    {
        /// <summary>
        /// Each test calls Build first, so these fields are set up fresh per test.
        /// </summary>
        GameObject board, stand, camera03, key, cursor;
        SlidePuzzle puzzle;
        Puzzle01Interaction standScript;
        ActivateTextAtLine standText;

        /// <summary>
        /// Every board object here (key, cursor, pieces, walls) is a child trigger box at a local
        /// position, sized in local units, for example a 0.4 cube for the key.
        /// </summary>
        static GameObject Block(string name, GameObject parent, Vector3 at, Vector3 size, string tag = null)
        {
            var go = Make(name, tag, parent);
            go.transform.localPosition = at;
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = true;
            return go;
        }

        /// The puzzle stand and the board, built before the player as in the scene, then the player.
        void Build()
        {
            // Stand and board start inactive so that none of their scripts start before all the
            // fields below are assigned; both are switched on together at the end of Build.
            stand = Make("PuzzleStand", active: false);
            board = Make("SlidePuzzle", active: false);
            Scene();
            stand.AddComponent<BoxCollider>();
            standText = Talk(stand, 22, 24);
            standScript = stand.AddComponent<Puzzle01Interaction>();
            standScript.camera01 = Make("Camera01", parent: stand);
            standScript.camera02 = Make("Camera02", parent: stand);
            // Camera03 starts off; the first Action in the key test expects it to be switched on.
            camera03 = standScript.camera03 = Make("Camera03", parent: stand, active: false);
            standScript.pickKeySound = new AudioClip("pickKey", 1f);
            standScript.theText = standText;

            board.AddComponent<AudioSource>();
            puzzle = board.AddComponent<SlidePuzzle>();
            puzzle.moveKeySound = new AudioClip("moveKey", 0.2f);
            puzzle.blockHitSound = new AudioClip("blockHit", 0.2f);
            puzzle.KeyOutSound = new AudioClip("keyOut", 0.2f);
            puzzle.moveBlockSound = new AudioClip("moveBlock", 0.2f);
            puzzle.interactionScript = standScript;
            puzzle.theText = standText;
            // The key sits at the puzzle's own keyStart, which the key test compares against after
            // each blocked move.
            key = Block("KeyPiece", board, puzzle.keyStart, Vector3.one * 0.4f);
            // In Unity, trigger contacts need a rigidbody on at least one side; making it
            // kinematic stops physics from moving the key.
            key.AddComponent<Rigidbody>().isKinematic = true;
            // The key test drives this Animator's "KeyOut" state by hand before the pickup.
            key.AddComponent<Animator>();
            puzzle.keyPiece = key;
            standScript.keyPieceCode = key.AddComponent<SlidePuzzleKey>();
            standScript.slidePuzzle = puzzle;

            // The cursor begins at (5,0,0), the gap cell; the slide test expects it back here
            // after leaving.
            cursor = Block("Cursor", board, new Vector3(5, 0, 0), Vector3.one * 0.4f);
            var cursorScript = cursor.AddComponent<SlidePuzzleCursor>();
            cursorScript.key = key.transform;
            // The arrows stay hidden until slide mode shows them.
            puzzle.cursorArrows = Make("Arrows", parent: cursor, active: false);
            cursorScript.upArrow = Make("Up", parent: puzzle.cursorArrows);
            cursorScript.downArrow = Make("Down", parent: puzzle.cursorArrows);
            cursorScript.leftArrow = Make("Left", parent: puzzle.cursorArrows);
            cursorScript.rightArrow = Make("Right", parent: puzzle.cursorArrows);

            // The three buttons start hidden; their listeners call the puzzle's methods, so Choose
            // (select, then Return) reaches them.
            puzzle.keyButton = Make("KeyButton", parent: board, active: false);
            puzzle.keyButton.AddComponent<Button>().onClick.AddListener(puzzle.KeyMoveButton);
            puzzle.slideButton = Make("SlideButton", parent: board, active: false);
            puzzle.slideButton.AddComponent<Button>().onClick.AddListener(puzzle.SlideMoveButton);
            puzzle.exitButton = Make("ExitButton", parent: board, active: false);
            puzzle.exitButton.AddComponent<Button>().onClick.AddListener(puzzle.ExitButton);
            stand.SetActive(true);
            board.SetActive(true);
            // One frame lets the newly activated scripts start.
            Frames(1);
        }

        /// What Interaction does when the player acts on the stand.
        void Approach()
        {
            standText.ActivateText();
            standScript.interacting = true;
            standScript.startState = true;
            standScript.GetCamera();
            pauze.pauzeOn();
            // Runs 0.3 seconds after pausing so the stand's opening steps can settle before the
            // first key press.
            Engine.Run(0.3f);
        }

        [Fact]
        public void KeyModeBouncesOffAWallThenSlidesTheKeyOutAndThePickupSetsTheDoneFlag()
        {
            Build();
            // The key starts against the start slot (down) and a tall piece that lets it go up and
            // down; a wall lies above; at the bottom a piece lets it go right.
            Block("KeyStart", board, puzzle.keyStart, Vector3.one * 0.2f);
            Block("Piece05", board, new Vector3(-0.85f, 0, 0), new Vector3(0.4f, 1, 3));
            Block("Collision", board, new Vector3(0, 0, 1.6f), new Vector3(3, 1, 0.4f));
            Block("Piece07", board, new Vector3(0, 0, -1.4f), new Vector3(3, 1, 0.5f));
            Approach();

            // The first Action should bring up camera03. The second should activate the puzzle,
            // show and select the key button, and close the text box.
            Action();
            Assert.True(camera03.activeSelf);
            Action();
            Assert.True(puzzle.activated && puzzle.keyButton.activeSelf && !textBox.isActive);
            Assert.Same(puzzle.keyButton, EventSystem.current.currentSelectedGameObject);
            // Return on the selected key button enters key mode.
            Tap(KeyCode.Return, 0.1f);
            Assert.True(puzzle.keyActive);

            var sounds = board.GetComponent<AudioSource>();
            // Up runs into the wall above, so the key stays at keyStart and the blockHit sound
            // plays.
            Tap(KeyCode.UpArrow, 0.6f);
            Assert.True(key.transform.localPosition == puzzle.keyStart);
            Assert.Equal("blockHit", sounds.lastOneShot.name);
            Tap(KeyCode.LeftArrow);
            Assert.True(key.transform.localPosition == puzzle.keyStart);

            // Four downs and then two rights take the key off the board. The last right waits 0.8
            // seconds so the key-out sequence can finish.
            for (int i = 0; i < 4; i++) Tap(KeyCode.DownArrow);
            Tap(KeyCode.RightArrow);
            Tap(KeyCode.RightArrow, 0.8f);
            Assert.True(puzzle.locked);
            Assert.False(puzzle.activated);
            Assert.Equal("keyOut", sounds.lastOneShot.name);
            Assert.True(player.GetComponentInChildren<Animator>().GetBool("isInteracting"));
            Assert.Equal("L28", shownText.text);
            Assert.False(stand.GetComponent<BoxCollider>().enabled);

            // A normalized time of 1.1 makes the KeyOut animation look finished, so the next
            // Action counts as the pickup.
            key.GetComponent<Animator>().SetStateInfo("KeyOut", normalizedTime: 1.1f);
            Action(0.7f);
            Assert.True(ProgressManager.instance.data.puzzle01Done);
            Assert.True(mainCamera.activeSelf && !camera03.activeSelf);
            Assert.Equal("pickKey", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.True(stand.GetComponent<BoxCollider>().enabled);
            Assert.Equal(32, standText.startLine);
            // No exception may be logged at any point in the run.
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void SlideModeMovesAPieceIntoTheGapAndLeavingThePuzzleResetsTheBoard()
        {
            Build();
            // The piece, tagged "Item", sits one cell above the cursor on z, next to the gap.
            var piece = Block("Piece03", board, new Vector3(5, 0, 1), Vector3.one * 0.9f, "Item");
            piece.AddComponent<SlidePuzzlePiece>();
            var cursorScript = cursor.GetComponent<SlidePuzzleCursor>();
            Approach();
            Action();
            Action();

            // Key mode is entered and cancelled at once; the selection must return to the key
            // button.
            Choose(puzzle.keyButton);
            Cancel(0.1f);
            Assert.False(puzzle.keyActive);
            Assert.Same(puzzle.keyButton, EventSystem.current.currentSelectedGameObject);

            Choose(puzzle.slideButton);
            // Only the up arrow shows because the only piece next to the cursor is on its +z side.
            Assert.True(puzzle.slideActive && cursorScript.upArrow.activeSelf && !cursorScript.downArrow.activeSelf);
            // Down swaps the piece and the gap: the piece moves to (5,0,0) and the cursor to
            // (5,0,1).
            Tap(KeyCode.DownArrow, 0.6f);
            Assert.True(piece.transform.localPosition == new Vector3(5, 0, 0));
            Assert.True(cursor.transform.localPosition == new Vector3(5, 0, 1));
            Cancel(0.1f);
            Assert.False(puzzle.slideActive || puzzle.cursorArrows.activeSelf);
            Assert.True(puzzle.exitButton.activeSelf);

            Choose(puzzle.exitButton);
            Engine.Run(0.2f);
            Assert.False(puzzle.activated);
            Assert.Equal("L26", shownText.text);
            Action();
            Action();
            Assert.False(standScript.interacting);
            Assert.True(piece.transform.localPosition == new Vector3(5, 0, 1));
            Assert.True(cursor.transform.localPosition == new Vector3(5, 0, 0));
            Assert.Equal((22, 24), (standText.startLine, standText.endLine));
            Assert.False(pauze.pauzed);
            Assert.False(ProgressManager.instance.data.puzzle01Done);
            Assert.Empty(Debug.exceptions);
        }
    }
}
