/*
 * Drives the torso cog puzzle in the shared scene from PuzzleTest. Build wires the trigger
 * collider (dialogue, two cog objects, the interactor) and an inactive puzzle object (cursor, four
 * cogs, inner cogs and crank as spinners, rest and slot positions, buttons, chin, key, sounds).
 * Only the collider is switched on; the puzzle object is shown through the interactor. The first
 * test covers a misfit cog, the right layout, the crank opening the jaw and the key pickup. The
 * second covers a jammed crank and leaving the puzzle. The third starts with the done flag set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    public class PuzzleTorsoTests : PuzzleTest
    {
        /// <summary>
        /// The chin's local position after a successful crank. Build places the chin 0.03 short of
        /// it on z, so reaching it shows the jaw moved.
        /// </summary>
        static readonly Vector3 chinOpen = new Vector3(0.0015f, 0.227f, 0.946f);
        GameObject collider, puzzleGO;
        TorsoPuzzleInteract interactor;
        TorsoPuzzle torso;
        ActivateTextAtLine text;

        /// <summary>
        /// Rest (Bottom) and slot positions for i from 1 to 4, spaced 0.3 apart on z. For example,
        /// Bottom(2) is (1.143,-0.146,0.6) and Slot(2) is (0,0.2,0.6).
        /// </summary>
        static Vector3 Bottom(int i) => new Vector3(1.143f, -0.146f, 0.3f * i);
        static Vector3 Slot(int i) => new Vector3(0f, 0.2f, 0.3f * i);

        /// <summary>
        /// Each spinner carries a disabled RotateObject; the jam test reads the crank's enabled
        /// state and speed.
        /// </summary>
        Transform Spinner(string name)
        {
            var t = Make(name, parent: puzzleGO).transform;
            t.gameObject.AddComponent<RotateObject>().enabled = false;
            return t;
        }

        void Build()
        {
            // The collider stays inactive until the end so the interactor starts with every field
            // set. The third test sets the done flag before Build and expects it applied at
            // startup.
            collider = Make("TorsoPuzzleCollider", active: false);
            collider.AddComponent<BoxCollider>();
            text = Talk(collider, 232, 235);
            interactor = collider.AddComponent<TorsoPuzzleInteract>();
            interactor.cogs01 = Make("Cogs01", parent: collider);
            interactor.cogs02 = Make("Cogs02", parent: collider);
            // The second cogs' collider starts disabled; the asserts expect it enabled once the
            // puzzle is done.
            interactor.cogs02.AddComponent<BoxCollider>().enabled = false;
            interactor.pickUpKey = new AudioClip("pickUpKey", 1f);

            // Placed so a cog held over a slot sits at the height a bounced cog returns to, and the
            // key's slide out ends a short flight from the door it flies to.
            puzzleGO = interactor.thePuzzle = Make("TorsoPuzzle", active: false);
            puzzleGO.transform.position = new Vector3(38.373f, -3.960033f, 35.049f);
            torso = puzzleGO.AddComponent<TorsoPuzzle>();
            torso.interactor = interactor;
            torso.cursor = Make("Cursor", parent: puzzleGO).transform;
            torso.cogL = Spinner("CogL");
            torso.cogM = Spinner("CogM");
            torso.cogS = Spinner("CogS");
            torso.cogXS = Spinner("CogXS");
            torso.innerCog01 = Spinner("Inner01");
            torso.innerCog02 = Spinner("Inner02");
            torso.crank = Spinner("Crank");
            torso.bottom01 = Bottom(1); torso.bottom02 = Bottom(2); torso.bottom03 = Bottom(3); torso.bottom04 = Bottom(4);
            torso.slot01 = Slot(1); torso.slot02 = Slot(2); torso.slot03 = Slot(3); torso.slot04 = Slot(4);
            torso.cogButtonSet = Make("CogButtons", parent: puzzleGO);
            torso.bottomButton01 = Make("Bottom01", parent: torso.cogButtonSet);
            torso.bottomButton02 = Make("Bottom02", parent: torso.cogButtonSet);
            torso.bottomButton03 = Make("Bottom03", parent: torso.cogButtonSet);
            torso.bottomButton04 = Make("Bottom04", parent: torso.cogButtonSet);
            GameObject Upper(string name)
            {
                var go = Make(name, parent: torso.cogButtonSet);
                go.AddComponent<UnityEngine.UI.Button>();
                go.AddComponent<UIButton>().navDown = torso.bottomButton01;
                return go;
            }
            torso.upperButton01 = Upper("Upper01");
            torso.upperButton02 = Upper("Upper02");
            torso.upperButton03 = Upper("Upper03");
            torso.upperButton04 = Upper("Upper04");
            torso.moveCogsButton = Make("MoveCogs", parent: puzzleGO);
            torso.crankButton = Make("Crank", parent: puzzleGO);
            torso.exitButton = Make("Exit", parent: puzzleGO);
            torso.chinPiece = Make("Chin", parent: puzzleGO);
            torso.chinPiece.transform.localPosition = chinOpen - new Vector3(0, 0, 0.03f);
            torso.keyObject = Make("Key", parent: puzzleGO);
            torso.keyObject.transform.localPosition = new Vector3(0f, 0.8f, 1f);
            torso.crankAndGears = new AudioClip("crank", 5f);
            torso.JawMove = new AudioClip("jaw", 5f);
            torso.gearConnect = new AudioClip("gearConnect", 0.1f);
            torso.gearNoFit = new AudioClip("gearNoFit", 0.1f);
            torso.removeGear = new AudioClip("removeGear", 0.1f);
            torso.pickUpGear = new AudioClip("pickUpGear", 0.1f);
            torso.dropGear = new AudioClip("dropGear", 0.1f);
            torso.keyOutSound = new AudioClip("keyOut", 0.5f);
            torso.crankStuckSound = new AudioClip("crankStuck", 1f);
            collider.SetActive(true);
            Frames(1);
        }

        /// <summary>
        /// Selects the button, waits a frame for the selection to settle, then acts. The default
        /// 0.7 seconds covers a cog's move.
        /// </summary>
        void Press(GameObject button, float after = 0.7f)
        {
            EventSystem.current.SetSelectedGameObject(button);
            Frames(1);
            Action(after);
        }

        /// <summary>
        /// Null when the player UI has played no one-shot yet.
        /// </summary>
        string LastSound => playerUI.GetComponent<AudioSource>().lastOneShot?.name;

        [Fact]
        public void AFoulCogBouncesThenTheRightLayoutAndTheCrankOpenTheJawAndTheKeyIsTaken()
        {
            Scene();
            Build();
            // Activate, then three Actions through the opening. The asserts then expect the puzzle
            // shown, the main camera off, the game paused and the move-cogs button selected.
            interactor.Activate();
            Engine.Run(0.3f);
            Action();
            Action();
            Action();
            Assert.True(puzzleGO.activeSelf && !mainCamera.activeSelf && pauze.pauzed);
            Assert.Same(torso.moveCogsButton, EventSystem.current.currentSelectedGameObject);
            Action(0.2f);
            Assert.Equal(1, torso.guiDepth);

            // Picking from bottom 1 parents cogL to the cursor. Slot 1 rejects it with gearNoFit
            // and it stays held, and Cancel drops it back to bottom 1.
            Press(torso.bottomButton01, 0.2f);
            Assert.Same(torso.cursor, torso.cogL.parent);
            Press(torso.upperButton01, 1f);
            Assert.Contains(playerUI.GetComponent<AudioSource>().oneShots, c => c.name == "gearNoFit");
            Assert.Same(torso.cursor, torso.cogL.parent);
            Cancel(0.2f);
            Assert.True(torso.cogL.localPosition == torso.bottom01);
            Assert.Equal("dropGear", LastSound);

            // The layout bottom 4→slot 1, 2→2, 3→3, 1→4 should put cogXS in slot 1 and cogL in
            // slot 4.
            Press(torso.bottomButton04, 0.2f);
            Press(torso.upperButton01);
            Press(torso.bottomButton02, 0.2f);
            Press(torso.upperButton02);
            Press(torso.bottomButton03, 0.2f);
            Press(torso.upperButton03);
            Press(torso.bottomButton01, 0.2f);
            Press(torso.upperButton04);
            Assert.True(torso.cogL.localPosition == torso.slot04 && torso.cogXS.localPosition == torso.slot01);
            Cancel(0.2f);
            Assert.Equal(0, torso.guiDepth);

            // Cranking for 2.5 seconds should open the chin, move the dialogue to 236 and set
            // keyDestination to 3.
            Press(torso.crankButton, 2.5f);
            Assert.True(torso.chinPiece.transform.localPosition == chinOpen);
            Assert.Equal(236, text.startLine);
            Assert.Equal(3, torso.keyDestination);
            // The first Action takes the key while the game stays paused. The second sets the done
            // flag and unpauses.
            Action(0.5f);
            Assert.False(puzzleGO.activeSelf);
            Assert.True(mainCamera.activeSelf && !interactor.cogs01.activeSelf && interactor.cogs02.GetComponent<BoxCollider>().enabled);
            Assert.Equal("pickUpKey", LastSound);
            Assert.True(interactor.keyPick && pauze.pauzed);
            Assert.Equal("L240", shownText.text);
            Action(0.5f);
            Assert.True(ProgressManager.instance.data.torsoPuzzleDone);
            Assert.False(pauze.pauzed);
            Assert.Equal(240, text.startLine);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void CogSInTheFirstSlotJamsTheCrankAndLeavingPutsEveryCogBack()
        {
            Scene();
            Build();
            interactor.Activate();
            Engine.Run(0.3f);
            Action();
            Action();
            Action();
            Action(0.2f);
            // CogS goes from bottom 3 into slot 1.
            Press(torso.bottomButton03, 0.2f);
            Press(torso.upperButton01);
            Assert.True(torso.cogS.localPosition == torso.slot01);
            Cancel(0.2f);

            // After only 0.15 seconds the crank should be turning at -30. Cancel should stop it,
            // set the speed back to 30 and keep the crank button selected.
            EventSystem.current.SetSelectedGameObject(torso.crankButton);
            Frames(1);
            Action(0.15f);
            var crank = torso.crank.GetComponent<RotateObject>();
            Assert.True(crank.enabled);
            Assert.Equal(-30f, crank.speed);
            Cancel(0.1f);
            Assert.False(crank.enabled);
            Assert.Equal(30f, crank.speed);
            Assert.Same(torso.crankButton, EventSystem.current.currentSelectedGameObject);

            // Exit is called directly; every cog should return to its rest position, with bottom
            // button 3 visible again.
            torso.ExitButton();
            Engine.Run(0.3f);
            Assert.False(puzzleGO.activeSelf);
            Assert.True(torso.cogS.localPosition == torso.bottom03 && mainCamera.activeSelf && !pauze.pauzed);
            Assert.True(torso.bottomButton03.activeSelf);
            Assert.False(ProgressManager.instance.data.torsoPuzzleDone);
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void OnceDoneTheTorsoLeavesOnlyTheSecondCogsToClickOrItsLastLine()
        {
            Scene();
            // The flag is set before Build so the interactor sees it when it starts.
            ProgressManager.instance.data.torsoPuzzleDone = true;
            Build();
            Assert.False(interactor.cogs01.activeSelf);
            Assert.True(interactor.cogs02.GetComponent<BoxCollider>().enabled);
            Assert.False(collider.GetComponent<BoxCollider>().enabled);

            interactor.cogs02.SetActive(false);
            Frames(1);
            Assert.Equal((238, 238), (text.startLine, text.endLine));
            Assert.True(collider.GetComponent<BoxCollider>().enabled);
            Assert.Empty(Debug.exceptions);
        }
    }
}
