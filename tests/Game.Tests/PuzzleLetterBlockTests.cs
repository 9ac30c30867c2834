/*
 * Tests the fun-house door lock and the note that yields a letter block. Build starts a scene with
 * a given block count, a 28-slot inventory and a door whose Puzzle02Interaction owns a
 * LetterBlockSetup. That setup holds five LetterBlockButtons, three blocks, a return object, a
 * trigger checker cube at the first slot, and Correct markers behind the slots. UseBlocksOnDoor
 * opens the lock from the menu, Turn taps arrows, and Insert pushes the selected block in. The
 * tests cover a wrong block taken back before the right turns, ZQSD turning with cancel, the note
 * that adds a block, and looking at the locked door.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PuzzleLetterBlockTests : PuzzleTest
    {
        /// <summary>
        /// Lock slots lie 0.184 apart along x; the checker cube starts at slotOne.
        /// </summary>
        static readonly Vector3 slotOne = new Vector3(-0.184f, 1.223f, -8.658f);
        static readonly Vector3 slotTwo = new Vector3(0f, 1.223f, -8.658f);
        static readonly Vector3 slotThree = new Vector3(0.184f, 1.223f, -8.658f);

        GameObject door, setup, mainCam, puzzleCam, items;
        Puzzle02Interaction doorScript;
        ActivateTextAtLine doorText;
        LetterBlockPuzzle puzzle;
        GameObject[] blocks = new GameObject[3];

        /// <summary>
        /// A named child with a cube collider of the given edge length; trigger makes it a trigger
        /// volume rather than a solid.
        /// </summary>
        static GameObject Box(string name, GameObject parent, Vector3 at, float size, bool trigger = false)
        {
            var go = Make(name, parent: parent);
            go.transform.position = at;
            var box = go.AddComponent<BoxCollider>();
            box.size = Vector3.one * size;
            box.isTrigger = trigger;
            return go;
        }

        /// <summary>
        /// Buttons stand at y 2, 0.25 apart on x, and each gets arrows plus four pose transforms
        /// turned 0, 90, 180 and 270 degrees around y, assigned to normalRot, kwart, half and
        /// driekwart.
        /// </summary>
        LetterBlockButton Button(string name, float x)
        {
            var go = Make(name, parent: setup);
            go.transform.position = new Vector3(x, 2f, -9.6f);
            var b = go.AddComponent<LetterBlockButton>();
            b.arrowUp = Make("Up", parent: go);
            b.arrowDown = Make("Down", parent: go);
            Transform Pose(float y) { var p = Make("Pose" + y, parent: go).transform; p.rotation = Quaternion.Euler(0, y, 0); return p; }
            b.normalRot = Pose(0);
            b.kwart = Pose(90);
            b.half = Pose(180);
            b.driekwart = Pose(270);
            return b;
        }

        /// The fun-house door with its lock: three blocks, five button places, the checker cube in
        /// the lock, and a "Correct" marker behind each slot a block ends in when put in 1, 2, 3.
        void Build(int blockCount)
        {
            // Build resets the scene itself, so the tests that use it call it first.
            Scene();
            ProgressManager.instance.data.letterBlockCount = blockCount;
            player.AddComponent<UseKeys>();
            items = Make("RenderTextureSet", "RenderTextureSet");
            var list = new GameObject[28];
            for (int i = 0; i < list.Length; i++) list[i] = Make("Item" + i, parent: items);
            items.AddComponent<InventoryItems>().itemList = list;

            door = Make("DoorToFun", active: false);
            door.transform.position = new Vector3(0, 0, 0.9f);
            door.AddComponent<BoxCollider>();
            door.AddComponent<AudioSource>();
            doorText = Talk(door, 34, 39);
            doorScript = door.AddComponent<Puzzle02Interaction>();
            // Disabled until the door is looked at; the last test switches it on by hand.
            doorScript.enabled = false;
            doorScript.theText = doorText;
            doorScript.chainSound = new AudioClip("chains", 1f);
            doorScript.mainCamera = mainCam = Make("MainCam", parent: door);
            doorScript.puzzleCamera = puzzleCam = Make("PuzzleCam", parent: door, active: false);
            doorScript.camera01 = Make("Camera01", parent: door).AddComponent<Camera>();
            doorScript.backgroundImage = Make("Background", parent: door).AddComponent<Image>();
            doorScript.newBackground = new Sprite();

            setup = doorScript.setup = Make("LetterBlockSetup", parent: door, active: false);
            setup.AddComponent<AudioSource>();
            puzzle = doorScript.blockPuzzle = setup.AddComponent<LetterBlockPuzzle>();
            puzzle.interactionCollider = doorScript;
            puzzle.rotateBlockSound = new AudioClip("rotate", 0.1f);
            puzzle.moveBlockSound = new AudioClip("move", 0.1f);
            puzzle.blockHitSound = new AudioClip("hit", 0.1f);
            puzzle.moveInLockSound = new AudioClip("inLock", 0.1f);
            puzzle.lockReleaseSound = new AudioClip("release", 0.1f);
            var buttons = new[] { Button("Left", -0.5f), Button("LeftMiddle", -0.25f), Button("Middle", 0f), Button("RightMiddle", 0.25f), Button("Right", 0.5f) };
            puzzle.letterblockButtons = buttons;
            puzzle.left = buttons[0].gameObject;
            puzzle.leftMiddle = buttons[1].gameObject;
            puzzle.middle = buttons[2].gameObject;
            puzzle.rightMiddle = buttons[3].gameObject;
            puzzle.right = buttons[4].gameObject;
            // The blocks and the return object start 3 units up, away from the lock slots.
            for (int i = 0; i < 3; i++) blocks[i] = Box("LetterBlock0" + (i + 1), setup, Vector3.up * 3, 0.1f);
            puzzle.block01 = blocks[0];
            puzzle.block02 = blocks[1];
            puzzle.block03 = blocks[2];
            puzzle.returnObj = Box("Return_Obj", setup, Vector3.up * 3, 0.1f);
            // The checker is a trigger with a kinematic rigidbody, since Unity reports trigger
            // contacts only when one of the colliders has a rigidbody.
            puzzle.checkerCube = Box("CheckerCube", setup, slotOne, 0.05f, true);
            puzzle.checkerCube.AddComponent<Rigidbody>().isKinematic = true;
            puzzle.checkerCube.AddComponent<CheckerBlock>();
            // The markers sit 0.12 beyond each slot along z.
            Box("Correct01", door, slotOne + new Vector3(0, 0, 0.12f), 0.04f);
            Box("Correct02", door, slotTwo + new Vector3(0, 0, 0.12f), 0.04f);
            Box("Correct03", door, slotThree + new Vector3(0, 0, 0.12f), 0.04f);
            door.SetActive(true);
            Frames(1);
        }

        /// The letter blocks used from the menu while facing the door (Item_LetterBlocks' call).
        void UseBlocksOnDoor()
        {
            // The menu use is made with the door built 0.9 ahead on z; the wait and the Action
            // bring up the lock view that the test asserts next.
            player.GetComponent<UseKeys>().UseMenuItem();
            Engine.Run(0.3f);
            Action(0.6f);
        }

        void Turn(KeyCode key, int times)
        {
            // Each tap gets 0.5 s, the time these tests allow one turn to finish.
            for (int i = 0; i < times; i++) Tap(key, 0.5f);
        }

        /// <summary>
        /// 1.3 s covers a block's move into the lock.
        /// </summary>
        void Insert() => Action(1.3f);

        [Fact]
        public void AWrongBlockIsTakenBackThenTheRightTurnsOpenTheLockAndSetTheDoneFlag()
        {
            Build(3);
            UseBlocksOnDoor();
            Assert.True(setup.activeSelf && puzzleCam.activeSelf && !mainCam.activeSelf);
            Assert.True(puzzle.puzzleActive);
            // The left button starts out selected.
            Assert.Same(puzzle.left, EventSystem.current.currentSelectedGameObject);

            Insert();
            // Inserting puts the first block in slotOne, records it as lastBlock and moves the
            // second block onto the left button.
            Assert.True(blocks[0].transform.position == slotOne);
            Assert.Same(blocks[0], puzzle.lastBlock);
            Assert.Same(blocks[1], puzzle.left.GetComponent<LetterBlockButton>().myBlock);
            // Cancel returns the last block to the left button and restores blockAmount to 3.
            Cancel(1.3f);
            Assert.Equal(3, puzzle.blockAmount);
            Assert.True(blocks[0].transform.position == puzzle.left.transform.position);
            Assert.Same(puzzle.left, EventSystem.current.currentSelectedGameObject);

            // The right solution is up twice on the first block, down once on the second and up
            // once on the third; after two inserts the selection has moved to leftMiddle.
            Turn(KeyCode.UpArrow, 2);
            Insert();
            Turn(KeyCode.DownArrow, 1);
            Insert();
            Assert.Same(puzzle.leftMiddle, EventSystem.current.currentSelectedGameObject);
            Turn(KeyCode.UpArrow, 1);
            Insert();
            Assert.True(blocks[2].transform.position == slotThree);
            Assert.Equal("release", setup.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal("L43", shownText.text);

            Action(3.2f);
            Assert.True(ProgressManager.instance.data.puzzle02Done);
            // Finishing spends the blocks, so the count drops to 0 and inventory slot 3 is hidden,
            // and chains play on the door.
            Assert.Equal(0, ProgressManager.instance.data.letterBlockCount);
            Assert.False(items.GetComponent<InventoryItems>().itemList[3].activeSelf);
            Assert.Equal("chains", door.GetComponent<AudioSource>().lastOneShot.name);
            Engine.Run(2.6f);
            // After 2.6 s more the setup is off, the main camera is back and the pause is lifted.
            Assert.True(!setup.activeSelf && mainCam.activeSelf && !pauze.pauzed);
            Assert.Same(doorScript.newBackground, doorScript.backgroundImage.sprite);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void ZqsdTurnsTheSelectedBlockAndCancelWithNoBlockInLeavesTheLock()
        {
            Build(3);
            // -1 is the keyboardAlt value under which this test expects Z to turn a block; one tap
            // gives 90 degrees around y.
            settings.keyboardAlt = -1;
            UseBlocksOnDoor();

            Tap(KeyCode.Z, 0.5f);
            Assert.True(blocks[0].transform.rotation == Quaternion.Euler(0, 90, 0));
            Cancel(0.3f);
            Assert.False(puzzle.puzzleActive || doorScript.puzzleActivated || setup.activeSelf);
            Assert.True(mainCam.activeSelf);
            Assert.Equal("L45", shownText.text);
            Assert.False(ProgressManager.instance.data.puzzle02Done);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheLastLetterBlockNoteShowsItsNoteThenTheBlockIsTakenAndCounted()
        {
            Scene();
            player.AddComponent<NoteProgress>();
            // KeyItemList is kept disabled; the test only reads slot 3 of its 24 items.
            var keyItems = playerUI.AddComponent<KeyItemList>();
            keyItems.enabled = false;
            keyItems.itemsTotal = new GameObject[24];
            for (int i = 0; i < 24; i++) keyItems.itemsTotal[i] = Make("Key" + i, parent: playerUI, active: false);
            ProgressManager.instance.data.letterBlockCount = 2;

            var shelf = Make("LastLetterBlock", active: false);
            var text = Talk(shelf, 0, 0);
            var note = shelf.AddComponent<LastLetterBlockInteraction>();
            note.mainCamera = Make("MainCam", parent: shelf);
            note.myCamera = Make("NoteCam", parent: shelf, active: false);
            note.noteText = Make("Note", parent: shelf, active: false);
            note.fadeAnim = Make("Fade", parent: shelf).AddComponent<Animator>();
            note.letterBlock = Make("LetterBlock", parent: shelf);
            Talk(note.letterBlock, 50, 50);
            Make("Mesh", parent: note.letterBlock).AddComponent<MeshRenderer>();
            note.letterBlock.AddComponent<ItemIdentity>().myPickUpSound = new AudioClip("pickup", 1f);
            shelf.SetActive(true);
            Frames(1);
            Assert.Equal((113, 117), (text.startLine, text.endLine));

            note.Activate();
            Engine.Run(0.3f);
            Action();
            Action();
            // The second Action shows the note with the screen dimmed, and the third hides both.
            Assert.True(note.noteText.activeSelf && note.fadeAnim.GetBool("Dimmed"));
            Action();
            Assert.False(note.noteText.activeSelf || note.fadeAnim.GetBool("Dimmed"));
            Action(0.8f);
            Assert.True(note.mainCamera.activeSelf && !note.myCamera.activeSelf);
            Assert.Equal(3, ProgressManager.instance.data.letterBlockCount);
            Assert.True(keyItems.itemsTotal[3].activeSelf);
            Assert.Equal("L50", shownText.text);
            Assert.Equal((118, 121), (text.startLine, text.endLine));
            Action();
            Assert.False(note.letterBlock.activeSelf);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void LookingAtTheLockedDoorShowsTheLockUpCloseAndThenHandsBack()
        {
            // With two blocks held the door is only looked at, not opened.
            Build(2);
            // What Interaction does at the fun-house door before the puzzle is done.
            doorText.startLine = 34;
            doorText.endLine = 39;
            doorText.ActivateText();
            doorScript.enabled = true;
            doorScript.normalInteractionActive = true;
            pauze.pauzeOn();
            Engine.Run(0.3f);
            Action();
            // The first Action switches to the lock camera, and five more end the dialogue and
            // hand back.
            Assert.True(puzzleCam.activeSelf && !mainCam.activeSelf);
            for (int i = 0; i < 5; i++) Action();
            Assert.True(mainCam.activeSelf && !puzzleCam.activeSelf);
            // Everything switched on for the look is cleared at the end, and no puzzle starts.
            Assert.False(doorScript.enabled || doorScript.normalInteractionActive || pauze.pauzed);
            Assert.False(setup.activeSelf || doorScript.puzzleActivated);
            Assert.Empty(Debug.exceptions);
        }
    }
}
