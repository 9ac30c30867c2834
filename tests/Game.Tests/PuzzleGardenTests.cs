/*
 * Tests the garden dial puzzle. Build wires a GardenPuzzle with game, puzzle and end cameras, an
 * arrow cursor, six dials, an apple animator, a key and sounds. Open starts the puzzle the way an
 * interaction would and steps through the dialogue, and Dial reads one dial's y angle rounded to
 * whole degrees. The first test checks that leaving undoes a turn and that a set of turns solves
 * the puzzle and hands over the key; the second checks that a solved garden only talks and that
 * its enemies are moved.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuzzleGardenTests : PuzzleTest
    {
        GardenPuzzle garden;
        ActivateTextAtLine text;
        /// <summary>
        /// Indexed 0 to 5 for Dial01 to Dial06.
        /// </summary>
        Transform[] dials = new Transform[6];

        void Build()
        {
            var root = Make("GardenPuzzle", active: false);
            text = Talk(root, 0, 0);
            garden = root.AddComponent<GardenPuzzle>();
            garden.gameCam = mainCamera;
            garden.puzzleCam = Make("PuzzleCam", parent: root, active: false);
            garden.endCam = Make("EndCam", parent: root, active: false);
            garden.arrowsCursor = Make("Arrows", parent: root, active: false).transform;
            for (int i = 0; i < 6; i++) dials[i] = Make("Dial0" + (i + 1), parent: root).transform;
            garden.dial01 = dials[0]; garden.dial02 = dials[1]; garden.dial03 = dials[2];
            garden.dial04 = dials[3]; garden.dial05 = dials[4]; garden.dial06 = dials[5];
            garden.appleAnim = Make("Apple", parent: root).AddComponent<Animator>();
            garden.appleKey = Make("AppleKey", parent: root).transform;
            garden.appleKey.localPosition = new Vector3(0f, 0.376f, 0.5f);
            garden.takeKey = new AudioClip("takeKey", 1f);
            garden.moveDialSound = new AudioClip("moveDial", 0.1f);
            garden.appleOpenSound = new AudioClip("appleOpen", 1f);
            garden.unlockSound = new AudioClip("unlock", 1f);
            root.SetActive(true);
            Frames(1);
        }

        /// What Interaction does at the garden puzzle, then the dialogue up to the dials.
        void Open()
        {
            pauze.pauzeOn();
            GameObject.Find("/GardenPuzzle").GetComponent<GardenPuzzle>().ActivatePuzzle();
            Engine.Run(0.3f);
            Action();
            Action();
            Action();
        }

        /// <summary>
        /// Rounded so that tiny float error in the reported angle does not break exact comparisons.
        /// </summary>
        float Dial(int i) => Mathf.Round(dials[i].localEulerAngles.y);

        [Fact]
        public void ALeftDialIsUndoneByLeavingThenThreeTurnsOpenTheAppleAndTheKeyIsTaken()
        {
            Scene();
            Build();
            Open();
            Assert.True(garden.puzzleActive && garden.puzzleCam.activeSelf && garden.arrowsCursor.gameObject.activeSelf);
            Tap(KeyCode.LeftArrow, 0.5f);
            // A left turn on the first dial moves it to 60 and also turns dials 5 and 6 to 300, so
            // one move changes linked dials.
            Assert.Equal((60f, 300f, 300f), (Dial(0), Dial(4), Dial(5)));
            Cancel(0.3f);
            Assert.False(garden.puzzleActive || garden.puzzleCam.activeSelf);
            // Leaving the puzzle puts the first dial back at 0.
            Assert.Equal(0f, Dial(0));
            Assert.Equal("L532", shownText.text);
            Action();

            Open();
            // Up moves the cursor between dials; these seven taps end the puzzle with the angles
            // checked below.
            Tap(KeyCode.UpArrow, 0.1f);
            Tap(KeyCode.UpArrow, 0.1f);
            Tap(KeyCode.LeftArrow, 0.5f);
            Tap(KeyCode.UpArrow, 0.1f);
            Tap(KeyCode.LeftArrow, 0.5f);
            Tap(KeyCode.UpArrow, 0.1f);
            Tap(KeyCode.RightArrow, 0.5f);
            Assert.Equal(new[] { 60f, 300f, 60f, 120f, 300f, 0f }, new[] { Dial(0), Dial(1), Dial(2), Dial(3), Dial(4), Dial(5) });
            Assert.False(garden.puzzleActive);
            Assert.Equal("unlock", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.Equal("L534", shownText.text);

            Action(3.2f);
            Assert.True(garden.endCam.activeSelf && garden.appleAnim.GetBool("Open"));
            // The key moves from z 0.5 to 0.643 as the apple opens.
            Assert.True(garden.appleKey.localPosition == new Vector3(0f, 0.376f, 0.643f));
            Action();
            Assert.True(ProgressManager.instance.data.gardenPuzzleDone);
            Assert.True(mainCamera.activeSelf && !garden.endCam.activeSelf);
            Assert.Equal("L538", shownText.text);
            Action(0.8f);
            Assert.False(pauze.pauzed);
            Assert.Equal((536, 536), (text.startLine, text.endLine));
            Assert.Empty(Debug.exceptions);
        }

        [Fact]
        public void AfterThePuzzleTheGardenOnlyTalksAndItsEnemiesWaitAtTheirNewPlaces()
        {
            Scene();
            // Set before the spawner and the puzzle are built, so both start in their solved-state
            // setup.
            ProgressManager.instance.data.gardenPuzzleDone = true;
            var spawner = Make("GardenEnemySpawn", active: false);
            var spawn = spawner.AddComponent<GardenEnemySpawn>();
            spawn.afterGardenPuzzle = true;
            spawn.enemiesToSpawn = new[] { Make("Enemy1"), Make("Enemy2") };
            spawn.triggerCol = Make("Trigger", active: false);
            spawner.SetActive(true);
            Build();
            Assert.True(spawn.enemiesToSpawn[0].transform.position == new Vector3(-15.78f, -4.244f, -6.311f));
            Assert.True(spawn.enemiesToSpawn[1].transform.position == new Vector3(-15.805f, -4.244f, 2.182f));
            Assert.True(spawn.triggerCol.activeSelf);

            Open();
            // Open now leaves the puzzle off and only the dialogue runs.
            Assert.False(garden.puzzleActive || garden.puzzleCam.activeSelf);
            Assert.Equal((536, 536), (text.startLine, text.endLine));
            Assert.Empty(Debug.exceptions);
        }
    }
}
