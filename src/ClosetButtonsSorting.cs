/*
 * Lays out three columns of closet buttons ("slots") into up to three pages each, then keeps the
 * right page of each slot visible. ResetButtonList empties the page lists, and RefreshList fills
 * them from the active buttons, placing each button, giving it a row background and parenting it
 * under its page object. SetNavigation then links the listed buttons for directional input, so it
 * must run after RefreshList. Every frame, Update switches buttons on or off from ProgressManager
 * flags and shows one page per slot. The next/previous handlers change a slot's page index and
 * select a button on the new page after a short delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// State is shared across methods only through the public lists, page indexes and counter, so the
/// three layout methods depend on being called in reset, refresh, navigation order.
/// </summary>
public class ClosetButtonsSorting : MonoBehaviour {
	/// <summary>
	/// Candidate buttons for each slot, in display order. RefreshList considers only those that are
	/// active, and SetButtonsActive toggles entries from index 1 upward, leaving index 0 as set
	/// elsewhere.
	/// </summary>
	public GameObject[] buttonsSlot01;
	public GameObject[] buttonsSlot02;
	public GameObject[] buttonsSlot03;

	/// <summary>
	/// Page-1 contents per slot, in row order. Once a slot overflows, index 5 of its page-1 list
	/// holds that slot's next-page button.
	/// </summary>
	public List<GameObject> buttonsCurrentSlot01 = new List<GameObject>();
	public List<GameObject> buttonsCurrentSlot02 = new List<GameObject>();
	public List<GameObject> buttonsCurrentSlot03 = new List<GameObject>();

	/// <summary>
	/// Page-2 contents per slot. After an overflow, index 0 holds the previous-page button and
	/// index 1 holds the button moved off page 1.
	/// </summary>
	public List<GameObject> buttonsCurrentSlot01_2 = new List<GameObject>();
	public List<GameObject> buttonsCurrentSlot02_2 = new List<GameObject>();
	public List<GameObject> buttonsCurrentSlot03_2 = new List<GameObject>();

	/// <summary>
	/// Page-3 contents per slot, built the same way as page 2 when page 2 overflows.
	/// </summary>
	public List<GameObject> buttonsCurrentSlot01_3 = new List<GameObject>();
	public List<GameObject> buttonsCurrentSlot02_3 = new List<GameObject>();
	public List<GameObject> buttonsCurrentSlot03_3 = new List<GameObject>();

	/// <summary>
	/// Per-slot buttons that move to the next page. The plain names belong to page 1 and the _2
	/// names to page 2. Each is activated only when its page first overflows.
	/// </summary>
	public GameObject buttonNextPage01;
	public GameObject buttonNextPage02;
	public GameObject buttonNextPage01_2;
	public GameObject buttonNextPage02_2;
	public GameObject buttonNextPage03;
	public GameObject buttonNextPage03_2;

	/// <summary>
	/// Per-slot buttons that move back a page. Each is placed at the top cell of the page it leads
	/// back from.
	/// </summary>
	public GameObject buttonPreviousPage01;
	public GameObject buttonPreviousPage02;
	public GameObject buttonPreviousPage01_2;
	public GameObject buttonPreviousPage02_2;
	public GameObject buttonPreviousPage03;
	public GameObject buttonPreviousPage03_2;

	/// <summary>
	/// Shared loop index for SetNavigation. It is reset to 0 before each list, so each pass reads
	/// it as the row position within that list.
	/// </summary>
	public int counter;

	/// <summary>
	/// Highlight backgrounds per slot, indexed by row position (Count-1 of the page list at
	/// insertion). Pages 1 to 3 of a slot reuse the same objects, so rows 0 to 5 need at least six
	/// entries.
	/// </summary>
	public GameObject[] slot01Backgrounds;
	public GameObject[] slot02Backgrounds;
	public GameObject[] slot03Backgrounds;

	/// <summary>
	/// Page currently shown for each slot. Update acts only on 0, 1 and 2, and the next/previous
	/// handlers change these values without bounds checks.
	/// </summary>
	public int slot01Page = 0;
	public int slot02Page = 0;
	public int slot03Page = 0;
	/// <summary>
	/// Nine page containers, in the order slot 1 pages 1 to 3, slot 2 pages 1 to 3, then slot 3
	/// pages 1 to 3. Page p of slot s is pages[(s-1)*3 + p-1].
	/// </summary>
	public GameObject[] pages;
	/// <summary>
	/// Button that SelectDelay selects; the next/previous handlers set it before starting the
	/// coroutine.
	/// </summary>
	private GameObject myButton;

	/// <summary>
	/// Runs each frame. Any page index outside 0 to 2 leaves that slot's pages exactly as they
	/// were.
	/// </summary>
	void Update () {
		// Visibility is refreshed before the page switch, but RefreshList is not called here, so
		// buttons switched on this frame appear in the page lists only after the next RefreshList.
		SetButtonsActive();

		// Exactly one of pages[0..2] stays active for slot 1. Each SetActive call is guarded by
		// activeSelf, so a page is touched only when its state must change.
		if (slot01Page == 0) {
			if(!pages[0].activeSelf){
				pages[0].SetActive(true);
			}
			if(pages[1].activeSelf){
				pages[1].SetActive(false);
			}
			if(pages[2].activeSelf){
				pages[2].SetActive(false);
			}
		} else if(slot01Page == 1) {
			if(!pages[1].activeSelf){
				pages[1].SetActive(true);
			}
			if(pages[0].activeSelf){
				pages[0].SetActive(false);
			}
			if(pages[2].activeSelf){
				pages[2].SetActive(false);
			}
		} else if(slot01Page == 2) {
			if(pages[1].activeSelf){
				pages[1].SetActive(false);
			}
			if(pages[0].activeSelf){
				pages[0].SetActive(false);
			}
			if(!pages[2].activeSelf){
				pages[2].SetActive(true);
			}
		}

		// Same switch for slot 2, using pages[3..5].
		if (slot02Page == 0) {
			if(!pages[3].activeSelf){
				pages[3].SetActive(true);
			}
			if(pages[4].activeSelf){
				pages[4].SetActive(false);
			}
			if(pages[5].activeSelf){
				pages[5].SetActive(false);
			}
		} else if(slot02Page == 1) {
			if(!pages[4].activeSelf){
				pages[4].SetActive(true);
			}
			if(pages[3].activeSelf){
				pages[3].SetActive(false);
			}
			if(pages[5].activeSelf){
				pages[5].SetActive(false);
			}
		} else if(slot02Page == 2) {
			if(pages[4].activeSelf){
				pages[4].SetActive(false);
			}
			if(pages[3].activeSelf){
				pages[3].SetActive(false);
			}
			if(!pages[5].activeSelf){
				pages[5].SetActive(true);
			}
		}
		
		// Same switch for slot 3, using pages[6..8].
		if (slot03Page == 0) {
			if(!pages[6].activeSelf){
				pages[6].SetActive(true);
			}
			if(pages[7].activeSelf){
				pages[7].SetActive(false);
			}
			if(pages[8].activeSelf){
				pages[8].SetActive(false);
			}
		} else if(slot03Page == 1) {
			if(pages[6].activeSelf){
				pages[6].SetActive(false);
			}
			if(!pages[7].activeSelf){
				pages[7].SetActive(true);
			}
			if(pages[8].activeSelf){
				pages[8].SetActive(false);
			}
		} else if(slot03Page == 2) {
			if(pages[6].activeSelf){
				pages[6].SetActive(false);
			}
			if(pages[7].activeSelf){
				pages[7].SetActive(false);
			}
			if(!pages[8].activeSelf){
				pages[8].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Only buttonsCurrentSlot01 is cleared inside this method. The other eight lists keep earlier
	/// contents unless ResetButtonList ran first, and new buttons are appended after them. The
	/// next/previous buttons are activated here on overflow but never deactivated.
	/// </summary>
	public void RefreshList () {
		print ("Refreshing list");
		
		// SORT SLOT 01
		
		buttonsCurrentSlot01.Clear();
		
		// Buttons are consumed in array order, so array position decides page and row. A page
		// fills to six entries before the next one starts.
		foreach (GameObject button in buttonsSlot01) {
			// Inactive buttons are skipped entirely for slots 1 and 2. They keep their old
			// position and are not listed.
			if(button.activeSelf){
				// Page 1 takes buttons while it has at most five before the add, so it can reach
				// six. Row y is 189.8 - 72.2*(n-1) for the n-th entry: the 3rd button lands at
				// 45.4 and the 6th at -171.2.
				if(buttonsCurrentSlot01.Count <= 5 && buttonsCurrentSlot01_2.Count == 0 && buttonsCurrentSlot01_3.Count == 0){
					buttonsCurrentSlot01.Add(button);
					// x is set to 165.7 and z to -1 for every slot 1 and 2 button. The first entry
					// stays at the top, y 189.8.
					button.transform.localPosition = new Vector3(165.7f, 189.8f, -1);
					
					if(buttonsCurrentSlot01.Count > 1){
						button.transform.localPosition = new Vector3(165.7f, button.transform.localPosition.y - 72.2f*(buttonsCurrentSlot01.Count-1), -1);
					}
					
					// The background index equals the row index, so the first button gets
					// slot01Backgrounds[0] and the sixth gets slot01Backgrounds[5].
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[buttonsCurrentSlot01.Count-1];
				}else if(buttonsCurrentSlot01.Count == 6 && buttonsCurrentSlot01_2.Count == 0 && buttonsCurrentSlot01_3.Count == 0){
					// A seventh active button arrives while page 1 is full and page 2 is empty.
					// The sixth button moves to page 2, the next-page button takes its row on page
					// 1, and page 2 starts with the previous-page button.
					buttonNextPage01.SetActive(true);
					// The next-page button copies the sixth button's local position before that
					// button is moved, which makes it the last row of page 1.
					buttonNextPage01.transform.localPosition = new Vector3(buttonsCurrentSlot01[5].transform.localPosition.x, buttonsCurrentSlot01[5].transform.localPosition.y, buttonsCurrentSlot01[5].transform.localPosition.z);
					buttonNextPage01.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[5];
					buttonPreviousPage01.SetActive(true);
					// The previous-page button sits at the top row of page 2 with background 0.
					buttonPreviousPage01.transform.localPosition = new Vector3(165.7f, 189.8f, -1);
					buttonPreviousPage01.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[0];
					
					// Order matters here: the previous-page button must be added first so that the
					// moved sixth button becomes index 1 of page 2.
					buttonsCurrentSlot01_2.Add(buttonPreviousPage01);
					buttonsCurrentSlot01_2.Add(buttonsCurrentSlot01[5]);
					// Remove matches by value and drops the first occurrence, which shrinks page 1
					// to five entries.
					buttonsCurrentSlot01.Remove(buttonsCurrentSlot01[5]);
					
					// 117.6 equals 189.8 - 72.2, the second row, matching background index 1.
					buttonsCurrentSlot01_2[1].transform.localPosition = new Vector3(165.7f, 117.6f,-1);
					buttonsCurrentSlot01_2[1].GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[1];

					// The next-page button becomes index 5 of page 1, bringing it back to six
					// entries. Because page 2 is no longer empty, the first two branches stay
					// closed for every later button.
					buttonsCurrentSlot01.Add(buttonNextPage01);
					
					buttonsCurrentSlot01_2.Add(button);
					
					// The triggering button is the third entry of page 2, so y = 189.8 - 72.2*2 =
					// 45.4 and its background index is 2.
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot01_2.Count-1), -1);
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[buttonsCurrentSlot01_2.Count-1];
				}else if(buttonsCurrentSlot01_2.Count > 1 && buttonsCurrentSlot01_2.Count <= 5){
					buttonsCurrentSlot01_2.Add(button);
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot01_2.Count-1), -1);
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[buttonsCurrentSlot01_2.Count-1];
				} else if(buttonsCurrentSlot01_2.Count == 6 && buttonsCurrentSlot01_3.Count == 0){
					// Page 2 overflow repeats the page-1 overflow one level down. The sixth entry
					// of page 2 moves to page 3, and page 2's next-page button takes its row.
					buttonNextPage01_2.SetActive(true);
					buttonNextPage01_2.transform.localPosition = new Vector3(buttonsCurrentSlot01_2[5].transform.localPosition.x, buttonsCurrentSlot01_2[5].transform.localPosition.y, buttonsCurrentSlot01_2[5].transform.localPosition.z);
					buttonNextPage01_2.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[5];
					buttonPreviousPage01_2.SetActive(true);
					buttonPreviousPage01_2.transform.localPosition = new Vector3(165.7f, 189.8f, -1);
					buttonPreviousPage01_2.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[0];
					
					buttonsCurrentSlot01_3.Add(buttonPreviousPage01_2);
					buttonsCurrentSlot01_3.Add(buttonsCurrentSlot01_2[5]);
					buttonsCurrentSlot01_2.Remove(buttonsCurrentSlot01_2[5]);
					
					buttonsCurrentSlot01_3[1].transform.localPosition = new Vector3(165.7f, 117.6f,-1);
					buttonsCurrentSlot01_3[1].GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[1];

					buttonsCurrentSlot01_2.Add(buttonNextPage01_2);
					
					buttonsCurrentSlot01_3.Add(button);
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[buttonsCurrentSlot01_3.Count-1];
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot01_3.Count-1), -1);
				} else if(buttonsCurrentSlot01_3.Count > 1){
					// Page 3 has no upper bound here. Every further active button takes the next
					// row and the next background index, Count-1.
					buttonsCurrentSlot01_3.Add(button);
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot01_3.Count-1), -1);
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot01Backgrounds[buttonsCurrentSlot01_3.Count-1];
				}
			}
		}
		
		print ("Sort slot 1 Complete");
		
		// SORT SLOT 02
		
		foreach (GameObject button in buttonsSlot02) {
			if(button.activeSelf){
				// Slot 2 follows the same six-per-page vertical layout and overflow steps as slot
				// 1, using the slot-2 lists, backgrounds and next/previous buttons.
				if(buttonsCurrentSlot02.Count <= 5 && buttonsCurrentSlot02_2.Count == 0 && buttonsCurrentSlot02_3.Count == 0){
					buttonsCurrentSlot02.Add(button);
					button.transform.localPosition = new Vector3(165.7f, 189.8f, -1);
					
					if(buttonsCurrentSlot02.Count > 1){
						button.transform.localPosition = new Vector3(165.7f, button.transform.localPosition.y - 72.2f*(buttonsCurrentSlot02.Count-1), -1);
					}
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[buttonsCurrentSlot02.Count-1];
				}else if(buttonsCurrentSlot02.Count == 6 && buttonsCurrentSlot02_2.Count == 0 && buttonsCurrentSlot02_3.Count == 0){
					// Same overflow handling as slot 1; only the order of the background and
					// position assignments differs.
					buttonNextPage02.SetActive(true);
					buttonNextPage02.transform.localPosition = new Vector3(buttonsCurrentSlot02[5].transform.localPosition.x, buttonsCurrentSlot02[5].transform.localPosition.y, buttonsCurrentSlot02[5].transform.localPosition.z);
					buttonNextPage02.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[5];

					buttonPreviousPage02.SetActive(true);
					buttonPreviousPage02.transform.localPosition = new Vector3(165.7f, 189.8f, -1);
					buttonPreviousPage02.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[0];
					
					buttonsCurrentSlot02_2.Add(buttonPreviousPage02);
					buttonsCurrentSlot02_2.Add(buttonsCurrentSlot02[5]);
					buttonsCurrentSlot02.Remove(buttonsCurrentSlot02[5]);
					
					buttonsCurrentSlot02_2[1].transform.localPosition = new Vector3(165.7f, 117.6f,-1);
					buttonsCurrentSlot02_2[1].GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[1];

					buttonsCurrentSlot02.Add(buttonNextPage02);
					
					buttonsCurrentSlot02_2.Add(button);

					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[buttonsCurrentSlot02_2.Count-1];
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot02_2.Count-1), -1);
				}else if(buttonsCurrentSlot02_2.Count > 1 && buttonsCurrentSlot02_2.Count <= 5){
					buttonsCurrentSlot02_2.Add(button);
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot02_2.Count-1), -1);
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[buttonsCurrentSlot02_2.Count-1];
				}else if(buttonsCurrentSlot02_2.Count == 6 && buttonsCurrentSlot02_3.Count == 0){
					buttonNextPage02_2.SetActive(true);
					buttonNextPage02_2.transform.localPosition = new Vector3(buttonsCurrentSlot02_2[5].transform.localPosition.x, buttonsCurrentSlot02_2[5].transform.localPosition.y, buttonsCurrentSlot02_2[5].transform.localPosition.z);
					buttonNextPage02_2.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[5];

					buttonPreviousPage02_2.SetActive(true);
					buttonPreviousPage02_2.transform.localPosition = new Vector3(165.7f, 189.8f, -1);
					buttonPreviousPage02_2.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[0];
					
					buttonsCurrentSlot02_3.Add(buttonPreviousPage02_2);
					buttonsCurrentSlot02_3.Add(buttonsCurrentSlot02_2[5]);
					buttonsCurrentSlot02_2.Remove(buttonsCurrentSlot02_2[5]);
					
					buttonsCurrentSlot02_3[1].transform.localPosition = new Vector3(165.7f, 117.6f,-1);
					buttonsCurrentSlot02_3[1].GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[1];
					
					buttonsCurrentSlot02_2.Add(buttonNextPage02_2);
					
					buttonsCurrentSlot02_3.Add(button);
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[buttonsCurrentSlot02_3.Count-1];
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot02_3.Count-1), -1);
				} else if(buttonsCurrentSlot02_3.Count > 1){
					buttonsCurrentSlot02_3.Add(button);
					button.transform.localPosition = new Vector3(165.7f, 189.8f - 72.2f*(buttonsCurrentSlot02_3.Count-1), -1);
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot02Backgrounds[buttonsCurrentSlot02_3.Count-1];
				}
			}
		}
		
		print ("Sort slot 2 Complete");
		
		// SORT SLOT 03
		
		foreach (GameObject button in buttonsSlot03) {
			// Slot 3 uses a two-column, three-row grid. The branches below only fill lists and
			// backgrounds; positions are set afterwards from the list counts.
			if(button.activeSelf){
				// No position is set here; the count-based block after the branches places the
				// button.
				if(buttonsCurrentSlot03.Count <= 5 && buttonsCurrentSlot03_2.Count == 0 && buttonsCurrentSlot03_3.Count == 0){
					buttonsCurrentSlot03.Add(button);
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[buttonsCurrentSlot03.Count-1];
				}else if(buttonsCurrentSlot03.Count == 6 && buttonsCurrentSlot03_2.Count == 0 && buttonsCurrentSlot03_3.Count == 0){
					// Slot-3 overflow follows the same list steps as slots 1 and 2, but positions
					// are fixed grid cells instead of copied ones.
					buttonNextPage03.SetActive(true);
					buttonNextPage03.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[5];

					buttonPreviousPage03.SetActive(true);
					buttonPreviousPage03.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[0];
					
					buttonsCurrentSlot03_2.Add(buttonPreviousPage03);
					buttonsCurrentSlot03_2.Add(buttonsCurrentSlot03[5]);
					buttonsCurrentSlot03.Remove(buttonsCurrentSlot03[5]);
					
					buttonsCurrentSlot03_2[1].GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[1];
					
					buttonsCurrentSlot03.Add(buttonNextPage03);
					
					// Grid cells: index 0 (87,145), 1 (233,145), 2 (87,0), 3 (233,0), 4 (87,-145),
					// 5 (233,-145). The next-page button takes cell 5, the previous-page button
					// cell 0, and the moved button cell 1.
					buttonNextPage03.transform.localPosition = new Vector3(233f, -145f, -1);
					buttonPreviousPage03.transform.localPosition = new Vector3(87f, 145f, -1);
					buttonsCurrentSlot03_2[1].transform.localPosition = new Vector3(233f, 145f, -1);
					
					buttonsCurrentSlot03_2.Add(button);
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[buttonsCurrentSlot03_2.Count-1];
				}else if(buttonsCurrentSlot03_2.Count > 2 && buttonsCurrentSlot03_2.Count <= 5){
					// This threshold is greater than 2 rather than the greater than 1 used by
					// slots 1 and 2, since a slot-3 page 2 starts with three entries after the
					// overflow. Each added button therefore fills cells 3 to 5.
					buttonsCurrentSlot03_2.Add(button);
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[buttonsCurrentSlot03_2.Count-1];
				} else if(buttonsCurrentSlot03_2.Count == 6 && buttonsCurrentSlot03_3.Count == 0){
					// Page 2 overflow to page 3 for slot 3, mirroring the page-1 overflow and the
					// same fixed cells.
					buttonNextPage03_2.SetActive(true);
					buttonNextPage03_2.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[5];
					buttonPreviousPage03_2.SetActive(true);
					buttonPreviousPage03_2.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[0];
					
					buttonsCurrentSlot03_3.Add(buttonPreviousPage03_2);
					buttonsCurrentSlot03_3.Add(buttonsCurrentSlot03_2[5]);
					buttonsCurrentSlot03_2.Remove(buttonsCurrentSlot03_2[5]);
					
					buttonsCurrentSlot03_3[1].GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[1];

					buttonsCurrentSlot03_2.Add(buttonNextPage03_2);
					
					buttonNextPage03_2.transform.localPosition = new Vector3(233f, -145f, -1);
					buttonPreviousPage03_2.transform.localPosition = new Vector3(87f, 145, -1);
					buttonsCurrentSlot03_3[1].transform.localPosition = new Vector3(233f, 145f, -1);

					buttonsCurrentSlot03_3.Add(button);
					
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[buttonsCurrentSlot03_3.Count-1];
				} else if(buttonsCurrentSlot03_3.Count > 2){
					// Page 3 has no upper bound, but the position block below assigns cells only
					// for counts 3 to 6.
					buttonsCurrentSlot03_3.Add(button);
					button.GetComponent<ButtonSelected>().myHighlightedBackground = slot03Backgrounds[buttonsCurrentSlot03_3.Count-1];
				}
			}
			
			// This block runs for every button in buttonsSlot03, including inactive ones. An
			// inactive button is moved to the cell matching the current list counts, and one seen
			// before any active button keeps its position.
			if (buttonsCurrentSlot03.Count == 1) {
				button.transform.localPosition = new Vector3(87f, 145f, -1);
			}
			if (buttonsCurrentSlot03.Count == 2) {
				button.transform.localPosition = new Vector3(233f, 145f, -1);
			}
			if (buttonsCurrentSlot03.Count == 3) {
				button.transform.localPosition = new Vector3(87f, 0f, -1);
			}
			if (buttonsCurrentSlot03.Count == 4) {
				button.transform.localPosition = new Vector3(233f, 0f, -1);
			}
			if (buttonsCurrentSlot03.Count == 5) {
				button.transform.localPosition = new Vector3(87f, -145f, -1);
			}
			// Cell 5 goes to the sixth page-1 button only while page 2 is empty. After an
			// overflow, page 1 stays at six entries, so none of the page-1 checks fire again.
			if (buttonsCurrentSlot03.Count == 6 && buttonsCurrentSlot03_2.Count == 0) {
				button.transform.localPosition = new Vector3(233f, -145f, -1);
			}
			
			// Right after an overflow, page 2 has three entries, so the triggering button lands at
			// (87,0), the third cell. Page-2 checks stop firing once page 2 also holds six
			// entries.
			if (buttonsCurrentSlot03_2.Count == 3) {
				button.transform.localPosition = new Vector3(87f, 0f, -1);
			}
			if (buttonsCurrentSlot03_2.Count == 4) {
				button.transform.localPosition = new Vector3(233f, 0f, -1);
			}
			if (buttonsCurrentSlot03_2.Count == 5) {
				button.transform.localPosition = new Vector3(87f, -145f, -1);
			}
			if (buttonsCurrentSlot03_2.Count == 6 && buttonsCurrentSlot03_3.Count == 0) {
				button.transform.localPosition = new Vector3(233f, -145f, -1);
			}
			
			// Page-3 cells mirror page 2. The check for six has no further guard because no fourth
			// page exists.
			if (buttonsCurrentSlot03_3.Count == 3) {
				button.transform.localPosition = new Vector3(87f, 0f, -1);
			}
			if (buttonsCurrentSlot03_3.Count == 4) {
				button.transform.localPosition = new Vector3(233f, 0f, -1);
			}
			if (buttonsCurrentSlot03_3.Count == 5) {
				button.transform.localPosition = new Vector3(87f, -145f, -1);
			}
			if (buttonsCurrentSlot03_3.Count == 6) {
				button.transform.localPosition = new Vector3(233f, -145f, -1);
			}
		}
		print ("Sort all buttons correct");
		
		// Each list is reparented to its page object: slot 1 to pages 0 to 2, slot 2 to pages 3 to
		// 5, slot 3 to pages 6 to 8. SetParent with one argument keeps each button's world
		// position, and Update hides or shows these pages as whole units.
		foreach (GameObject button in buttonsCurrentSlot01){
			button.transform.SetParent(pages[0].transform);
		}
		// These Count guards are not required for correctness, because a foreach over an empty
		// list does nothing.
		if(buttonsCurrentSlot01_2.Count > 0){
			foreach (GameObject button in buttonsCurrentSlot01_2){
				button.transform.SetParent(pages[1].transform);
			}
		}
		if(buttonsCurrentSlot01_3.Count > 0){
			foreach (GameObject button in buttonsCurrentSlot01_3){
				button.transform.SetParent(pages[2].transform);
			}
		}
		foreach (GameObject button in buttonsCurrentSlot02){
			button.transform.SetParent(pages[3].transform);
		}
		if(buttonsCurrentSlot02_2.Count > 0){
			foreach (GameObject button in buttonsCurrentSlot02_2){
				button.transform.SetParent(pages[4].transform);
			}
		}
		if(buttonsCurrentSlot02_3.Count > 0){
			foreach (GameObject button in buttonsCurrentSlot02_3){
				button.transform.SetParent(pages[5].transform);
			}
		}
		foreach (GameObject button in buttonsCurrentSlot03){
			button.transform.SetParent(pages[6].transform);
		}
		if(buttonsCurrentSlot03_2.Count > 0){
			foreach (GameObject button in buttonsCurrentSlot03_2){
				button.transform.SetParent(pages[7].transform);
			}
		}
		if(buttonsCurrentSlot03_3.Count > 0){
			foreach (GameObject button in buttonsCurrentSlot03_3){
				button.transform.SetParent(pages[8].transform);
			}
		}
		
		print ("Page parents set");
	}
	
	/// <summary>
	/// Links each listed button to its neighbours through the UIButton nav fields. It reads the
	/// lists built by RefreshList, so it must run after it. Links are only assigned, never cleared,
	/// so a direction whose condition fails keeps any value set before.
	/// </summary>
	public void SetNavigation () {
		print("Set Navigation");
		// counter tracks the row index of the current button because foreach gives no index.
		counter = 0;
		
		// SET NAVIGATION SLOT01 PAGE 1
		
		foreach (GameObject button in buttonsCurrentSlot01) {
			// Slot-1 pages form a vertical chain: each row after the first points up to the one
			// before it, and each row points down to the next one if it exists. With four entries,
			// row 0 goes down to 1, row 1 goes up to 0 and down to 2, row 2 goes up to 1 and down
			// to 3, and row 3 only goes up to 2.
			if (counter != 0) {
				button.GetComponent<UIButton>().navUp = buttonsCurrentSlot01[counter - 1];
				// counter != 5 caps down-links at row 4 to row 5, and Count - 1 > counter stops
				// the last row from reading past the end.
				if (counter != 5 && buttonsCurrentSlot01.Count - 1 > counter) {
					button.GetComponent<UIButton>().navDown = buttonsCurrentSlot01[counter + 1];
				}
			} else if (counter == 5) {
				button.GetComponent<UIButton>().navDown = buttonNextPage01;
			} else if (counter == 0 && buttonsCurrentSlot01.Count > 1) {
				button.GetComponent<UIButton>().navDown = buttonsCurrentSlot01[1];
			}
			
			counter = counter + 1;
		}
		
		print("slot 1 page 1 complete");
		counter = 0;
		
		// SET NAVIGATION SLOT01 PAGE 2
		
		if (buttonsCurrentSlot01_2.Count > 0) {
			// Page 2 uses the same chain. Its row 0 is the previous-page button and its row 5,
			// when present, is the next-page button, so those buttons are linked like any other
			// row.
			foreach (GameObject button in buttonsCurrentSlot01_2) {
				if (counter != 0) {
					button.GetComponent<UIButton> ().navUp = buttonsCurrentSlot01_2 [counter - 1];
					if (counter != 5 && buttonsCurrentSlot01_2.Count - 1 > counter) {
						button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot01_2 [counter + 1];
					}
				} else if (counter == 0 && buttonsCurrentSlot01_2.Count > 1) {
					button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot01_2 [1];
				}

				counter = counter + 1;
			}
		} 
		print("slot 1 page 2 complete");
		counter = 0;

		// SET NAVIGATION SLOT01 PAGE 3
			
		if (buttonsCurrentSlot01_3.Count > 0) {
			// Page 3 uses the same vertical chain, starting from its previous-page button at row
			// 0.
			foreach (GameObject button in buttonsCurrentSlot01_3) {
				if (counter != 0) {
					button.GetComponent<UIButton> ().navUp = buttonsCurrentSlot01_3 [counter - 1];
					if (counter != 5 && buttonsCurrentSlot01_3.Count - 1 > counter) {
						button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot01_3 [counter + 1];
					}
				} else if (counter == 0 && buttonsCurrentSlot01_3.Count > 1) {
					button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot01_3 [1];
				}
				counter = counter + 1;
			}
		}
		print ("slot 1 page 3 complete");
		counter = 0;
		
		// SET NAVIGATION SLOT02 PAGE 1
		
		foreach (GameObject button in buttonsCurrentSlot02) {
			// Slot-2 pages are chained exactly like slot 1, using the slot-2 lists.
			if (counter != 0) {
				button.GetComponent<UIButton>().navUp = buttonsCurrentSlot02[counter - 1];
				if (counter != 5 && buttonsCurrentSlot02.Count - 1 > counter) {
					button.GetComponent<UIButton>().navDown = buttonsCurrentSlot02[counter + 1];
				}
			} else if (counter == 5) {
				button.GetComponent<UIButton>().navDown = buttonNextPage02;
			} else if (counter == 0 && buttonsCurrentSlot02.Count > 1) {
				button.GetComponent<UIButton>().navDown = buttonsCurrentSlot02[1];
			}
			
			counter = counter + 1;
		}
		
		print("slot 2 page 1 complete");
		counter = 0;
		
		// SET NAVIGATION SLOT02 PAGE 2
		
		if (buttonsCurrentSlot02_2.Count > 0) {
			foreach (GameObject button in buttonsCurrentSlot02_2) {
				if (counter != 0) {
					button.GetComponent<UIButton> ().navUp = buttonsCurrentSlot02_2 [counter - 1];
					if (counter != 5 && buttonsCurrentSlot02_2.Count - 1 > counter) {
						button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot02_2 [counter + 1];
					}
				} else if (counter == 0 && buttonsCurrentSlot02_2.Count > 1) {
					button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot02_2 [1];
				}
				counter = counter + 1;
			}
		} 
		print("slot 2 page 2 complete");
		counter = 0;

		// SET NAVIGATION SLOT02 PAGE 3
		
		if (buttonsCurrentSlot02_3.Count > 0) {
			foreach (GameObject button in buttonsCurrentSlot02_3) {
				if (counter != 0) {
					button.GetComponent<UIButton> ().navUp = buttonsCurrentSlot02_3 [counter - 1];
					if (counter != 5 && buttonsCurrentSlot02_3.Count - 1 > counter) {
						button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot02_3 [counter + 1];
					}
				} else if (counter == 0 && buttonsCurrentSlot02_3.Count > 1) {
					button.GetComponent<UIButton> ().navDown = buttonsCurrentSlot02_3 [1];
				}
				counter = counter + 1;
			}
		}
		print ("slot 2 page 3 complete");
		counter = 0;
		
		// SET NAVIGATION SLOT03 PAGE 1
		
		foreach (GameObject button in buttonsCurrentSlot03) {
			// Slot-3 navigation follows the grid from RefreshList. Index pairs 0-1, 2-3 and 4-5
			// form rows linked left/right, and indexes two apart are linked up/down.
			UIButton buttonComponent = button.GetComponent<UIButton>();
			// Each link is set only if its target exists. For example, with three entries, index 0
			// goes right to 1 and down to 2, index 1 goes left to 0 with no down link, and index 2
			// goes up to 0.
			if (counter == 0) {
				if (buttonsCurrentSlot03.Count > 1) {
					buttonComponent.navRight = buttonsCurrentSlot03[1];
				}
				if (buttonsCurrentSlot03.Count > 2) {
					buttonComponent.navDown = buttonsCurrentSlot03[2];
				}
			} else if (counter == 1) {
				buttonComponent.navLeft = buttonsCurrentSlot03[0];
				if (buttonsCurrentSlot03.Count > 3) {
					buttonComponent.navDown = buttonsCurrentSlot03[3];
				}
			} else if (counter == 2) {
				buttonComponent.navUp = buttonsCurrentSlot03[0];
				
				if (buttonsCurrentSlot03.Count > 3) {
					buttonComponent.navRight = buttonsCurrentSlot03[3];
				}
				if (buttonsCurrentSlot03.Count > 4) {
					buttonComponent.navDown = buttonsCurrentSlot03[4];
				}
			} else if (counter == 3) {
				buttonComponent.navUp = buttonsCurrentSlot03[1];
				buttonComponent.navLeft = buttonsCurrentSlot03[2];
				
				if (buttonsCurrentSlot03.Count > 5) {
					buttonComponent.navDown = buttonsCurrentSlot03[5];
				}
			} else if (counter == 4) {
				// Index 4 sits in the bottom-left cell, so it has no down link; its right link
				// needs a sixth entry.
				buttonComponent.navUp = buttonsCurrentSlot03[2];
				
				if (buttonsCurrentSlot03.Count > 5) {
					buttonComponent.navRight = buttonsCurrentSlot03[5];
				}
			} else if (counter == 5) {
				// Index 5 sits in the bottom-right cell and links only up to 3 and left to 4.
				buttonComponent.navUp = buttonsCurrentSlot03 [3];
				buttonComponent.navLeft = buttonsCurrentSlot03 [4];
			}
			
			
			counter = counter + 1;
		}
		
		print ("slot 3 page 1 complete");
		counter = 0;
		
		// SET NAVIGATION SLOT03 PAGE 2
		
		foreach (GameObject button in buttonsCurrentSlot03_2) {
			// No Count guard is needed, because an empty page-2 list skips the loop. The grid
			// rules match page 1, with the previous-page button at cell 0.
			UIButton buttonComponent = button.GetComponent<UIButton>();
			if (counter == 0) {
				if (buttonsCurrentSlot03_2.Count > 1) {
					buttonComponent.navRight = buttonsCurrentSlot03_2[1];
				}
				if (buttonsCurrentSlot03_2.Count > 2) {
					buttonComponent.navDown = buttonsCurrentSlot03_2[2];
				}
			} else if (counter == 1) {
				buttonComponent.navLeft = buttonsCurrentSlot03_2[0];
				if (buttonsCurrentSlot03_2.Count > 3) {
					buttonComponent.navDown = buttonsCurrentSlot03_2[3];
				}
			} else if (counter == 2) {
				buttonComponent.navUp = buttonsCurrentSlot03_2[0];
				
				if (buttonsCurrentSlot03_2.Count > 3) {
					buttonComponent.navRight = buttonsCurrentSlot03_2[3];
				}
				if (buttonsCurrentSlot03_2.Count > 4) {
					buttonComponent.navDown = buttonsCurrentSlot03_2[4];
				}
			} else if (counter == 3) {
				buttonComponent.navUp = buttonsCurrentSlot03_2[1];
				buttonComponent.navLeft = buttonsCurrentSlot03_2[2];
				
				if (buttonsCurrentSlot03_2.Count > 5) {
					buttonComponent.navDown = buttonsCurrentSlot03_2[5];
				}
			} else if (counter == 4) {
				buttonComponent.navUp = buttonsCurrentSlot03_2[2];
				
				if (buttonsCurrentSlot03_2.Count > 5) {
					buttonComponent.navRight = buttonsCurrentSlot03_2[5];
				}
			} else if (counter == 5) {
				buttonComponent.navUp = buttonsCurrentSlot03_2 [3];
				buttonComponent.navLeft = buttonsCurrentSlot03_2 [4];
			}
			
			
			counter = counter + 1;
		}

		counter = 0;
		print ("slot 3 page 2 complete");

		// SET NAVIGATION SLOT03 PAGE 3
		
		foreach (GameObject button in buttonsCurrentSlot03_3) {
			// Page 3 uses the same grid linking as pages 1 and 2.
			UIButton buttonComponent = button.GetComponent<UIButton>();
			if (counter == 0) {
				if (buttonsCurrentSlot03_3.Count > 1) {
					buttonComponent.navRight = buttonsCurrentSlot03_3[1];
				}
				if (buttonsCurrentSlot03_3.Count > 2) {
					buttonComponent.navDown = buttonsCurrentSlot03_3[2];
				}
			} else if (counter == 1) {
				buttonComponent.navLeft = buttonsCurrentSlot03_3[0];
				if (buttonsCurrentSlot03_3.Count > 3) {
					buttonComponent.navDown = buttonsCurrentSlot03_3[3];
				}
			} else if (counter == 2) {
				buttonComponent.navUp = buttonsCurrentSlot03_3[0];
				
				if (buttonsCurrentSlot03_3.Count > 3) {
					buttonComponent.navRight = buttonsCurrentSlot03_3[3];
				}
				if (buttonsCurrentSlot03_3.Count > 4) {
					buttonComponent.navDown = buttonsCurrentSlot03_3[4];
				}
			} else if (counter == 3) {
				buttonComponent.navUp = buttonsCurrentSlot03_3[1];
				buttonComponent.navLeft = buttonsCurrentSlot03_3[2];
				
				if (buttonsCurrentSlot03_3.Count > 5) {
					buttonComponent.navDown = buttonsCurrentSlot03_3[5];
				}
			} else if (counter == 4) {
				buttonComponent.navUp = buttonsCurrentSlot03_3[2];
				
				if (buttonsCurrentSlot03_3.Count > 5) {
					buttonComponent.navRight = buttonsCurrentSlot03_3[5];
				}
			} else if (counter == 5) {
				buttonComponent.navUp = buttonsCurrentSlot03_3 [3];
				buttonComponent.navLeft = buttonsCurrentSlot03_3 [4];
			}
			
			
			counter = counter + 1;
		}

		counter = 0;
		print ("Sorting complete");
	}
	
	/// <summary>
	/// Empties all nine page lists so the next RefreshList starts from scratch. It does not touch
	/// page indexes, parents, positions or the activation of next/previous buttons.
	/// </summary>
	public void ResetButtonList () {
		buttonsCurrentSlot01.Clear();
		buttonsCurrentSlot02.Clear();
		buttonsCurrentSlot03.Clear();
		buttonsCurrentSlot01_2.Clear();
		buttonsCurrentSlot02_2.Clear();
		buttonsCurrentSlot03_2.Clear();
		buttonsCurrentSlot01_3.Clear();
		buttonsCurrentSlot02_3.Clear();
		buttonsCurrentSlot03_3.Clear();
	}

	/// <summary>
	/// Advances slot 1 and focuses the first entry of the new page, which after an overflow is that
	/// page's previous-page button.
	/// </summary>
	public void Slot01NextButton(){
		// There is no upper bound: from page 2 the index becomes 3, Update then changes no slot-1
		// page, and neither branch below sets myButton.
		slot01Page++;
		// Selection is cleared at once and restored only when SelectDelay finishes, so nothing is
		// selected for about 0.1 s.
		EventSystem.current.SetSelectedGameObject(null);

		if (slot01Page == 1) {
			// The indexer throws ArgumentOutOfRangeException if the page-2 list is empty, so this
			// handler requires the slot to have overflowed.
			myButton = buttonsCurrentSlot01_2[0];
			buttonsCurrentSlot01_2[0].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		} else if (slot01Page == 2) {
			myButton = buttonsCurrentSlot01_3[0];
			buttonsCurrentSlot01_3[0].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		}

		// The selection happens in SelectDelay after a short wait, using myButton as set just
		// above.
		StartCoroutine (SelectDelay());
	}

	/// <summary>
	/// Steps back and focuses entry 5 of the page returned to, which after an overflow is that
	/// page's next-page button. The page list needs six entries, or the indexer throws.
	/// </summary>
	public void Slot01PreviousButton(){
		slot01Page--;
		EventSystem.current.SetSelectedGameObject(null);

		if (slot01Page == 0) {
			myButton = buttonsCurrentSlot01[5];
			buttonsCurrentSlot01[5].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		} else if (slot01Page == 1) {
			myButton = buttonsCurrentSlot01_2[5];
			buttonsCurrentSlot01_2[5].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		}

		StartCoroutine (SelectDelay());
	}

	/// <summary>
	/// Same as Slot01NextButton, using slot 2's lists and page index.
	/// </summary>
	public void Slot02NextButton(){
		slot02Page++;
		EventSystem.current.SetSelectedGameObject(null);
		
		if (slot02Page == 1) {
			myButton = buttonsCurrentSlot02_2[0];
			buttonsCurrentSlot02_2[0].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		} else if (slot02Page == 2) {
			myButton = buttonsCurrentSlot02_3[0];
			buttonsCurrentSlot02_3[0].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		}

		StartCoroutine (SelectDelay());
	}

	/// <summary>
	/// Same as Slot01PreviousButton, using slot 2's lists and page index.
	/// </summary>
	public void Slot02PreviousButton(){
		slot02Page--;
		EventSystem.current.SetSelectedGameObject(null);
		
		if (slot02Page == 0) {
			myButton = buttonsCurrentSlot02[5];
			buttonsCurrentSlot02[5].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		} else if (slot02Page == 1) {
			myButton = buttonsCurrentSlot02_2[5];
			buttonsCurrentSlot02_2[5].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		}

		StartCoroutine (SelectDelay());
	}

	/// <summary>
	/// Same as Slot01NextButton for slot 3. Entry 0 of a later page is the previous-page button in
	/// the top-left grid cell.
	/// </summary>
	public void Slot03NextButton(){
		slot03Page++;
		EventSystem.current.SetSelectedGameObject(null);
		
		if (slot03Page == 1) {
			myButton = buttonsCurrentSlot03_2[0];
			buttonsCurrentSlot03_2[0].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		} else if (slot03Page == 2) {
			myButton = buttonsCurrentSlot03_3[0];
			buttonsCurrentSlot03_3[0].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		}

		StartCoroutine (SelectDelay());
	}

	/// <summary>
	/// Same as Slot01PreviousButton for slot 3. Entry 5 is the next-page button in the bottom-right
	/// cell.
	/// </summary>
	public void Slot03PreviousButton(){
		slot03Page--;
		EventSystem.current.SetSelectedGameObject(null);
		
		if (slot03Page == 0) {
			myButton = buttonsCurrentSlot03[5];
			buttonsCurrentSlot03[5].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		} else if (slot03Page == 1) {
			myButton = buttonsCurrentSlot03_2[5];
			buttonsCurrentSlot03_2[5].GetComponent<ButtonSelected>().myHighlightedBackground.SetActive(true);
		}

		StartCoroutine (SelectDelay());
	}

	/// <summary>
	/// Called every frame from Update. It maps ProgressManager flags to button indexes: 1 to 13
	/// appear in both slots 1 and 2, and 1 to 11 in slot 3. Index 0 of each array is never changed
	/// here.
	/// </summary>
	void SetButtonsActive () {
		// At most one button changes per item per call. While a flag is true, the first frame
		// turns on the slot-1 button and the next frame turns on the slot-2 button, after which
		// neither branch fires. So both become active on the second Update.
		if (ProgressManager.instance.data.blunderbussSold == true && buttonsSlot01[1].activeSelf == false) {
			buttonsSlot01[1].SetActive(true);
		} else if(ProgressManager.instance.data.blunderbussSold == true && buttonsSlot02[1].activeSelf == false){
			buttonsSlot02[1].SetActive(true);
		} else if(ProgressManager.instance.data.blunderbussSold == false){
			// A false flag turns off both the slot-1 and slot-2 buttons on every frame, with no
			// activeSelf check.
			buttonsSlot01[1].SetActive(false);
			buttonsSlot02[1].SetActive(false);
		}
		
		if (ProgressManager.instance.data.saberSold == true && buttonsSlot01[2].activeSelf == false) {
			buttonsSlot01[2].SetActive(true);
		} else if(ProgressManager.instance.data.saberSold == true && buttonsSlot02[2].activeSelf == false){
			buttonsSlot02[2].SetActive(true);
		} else if(ProgressManager.instance.data.saberSold == false){
			buttonsSlot01[2].SetActive(false);
			buttonsSlot02[2].SetActive(false);
		}
		
		if (ProgressManager.instance.data.m1Sold == true && buttonsSlot01[3].activeSelf == false) {
			buttonsSlot01[3].SetActive(true);
		} else if(ProgressManager.instance.data.m1Sold == true && buttonsSlot02[3].activeSelf == false){
			buttonsSlot02[3].SetActive(true);
		} else if(ProgressManager.instance.data.m1Sold == false){
			buttonsSlot01[3].SetActive(false);
			buttonsSlot02[3].SetActive(false);
		}
		
		if (ProgressManager.instance.data.revolverSold == true && buttonsSlot01[4].activeSelf == false) {
			buttonsSlot01[4].SetActive(true);
		} else if(ProgressManager.instance.data.revolverSold == true && buttonsSlot02[4].activeSelf == false){
			buttonsSlot02[4].SetActive(true);
		} else if(ProgressManager.instance.data.revolverSold == false){
			buttonsSlot01[4].SetActive(false);
			buttonsSlot02[4].SetActive(false);
		}
		
		if (ProgressManager.instance.data.shotgunSold == true && buttonsSlot01[5].activeSelf == false) {
			buttonsSlot01[5].SetActive(true);
		} else if(ProgressManager.instance.data.shotgunSold == true && buttonsSlot02[5].activeSelf == false){
			buttonsSlot02[5].SetActive(true);
		} else if(ProgressManager.instance.data.shotgunSold == false){
			buttonsSlot01[5].SetActive(false);
			buttonsSlot02[5].SetActive(false);
		}
		
		// Same two-frame pattern, driven by crossbowFound instead of a Sold flag.
		if (ProgressManager.instance.data.crossbowFound == true && buttonsSlot01[6].activeSelf == false) {
			buttonsSlot01[6].SetActive(true);
		} else if(ProgressManager.instance.data.crossbowFound == true && buttonsSlot02[6].activeSelf == false){
			buttonsSlot02[6].SetActive(true);
		} else if(ProgressManager.instance.data.crossbowFound == false){
			buttonsSlot01[6].SetActive(false);
			buttonsSlot02[6].SetActive(false);
		}
		
		if (ProgressManager.instance.data.rifleSold == true && buttonsSlot01[7].activeSelf == false) {
			buttonsSlot01[7].SetActive(true);
		} else if(ProgressManager.instance.data.rifleSold == true && buttonsSlot02[7].activeSelf == false){
			buttonsSlot02[7].SetActive(true);
		} else if(ProgressManager.instance.data.rifleSold == false){
			buttonsSlot01[7].SetActive(false);
			buttonsSlot02[7].SetActive(false);
		}
		
		if (ProgressManager.instance.data.hammerSold == true && buttonsSlot01[8].activeSelf == false) {
			buttonsSlot01[8].SetActive(true);
		} else if(ProgressManager.instance.data.hammerSold == true && buttonsSlot02[8].activeSelf == false){
			buttonsSlot02[8].SetActive(true);
		} else if(ProgressManager.instance.data.hammerSold == false){
			buttonsSlot01[8].SetActive(false);
			buttonsSlot02[8].SetActive(false);
		}
		
		if (ProgressManager.instance.data.javelinSold == true && buttonsSlot01[9].activeSelf == false) {
			buttonsSlot01[9].SetActive(true);
		} else if(ProgressManager.instance.data.javelinSold == true && buttonsSlot02[9].activeSelf == false){
			buttonsSlot02[9].SetActive(true);
		} else if(ProgressManager.instance.data.javelinSold == false){
			buttonsSlot01[9].SetActive(false);
			buttonsSlot02[9].SetActive(false);
		}
		
		if (ProgressManager.instance.data.swordShieldSold == true && buttonsSlot01[10].activeSelf == false) {
			buttonsSlot01[10].SetActive(true);
		} else if(ProgressManager.instance.data.swordShieldSold == true && buttonsSlot02[10].activeSelf == false){
			buttonsSlot02[10].SetActive(true);
		} else if(ProgressManager.instance.data.swordShieldSold == false){
			buttonsSlot01[10].SetActive(false);
			buttonsSlot02[10].SetActive(false);
		}
		
		if (ProgressManager.instance.data.trapSold == true && buttonsSlot01[11].activeSelf == false) {
			buttonsSlot01[11].SetActive(true);
		} else if(ProgressManager.instance.data.trapSold == true && buttonsSlot02[11].activeSelf == false){
			buttonsSlot02[11].SetActive(true);
		} else if(ProgressManager.instance.data.trapSold == false){
			buttonsSlot01[11].SetActive(false);
			buttonsSlot02[11].SetActive(false);
		}
		
		if (ProgressManager.instance.data.dualPistolsSold == true && buttonsSlot01[12].activeSelf == false) {
			buttonsSlot01[12].SetActive(true);
		} else if(ProgressManager.instance.data.dualPistolsSold == true && buttonsSlot02[12].activeSelf == false){
			buttonsSlot02[12].SetActive(true);
		} else if(ProgressManager.instance.data.dualPistolsSold == false){
			buttonsSlot01[12].SetActive(false);
			buttonsSlot02[12].SetActive(false);
		}
		
		if (ProgressManager.instance.data.lmgSold == true && buttonsSlot01[13].activeSelf == false) {
			buttonsSlot01[13].SetActive(true);
		} else if(ProgressManager.instance.data.lmgSold == true && buttonsSlot02[13].activeSelf == false){
			buttonsSlot02[13].SetActive(true);
		} else if(ProgressManager.instance.data.lmgSold == false){
			buttonsSlot01[13].SetActive(false);
			buttonsSlot02[13].SetActive(false);
		}
		
		// Slot-3 entries switch only when flag and state differ, so each one settles in a single
		// frame in either direction.
		if (ProgressManager.instance.data.militaryDressSold == true && buttonsSlot03[1].activeSelf == false) {
			buttonsSlot03[1].SetActive(true);
		} else if(ProgressManager.instance.data.militaryDressSold == false && buttonsSlot03[1].activeSelf == true){
			buttonsSlot03[1].SetActive(false);
		}
		
		if (ProgressManager.instance.data.wetSuitSold == true && buttonsSlot03[2].activeSelf == false) {
			buttonsSlot03[2].SetActive(true);
		} else if(ProgressManager.instance.data.wetSuitSold == false && buttonsSlot03[2].activeSelf == true){
			buttonsSlot03[2].SetActive(false);
		}
		
		if (ProgressManager.instance.data.leatherArmorSold == true && buttonsSlot03[3].activeSelf == false) {
			buttonsSlot03[3].SetActive(true);
		} else if(ProgressManager.instance.data.leatherArmorSold == false && buttonsSlot03[3].activeSelf == true){
			buttonsSlot03[3].SetActive(false);
		}
		
		if (ProgressManager.instance.data.nurseDressSold == true && buttonsSlot03[4].activeSelf == false) {
			buttonsSlot03[4].SetActive(true);
		} else if(ProgressManager.instance.data.nurseDressSold == false && buttonsSlot03[4].activeSelf == true){
			buttonsSlot03[4].SetActive(false);
		}
		
		if (ProgressManager.instance.data.EyeDressSold == true && buttonsSlot03[5].activeSelf == false) {
			buttonsSlot03[5].SetActive(true);
		} else if(ProgressManager.instance.data.EyeDressSold == false && buttonsSlot03[5].activeSelf == true){
			buttonsSlot03[5].SetActive(false);
		}
		
		if (ProgressManager.instance.data.whiteDressSold == true && buttonsSlot03[6].activeSelf == false) {
			buttonsSlot03[6].SetActive(true);
		} else if(ProgressManager.instance.data.whiteDressSold == false && buttonsSlot03[6].activeSelf == true){
			buttonsSlot03[6].SetActive(false);
		}
		
		// From index 7 onward, the slot-3 entries are driven by Unlocked flags but switch the same
		// way.
		if (ProgressManager.instance.data.bulletBeltsUnlocked == true && buttonsSlot03[7].activeSelf == false) {
			buttonsSlot03[7].SetActive(true);
		} else if(ProgressManager.instance.data.bulletBeltsUnlocked == false && buttonsSlot03[7].activeSelf == true){
			buttonsSlot03[7].SetActive(false);
		}
		
		if (ProgressManager.instance.data.blackNurseUnlocked == true && buttonsSlot03[8].activeSelf == false) {
			buttonsSlot03[8].SetActive(true);
		} else if(ProgressManager.instance.data.blackNurseUnlocked == false && buttonsSlot03[8].activeSelf == true){
			buttonsSlot03[8].SetActive(false);
		}
		
		if (ProgressManager.instance.data.demonDressUnlocked == true && buttonsSlot03[9].activeSelf == false) {
			buttonsSlot03[9].SetActive(true);
		} else if(ProgressManager.instance.data.demonDressUnlocked == false && buttonsSlot03[9].activeSelf == true){
			buttonsSlot03[9].SetActive(false);
		}
		
		if (ProgressManager.instance.data.ironArmorUnlocked == true && buttonsSlot03[10].activeSelf == false) {
			buttonsSlot03[10].SetActive(true);
		} else if(ProgressManager.instance.data.ironArmorUnlocked == false && buttonsSlot03[10].activeSelf == true){
			buttonsSlot03[10].SetActive(false);
		}
		
		if (ProgressManager.instance.data.straightJacketUnlocked == true && buttonsSlot03[11].activeSelf == false) {
			buttonsSlot03[11].SetActive(true);
		} else if(ProgressManager.instance.data.straightJacketUnlocked == false && buttonsSlot03[11].activeSelf == true){
			buttonsSlot03[11].SetActive(false);
		}
	}
	
	/// <summary>
	/// Waits, then selects the button chosen by the handler that started it. If handlers fire in
	/// quick succession, every pending run selects the latest myButton.
	/// </summary>
	IEnumerator SelectDelay(){
		
		// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the selection never
		// happens.
		yield return new WaitForSeconds(0.1f);
		// A null myButton, for example after an out-of-range page index on first use, leaves
		// nothing selected.
		EventSystem.current.SetSelectedGameObject(myButton);
	}
	
	
}
