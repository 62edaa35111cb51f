/*
 * A sheep built from nested ObjectSequences: its current child is itself a sequence whose current
 * child holds the selection border as its first child. DoAction plays a jump tween or switches the
 * inner sequence to child 1, raises the sorting order of all its sprites and marks the sheep idle;
 * ResetSheep lowers the order, clears the flag and border and returns to the position saved in
 * Awake.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class Sheep : ObjectSequence {
	public enum SheepAction { WAKE_UP, UP_JUMP, SIDE_JUMP }

	public SheepType type;

	public GameObject _border;
	public bool isIdle;

	private Vector3 defPosition;

	public void Awake() {
		_border = null;
		defPosition = transform.position;
	}

	public void ShowBorder(bool show) {
		if (_border == null) {
			// The border is looked up once and cached; ResetSheep clears the cache so a changed
			// child is found again.
			_border = CurrentChild.GetComponent<ObjectSequence> ().CurrentChild.transform.GetChild (0).gameObject;
		}
		_border.SetActive (show);
	}

	public void DoAction(int actionIndex) {
		// The index maps by enum order, 0 WAKE_UP, 1 UP_JUMP, 2 SIDE_JUMP; any other value only
		// changes the sorting order.
		SheepAction action = (SheepAction) actionIndex;
		switch (action) {
		case SheepAction.UP_JUMP:
			transform.DOLocalJump (new Vector3 (transform.position.x, transform.position.y), 1f, 1, 0.5f).SetEase (Ease.Linear).SetLoops(4);
			break;
		case SheepAction.SIDE_JUMP:
			// White sheep jump 10 units toward lower x, other types toward higher x.
			Vector3 postionTo = new Vector3(type == SheepType.WHITE ? transform.position.x - 10 : transform.position.x + 10, transform.position.y);
			transform.DOLocalJump (postionTo, 2f, 1, 1f);
			break;
		case SheepAction.WAKE_UP:
			CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
			break;
		}

		foreach (SpriteRenderer a in CurrentChild.GetComponentsInChildren<SpriteRenderer>()) {
			// Raising the order draws an acting sheep above its neighbours; ResetSheep(true)
			// lowers it again by one.
			a.sortingOrder++;
		}

        isIdle = true;
	}

	public void ResetSheep(bool updateSortingLayer) {

		if (updateSortingLayer) {
			foreach (SpriteRenderer a in CurrentChild.GetComponentsInChildren<SpriteRenderer>()) {
				a.sortingOrder--;
			}
		}

		isIdle = false;
		ShowBorder (false);
		transform.position = defPosition;
		_border = null;
	}
}
