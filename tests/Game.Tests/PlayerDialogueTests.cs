/*
 * Tests drive player dialogue through a rig with a fresh persistence root. Each test builds an
 * inactive interactable just ahead of the player, attaches text lines and an interaction
 * component, and activates it only after every field is assigned. Each test then presses the
 * interact input step by step and checks the text box, cameras, pause state, tips and saved
 * progress after each step. The state shared between steps is ProgressManager.instance, with its
 * Settings, PauzeGame and data. Every test ends by asserting that no exception was logged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class PlayerDialogueTests : EngineTest
    {
        /// <summary>
        /// Builds the persistence root, then a player rig with NoteProgress on its root, and puts
        /// the animator in its Idle state. It loads the scene only when one is named, and runs 0.3
        /// seconds of engine time before handing the rig back.
        /// </summary>
        static PlayerRig Rig(string scene = null)
        {
            PersistenceRoot();
            var rig = new PlayerRig(r => r.root.AddComponent<NoteProgress>());
            rig.anim.SetStateInfo("Idle", "Idle");
            if (scene != null) SceneManager.LoadScene(scene);
            Engine.Run(0.3f);
            return rig;
        }

        /// <summary>
        /// Returns an inactive object with a 1 by 2 by 0.1 box collider, 0.3 units along z from the
        /// origin, where the player rig can reach it. It stays inactive so the caller can add
        /// components first.
        /// </summary>
        static GameObject Ahead(string name, string tag = null)
        {
            var go = Make(name, tag, active: false);
            go.AddComponent<BoxCollider>().size = new Vector3(1, 2, 0.1f);
            go.transform.position = new Vector3(0, 0, 0.3f);
            return go;
        }

        /// <summary>
        /// startLine and endLine are inclusive indexes into the newline-split English text. For
        /// example, 0 and 1 over "First.\nSecond.\nThird." never shows "Third.". Setting typed
        /// turns on letter-by-letter scrolling.
        /// </summary>
        static ActivateTextAtLine Lines(GameObject go, string english, int start, int end, bool typed = false)
        {
            var text = go.AddComponent<ActivateTextAtLine>();
            text.theText = new TextAsset(english);
            text.startLine = start;
            text.endLine = end;
            text.scrollingText = typed;
            return text;
        }

        [Fact]
        public void ReadingANoteTypesItsLinesInTheChosenLanguageShowsTheNoteAndRecordsIt()
        {
            var rig = Rig("StudyRoom01");
            // The French assertions below show that language 1 picks theTextFrench and
            // noteTextFrench over the English versions.
            ProgressManager.instance.GetComponent<Settings>().language = 1;
            var go = Ahead("NoteDialogueCollider", "Interactable");
            // The range 0 to 3 covers all four lines, and typed is on, so each line scrolls in.
            var text = Lines(go, "A note.\nIt reads:\n(the note)\nDone.", 0, 3, typed: true);
            text.theTextFrench = new TextAsset("Une note.\nElle dit :\n(la note)\nFini.");
            var note = go.AddComponent<GenericNoteInteraction>();
            note.changeNumber = 2;
            note.mainCamera = Make("Main Camera", "MainCamera");
            note.myCamera = Make("NoteCamera", active: false);
            note.noteText = Make("NoteText", active: false);
            note.noteTextFrench = Make("NoteTextFrench", active: false);
            note.fadeAnim = rig.fade.GetComponent<Animator>();
            go.SetActive(true);
            Frames(1);

            // A short first press opens the box mid-typing. Only the leading "U" of "Une note." is
            // visible yet, and the game is already paused.
            Press(0.05f);
            Assert.True(rig.textBox.isTyping);
            Assert.StartsWith("U", rig.text.text);
            Assert.NotEqual("Une note.", rig.text.text);
            Assert.True(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            // A press while a line is still typing completes that line instead of moving to the
            // next one.
            Press();
            Assert.Equal("Une note.", rig.text.text);
            Press();
            Assert.Equal("Elle dit :", rig.text.text);
            Assert.True(note.myCamera.activeSelf);
            Assert.False(note.mainCamera.activeSelf);
            Press();
            Assert.True(note.noteTextFrench.activeSelf);
            Assert.False(note.noteText.activeSelf);
            Assert.True(rig.fade.GetComponent<Animator>().GetBool("Dimmed"));
            Press();
            Assert.Equal("Fini.", rig.text.text);
            Assert.False(note.noteTextFrench.activeSelf);
            Assert.True(ProgressManager.instance.data.noteScenes[3]);
            // Pressing past endLine closes the box, restores the main camera, unpauses and frees
            // the interaction.
            Press();
            Assert.False(rig.textBox.isActive);
            Assert.True(note.mainCamera.activeSelf);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.False(rig.interact.interactionIsActive);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void WholeLinesAdvanceOnActionOrCancelPastTheSkipWindowAndAMissingLanguageKeepsTheLastScript()
        {
            var rig = Rig();
            var go = Ahead("DialogueCollider");
            Lines(go, "First.\nSecond.\nThird.", 0, 1);
            go.SetActive(true);
            Frames(1);

            // LeftControl alone opens this dialogue. The text is not typed, so the whole first
            // line appears at once.
            Input.PressKey(KeyCode.LeftControl);
            Frames(2);
            Assert.Equal("First.", rig.text.text);
            // A cancel press one frame after opening falls inside the skip window and leaves the
            // line unchanged.
            Input.PressKey(KeyCode.Backspace);
            Frames(1);
            Assert.Equal("First.", rig.text.text);
            // After 0.5 seconds the same Backspace key advances to the next line.
            Engine.Run(0.5f);
            Input.PressKey(KeyCode.Backspace);
            Frames(2);
            Assert.Equal("Second.", rig.text.text);
            Engine.Run(0.5f);
            Press();
            Assert.False(rig.textBox.isActive);
            // A closed box leaves a single space in the text field, not an empty string.
            Assert.Equal(" ", rig.text.text);
            Assert.False(rig.interact.interactionIsActive);

            // Language 2 has no script on this component, which only sets theText. The rest of the
            // test shows the box keeps the previously loaded "First." rather than showing "English
            // only.".
            ProgressManager.instance.GetComponent<Settings>().language = 2;
            // This object is not placed ahead of the player. It is started directly through
            // ActivateText with subtitles on.
            var other = Make("Other").AddComponent<ActivateTextAtLine>();
            other.theText = new TextAsset("English only.");
            other.subtitles = true;
            other.ActivateText();
            Frames(1);
            Assert.Equal("First.", rig.text.text);
            Press();
            Assert.Equal("First.", rig.text.text);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void TheDoorTipFollowsTheLockedStockroomTextOnceTheKeyIsHeld()
        {
            var rig = Rig();
            var tip = rig.ui.GetComponentInChildren<TipScreen>();
            tip.tip01 = Make("Tip01", active: false);
            tip.tip02_1 = Make("Tip02_1", active: false);
            tip.tip02_2 = Make("Tip02_2", active: false);
            tip.tipSound = new AudioClip("tip", 1f);
            // gotKey01 is set beforehand, so closing the locked-door text brings up the first tip.
            tip.gotKey01 = true;
            tip.enabled = true;
            var door = Ahead("DoorToLounge01");
            door.AddComponent<Stockroom01Door>();
            Lines(door, "It is locked.", 0, 0);
            door.SetActive(true);
            Frames(1);

            Press(0.5f);
            Assert.Equal("It is locked.", rig.text.text);
            // The longer press closes the single line. tip01 then shows and movement stays blocked
            // until the tip is dismissed.
            Press(1.3f);
            Assert.True(tip.tip01.activeSelf);
            Assert.True(tip.tipIsActive);
            Assert.True(rig.movement.cantMove);
            // Dismissing the tip marks tip01Done and releases movement, interaction and pause
            // together.
            Press();
            Assert.False(tip.tip01.activeSelf);
            Assert.True(tip.tip01Done);
            Assert.False(rig.movement.cantMove);
            Assert.False(rig.interact.interactionIsActive);
            Assert.False(ProgressManager.instance.GetComponent<PauzeGame>().pauzed);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void ASpecialDialogueCutsToItsCameraAndLocksItsDoorAndAnInvestigationKnocksBeforeItSpeaks()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            var mainCamera = Make("Main Camera", "MainCamera");
            var go = Ahead("SpecialDialogueCollider");
            Lines(go, "A gate.\nIt will not open.\nBack.", 0, 2);
            var special = go.AddComponent<GenericSpecialInteraction>();
            special.lineCameraOn = 1;
            special.lineCameraOff = 2;
            special.specialCamera = Make("GateCamera", active: false);
            special.altarRoomDoor = true;
            special.interactionSound = new AudioClip("gate", 1f);
            go.SetActive(true);
            Frames(1);

            Press(0.5f);
            Assert.Equal("A gate.", rig.text.text);
            Assert.False(special.specialCamera.activeSelf);
            Press(0.5f);
            Assert.Equal("It will not open.", rig.text.text);
            Assert.True(special.specialCamera.activeSelf);
            Assert.False(mainCamera.activeSelf);
            Assert.True(data.altarRoomDoorLocked);
            Assert.Equal("gate", rig.ui.GetComponent<AudioSource>().lastOneShot.name);
            Press(0.5f);
            Assert.False(special.specialCamera.activeSelf);
            Assert.True(mainCamera.activeSelf);
            Press(0.5f);
            Assert.False(rig.textBox.isActive);
            // Removes the gate collider, which sits at the same spot as the investigation point
            // placed next.
            Object.Destroy(go);

            var point = Ahead("InvestigatePointAlisa");
            Lines(point, "Nobody answers.", 0, 0);
            var investigate = point.AddComponent<InvestigationObject>();
            // Type 1 makes the player knock first. The assertions show the knock animation, a
            // hidden weapon slot, the zone retagged to NavPoint02 and no text yet.
            investigate.type = 1;
            investigate.myInvestigationZone = Make("Zone");
            point.SetActive(true);
            Engine.Run(0.5f);
            Press(0.1f);
            Assert.True(rig.anim.GetBool("KnockDoor"));
            Assert.False(rig.weapon.weaponSlot1.activeSelf);
            Assert.Equal("NavPoint02", investigate.myInvestigationZone.tag);
            Assert.False(rig.textBox.isActive);
            // After 3.1 seconds the weapon slot returns and only then does the line appear.
            Engine.Run(3.1f);
            Assert.True(rig.weapon.weaponSlot1.activeSelf);
            Assert.Equal("Nobody answers.", rig.text.text);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void AHiddenItemBecomesTakeableAtTheEndOfItsLinesAndTheLinesChangeOnceItIsGone()
        {
            var rig = Rig();
            var go = Ahead("DialogueCollider");
            var text = Lines(go, "A drawer.\nSomething inside!\nEmpty now.", 0, 1);
            var hidden = go.AddComponent<HiddenItem>();
            hidden.myItem = Make("Key");
            hidden.myItem.transform.position = new Vector3(3, 0, 3);
            var box = hidden.myItem.AddComponent<BoxCollider>();
            box.enabled = false;
            // Once the item is gone, the lines switch to index 2 only, which is "Empty now.".
            hidden.startLineEnd = 2;
            hidden.endLineEnd = 2;
            go.SetActive(true);
            Frames(1);

            Press(0.5f);
            Assert.False(box.enabled);
            // The key's collider is enabled, and activated set, when the dialogue reaches its last
            // line (endLine 1).
            Press(0.5f);
            Assert.Equal("Something inside!", rig.text.text);
            Assert.True(box.enabled);
            Assert.True(hidden.activated);
            // Closing the dialogue does not change the range while the item still exists.
            Press(0.5f);
            Assert.Equal(0, text.startLine);

            // Deactivating the key stands in for picking it up. One frame later the text range is
            // rewritten to 2..2.
            hidden.myItem.SetActive(false);
            Frames(1);
            Assert.Equal(2, text.startLine);
            Assert.Equal(2, text.endLine);
            Press(0.5f);
            Assert.Equal("Empty now.", rig.text.text);
            Assert.Empty(Debug.exceptions);
        }
    
        [Fact]
        public void EliseNoteShowsTheBookThroughItsCameraAndTakesItOnceClosed()
        {
            var rig = Rig();
            var data = ProgressManager.instance.data;
            var set = Make("RenderTextureSet", "RenderTextureSet");
            var inventory = set.AddComponent<InventoryItems>();
            inventory.enabled = false;
            // The inventory has 13 slots, and the test expects slot 12 to become active for the
            // wooden book.
            inventory.itemList = new GameObject[13];
            for (int i = 0; i < 13; i++) inventory.itemList[i] = Make("Slot" + i, active: false);
            // 446 generated lines make every index readable, so the asserted startLine 444 can be
            // checked directly.
            var lines = new string[446];
            for (int i = 0; i < lines.Length; i++) lines[i] = "Line " + i;

            var book = Make("RedBook", "Item", active: false);
            book.AddComponent<BoxCollider>();
            book.AddComponent<MeshRenderer>();
            Lines(book, "You take the book.", 0, 0);
            book.AddComponent<ItemIdentity>().WhatItem = ItemIdentity.ItemType.WoodenBook;
            // The book is placed away from the player, so it is only picked up through the note's
            // bookItem and not by a direct press.
            book.transform.position = new Vector3(3, 0, 3);
            book.SetActive(true);
            var go = Make("EliseNote", "Interactable", active: false);
            // The note lies 0.7 units below the player with a flat collider, unlike the wall-like
            // Ahead colliders.
            go.transform.position = new Vector3(0, -0.7f, 0);
            go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.3f);
            Lines(go, string.Join("\n", lines), 440, 441);
            var note = go.AddComponent<BookAndNote>();
            note.mainCamera = Make("Main Camera", "MainCamera");
            note.myCamera = Make("BookCamera", active: false);
            note.noteText = Make("NoteText", active: false);
            note.fadeAnim = rig.fade.GetComponent<Animator>();
            note.bookItem = book.transform;
            go.SetActive(true);
            Frames(1);

            // The book camera is already active on the first line, 440, unlike the generic note,
            // which switches on its next line.
            Press(0.5f);
            Assert.Equal("Line 440", rig.text.text);
            Assert.True(note.myCamera.activeSelf);
            Assert.False(note.mainCamera.activeSelf);
            Press(0.5f);
            Assert.True(note.noteText.activeSelf);
            Assert.True(rig.fade.GetComponent<Animator>().GetBool("Dimmed"));
            Press(0.5f);
            Assert.False(note.noteText.activeSelf);
            // One second after the overlay closes, the main camera is back and the book is marked
            // taken. The note's lines move to 444 onward, inventory slot 12 appears, and the
            // book's own line is shown.
            Engine.Run(1f);
            Assert.True(note.mainCamera.activeSelf);
            Assert.True(data.redWoodenBookTaken);
            Assert.Equal(444, go.GetComponent<ActivateTextAtLine>().startLine);
            Assert.True(inventory.itemList[12].activeSelf);
            Assert.Equal("You take the book.", rig.text.text);
            Assert.Empty(Debug.exceptions);
        }
    }
}
