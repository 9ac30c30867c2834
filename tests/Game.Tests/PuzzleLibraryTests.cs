/*
 * Checks the library shelf puzzle by building its scene in Build, then driving it with simulated
 * key taps and timed engine runs while asserting book positions, saved puzzle state, cameras,
 * sounds and shown text. A book, or the main book, counts as pushed in when its local x equals
 * posIn and as standing out when its x is larger. SelectAndPush keeps its own copy of the cursor
 * in selected. The tests therefore rely on that copy matching the puzzle's cursor, and each push
 * list is ordered so the cursor only moves forward.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuzzleLibraryTests : PuzzleTest
    {
        /// <summary>
        /// Local x that every book is built at; the asserts read x == posIn as pushed in and x &gt;
        /// posIn as standing out.
        /// </summary>
        const float posIn = 0.0011f;
        GameObject shelf, collider;
        LibraryPuzzle library;
        ActivateTextAtLine interactorText;
        Transform[] books = new Transform[20];
        GameObject[] list;

        /// The shelf (a root named LibraryPuzzle, as Interaction and UseKeys find it) and the
        /// glass case collider the player faces.
        void Build()
        {
            // Twenty-eight inventory slots; the first test expects slot 12 to be hidden once the
            // wooden book is used.
            list = new GameObject[28];
            var items = Make("RenderTextureSet", "RenderTextureSet");
            for (int i = 0; i < list.Length; i++) list[i] = Make("Item" + i, parent: items);
            items.AddComponent<InventoryItems>().itemList = list;
            player.AddComponent<UseKeys>();

            // Built inactive, like the shelf, so every field is assigned before activation at the
            // end of Build runs the components' startup code.
            collider = Make("LibraryPuzzleCollider", active: false);
            collider.transform.position = new Vector3(0, 0, 0.9f);
            collider.AddComponent<BoxCollider>();
            // Keeps the returned text so the first test can see its line range change from 530–531
            // to 536–536 once the shelf is solved.
            interactorText = Talk(collider, 530, 531);
            var interactor = collider.AddComponent<GenericSpecialInteraction>();

            shelf = Make("LibraryPuzzle", active: false);
            shelf.transform.position = new Vector3(0, 5, 0);
            Talk(shelf, 543, 545);
            library = shelf.AddComponent<LibraryPuzzle>();
            library.interactor = interactor;
            library.gameCam = Make("GameCam", parent: shelf);
            library.puzzleCam = Make("PuzzleCam", parent: shelf, active: false);
            library.endCam = Make("EndCam", parent: shelf, active: false);
            library.mainBook = Make("MainBook", parent: shelf).transform;
            library.mainBook.localPosition = new Vector3(0.0015f, 0, 0);
            for (int i = 0; i < 20; i++)
            {
                books[i] = Make("Book" + i, parent: shelf).transform;
                // Books sit in a row along z, 0.001 apart by index: book 5 is at z 0.005 and book
                // 19 at z 0.019.
                books[i].localPosition = new Vector3(posIn, 0, 0.001f * i);
            }
            library.books = books;
            library.cursor = Make("Cursor", parent: shelf, active: false).transform;
            library.glowBit = Make("Glow", parent: shelf, active: false).transform;
            library.glowBit.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            library.outsideMiddleBookGraphics = Make("OutsideBook", parent: shelf).transform;
            library.keyAnim = Make("Key", parent: shelf).AddComponent<Animator>();
            library.takeKey = new AudioClip("takeKey", 1f);
            library.bookFall = new AudioClip("bookFall", 1f);
            library.bookOut = new AudioClip("bookOut", 1f);
            library.bookIn = new AudioClip("bookIn", 1f);
            library.booksMove = new AudioClip("booksMove", 0.2f);
            collider.SetActive(true);
            shelf.SetActive(true);
            Frames(1);
        }

        /// <summary>
        /// Mirror of the puzzle cursor, stepping 0, 1, …, 10, then -10, -9, …, -1 and back to 0,
        /// which is 21 positions; xUnit makes a fresh instance for each test, so it starts at 0.
        /// </summary>
        int selected;
        void SelectAndPush(int book)
        {
            // Taps right until the mirror reaches the target; from 9, two taps reach -10 (9 → 10 →
            // -10). A target outside -10…10 is never reached, so this loop would not end.
            while (selected != book)
            {
                Tap(KeyCode.RightArrow, 0.05f);
                selected = selected == 10 ? -10 : selected + 1;
            }
            Action(0.3f);
        }

        [Fact]
        public void TheWoodenBookStartsTheShelfAWrongPushIsUndoneByLeavingAndPushingAllBooksInDropsTheKeyBook()
        {
            Scene();
            Build();
            // The main book stays scaled to zero until the wooden book has been used.
            Assert.Equal(Vector3.zero, library.mainBook.localScale);
            player.GetComponent<UseKeys>().UseWoodenBook();
            Engine.Run(1.5f);
            Assert.Equal(1, ProgressManager.instance.data.libraryPuzzleState);
            Assert.True(library.puzzleCam.activeSelf && library.cursor.gameObject.activeSelf);
            Assert.False(list[12].activeSelf);
            // The starting layout has books 9 and 10 standing out.
            Assert.True(books[9].localPosition.x > posIn && books[10].localPosition.x > posIn);

            // With the cursor still at 0, this push is a wrong one: it brings the main book out
            // and book 9 in.
            Action(0.3f);
            Assert.True(library.mainBook.localPosition.x > posIn && books[9].localPosition.x == posIn);
            // Leaving the puzzle undoes the wrong push, putting the main book back in and book 9
            // out again.
            Cancel(0.4f);
            Assert.False(library.puzzleCam.activeSelf || pauze.pauzed);
            Assert.True(library.mainBook.localPosition.x == posIn && books[9].localPosition.x > posIn);

            // Re-enters the puzzle the way Interaction does: by calling Interact and then pausing.
            library.Interact();
            pauze.pauzeOn();
            Engine.Run(0.6f);
            // Fourteen pushes in cycle order starting from 0, so the mirror never has to wrap back
            // past its start; after them every book is in.
            foreach (var book in new[] { 1, 3, 4, 6, 7, 9, 10, -10, -9, -7, -6, -4, -3, -1 }) SelectAndPush(book);
            Assert.All(books, b => Assert.Equal(posIn, b.localPosition.x));
            Assert.Equal("bookOut", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Engine.Run(2f);
            Assert.Equal(2, ProgressManager.instance.data.libraryPuzzleState);
            Assert.True(library.endCam.activeSelf && !library.puzzleCam.activeSelf);

            Action();
            Action();
            Assert.Equal(1f, library.keyAnim.speed);
            // Forces the key animation past its end (normalized time 1.1) so that the next action
            // takes the key.
            library.keyAnim.SetStateInfo("KeyOut", normalizedTime: 1.1f);
            Action();
            Assert.Equal("L546", shownText.text);
            Assert.Equal("takeKey", playerUI.GetComponent<AudioSource>().lastOneShot.name);
            Assert.True(library.gameCam.activeSelf && !library.endCam.activeSelf);
            Action(0.7f);
            Assert.False(pauze.pauzed);
            Assert.Equal((536, 536), (interactorText.startLine, interactorText.endLine));
            Assert.Empty(Debug.exceptions);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void AStartedShelfLoadsInItsStartLayoutAndASolvedOneOnlyTalks(int state)
        {
            Scene();
            // Set before Build so that the puzzle reads the saved state when it starts.
            ProgressManager.instance.data.libraryPuzzleState = state;
            Build();
            library.Interact();
            Engine.Run(0.6f);
            if (state == 1)
            {
                Assert.True(library.mainBook.localPosition.x == posIn && books[0].localPosition.x == posIn);
                Assert.True(books[9].localPosition.x > posIn && books[10].localPosition.x > posIn);
                Assert.True(library.puzzleCam.activeSelf && library.cursor.gameObject.activeSelf);
            }
            else
            {
                Assert.Equal(Vector3.zero, library.outsideMiddleBookGraphics.localScale);
                Assert.Equal("L536", shownText.text);
                Assert.False(library.puzzleCam.activeSelf);
            }
            Assert.Empty(Debug.exceptions);
        }
    }
}
