/*
 * Turns mouse input on one candy into selection and swap attempts. A click either selects the
 * candy or tries to swap it with the candy already selected in the shared game logic. Dragging
 * past 0.2 units fixes one axis direction and slides the candy and its neighbour toward each
 * other. Releasing with more than 0.1 units along that direction attempts the swap; otherwise both
 * candies snap back to their cells. Mouse positions are measured in board-local space, relative to
 * the point recorded when the candy was picked.
 */
using UnityEngine;

public class CandyObjectTouch : MonoBehaviour {
	private CandyObject candy;
	/// <summary>
	/// Set once per drag, after the direction is fixed, and cleared on release.
	/// </summary>
	private bool choosen;
	private bool selected;
	/// <summary>
	/// The drag direction: exactly one of the two is 1 or -1 and the other is 0.
	/// </summary>
	private int sx, sy;
	private Vector3 originPosition;

	void Start() {
		candy = GetComponent<CandyObject>();
	}

	internal void OnMouseDown() {
		if (The.gameLogic.IsInputLocked() || IngamePopup.PopupsShown()) {
			return;
		}

		// When the game logic consumes the touch itself, any pending selection is dropped.
		if (The.gameLogic.CustomTouch (candy)) {
			UnselectCandy ();
			return;
		}

		if (candy.CanMoveUser ()) {
			ObjectSelected ();
		}
	}

	internal void ObjectSelected() {
		CandyObject selectedCandy = The.gameLogic.selectedCandy;
		if (selectedCandy == null) {
			// Nothing focused yet
			SelectCandy ();
		}
		else {
			// There's already focused candy, try to swap with current one
			UnselectCandy ();
			// A successful swap ends here; on failure this candy becomes the new selection
			// instead.
			if (The.gameLogic.Swap (candy, selectedCandy)) {
				return;
			} else {
				SelectCandy ();
			}
		}

		if (!candy.CanMoveUser ()) {
			return;
		}

		// The drag origin and the selected flag are set only here, so drag and release handling
		// act only on a candy picked through this method.
		originPosition = GetMousePosition ();
		SoundUtils.PlaySound(SoundFxManager.instance.objectPickSound);
		candy.SelectMe ();
		selected = true;
		The.gameLogic.CancelHint ();
	}


	private void UnselectCandy() {
		The.gameLogic.selectedCandy = null;
		// There is a single selection marker shared through the game logic, so clearing the
		// selection destroys it.
		Destroy (The.gameLogic.selection);
	}

	private void SelectCandy() {
		if (GamePrefabs.instance.candySelection != null) {
			candy.selection = The.gameLogic.selection = NGUITools.AddChild (The.gameLogic.Board.gameObject, GamePrefabs.instance.candySelection);
			The.gameLogic.selection.transform.localPosition = candy.Cell.position;
		} else {
			Debug.LogError ("GamePrefabs.instance.candySelection is null!");
		}
		The.gameLogic.selectedCandy = candy;
	}

	private void OnMouseDrag() {
		if (!selected || The.gameLogic.IsInputLocked () || !candy.CanMoveUser()) {
			return;
		}

		Vector3 delta = GetMouseOffset ();

		// Example: delta (0.3, -0.1) gives dx 0.3 and dy 0.1, so the drag is horizontal with sx 1
		// and sy 0. The y axis is negated before the comparison.
		if (!choosen && delta.magnitude > 0.2f) {
			UnselectCandy ();
			float dx = delta.x;
			float dy = -delta.y;
			choosen = true;
			if (Mathf.Abs (dx) > Mathf.Abs (dy)) {
				sx = dx > 0 ? 1 : -1;
				sy = 0;
			} else {
				sx = 0;
				sy = dy > 0 ? 1 : -1;
			}
		}

		if (choosen) {
			CandyObject candyToSwap = candy.GetNeighbour (sx, sy);
			if (candyToSwap != null && candyToSwap.CanMoveUser ()) {
				float real_dx = sx * delta.x;
				float real_dy = -sy * delta.y;
				// Projects the offset onto the chosen direction, so dragging back the other way
				// gives a negative value.
				float dragAlong = real_dx + real_dy;
				SwapTween (candy, candyToSwap, dragAlong);
			}
		}
	}


	private void SwapTween(CandyObject a, CandyObject b, float f) {
		// Vector3.Lerp clamps its factor to the range 0 to 1, so the two candies stay between
		// their own cells however far the drag goes.
		a.transform.localPosition = Vector3.Lerp (a.Cell.position, b.Cell.position, f);
		b.transform.localPosition = Vector3.Lerp (a.Cell.position, b.Cell.position, 1 - f);
	}

	private void OnMouseUp() {
		if (!selected) {
			return;
		}
		candy.UnSelectMe ();
		bool success = false;
		if (choosen) {
			CandyObject candyToSwap = candy.GetNeighbour (sx, sy);
			if (candyToSwap != null) {
				Vector3 delta = GetMouseOffset ();

				float real_dx = sx * delta.x;
				float real_dy = -sy * delta.y;

				float dragAlong = real_dx + real_dy;

				// A drag that fixed a direction but stayed within 0.1 units is treated as a failed
				// move.
				if (dragAlong > 0.1f) {
					success = The.gameLogic.Swap (candy, candyToSwap);
				}

				if (!success) {
					candyToSwap.NormalizePosition (null, false, true);
				} else {
					SoundUtils.PlaySound(SoundFxManager.instance.ShiftTheGem);
				}
			}
		}

		if (!success) {
			candy.NormalizePosition (null, false, true);
			// A release without a drag only selects: no move was tried.
			if (choosen) {
				The.gameLogic.ResetHintTimer ();

				SoundUtils.PlaySound(SoundFxManager.instance.wrongMoveSound);
			}
		}

		// Clears the per-gesture state so the next press starts fresh.
		choosen = false;
		selected = false;
	}

	private Vector3 GetMousePosition() {
		Vector3 wp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Converts through the main camera to world space, then into the board's local space.
		wp = The.gameLogic.Board.InverseTransformPoint(wp);
		return wp;
	}

	private Vector3 GetMouseOffset() {
		return GetMousePosition () - originPosition;
	}
}
