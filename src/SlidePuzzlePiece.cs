/*
 * Records each puzzle piece's local start position on Awake, and snaps the piece back there every
 * frame while the parent SlidePuzzle has resetPieces set.
 */
using UnityEngine;

public class SlidePuzzlePiece : MonoBehaviour
{
    public Vector3 myStartLocation;
    private SlidePuzzle puzzle;

    private void Awake()
    {
        puzzle = GetComponentInParent<SlidePuzzle>();
        myStartLocation = gameObject.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (puzzle.resetPieces == true)
        {
            if (gameObject.transform.localPosition != myStartLocation)
            {
                gameObject.transform.localPosition = myStartLocation;
            }
        }
    }
}
