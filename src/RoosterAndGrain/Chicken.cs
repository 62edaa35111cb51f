/*
 * A chicken sprite that picks a random look on Awake, jumps to a point along a DOTween arc and can
 * then bob its body up and down. State becomes JUMPING when a jump starts and returns to READY
 * only at the end of the bobbing coroutine.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Visual;

public class Chicken : ObjectSequence
{
	public enum State { READY, JUMPING}

	[Header("References")]
	public GameObject body;

	[Header("Idle moving anim settings")]
	public float y_default;
	public float y_bottom;
	public float duration;

	[Header("Jump settings")]
	public float jumpPower;
	public float jumpDuration;
	public Ease jumpEasy = Ease.Linear;
	public int animLength = 4;

	public State state;

	public void Awake() {
		SetRandomChild();
	}

	public void SetRandomChild() {
		setRandomCurrentChildIndex ();
		// body is the second child of the chosen variant, so every variant needs at least two
		// children or GetChild(1) throws.
		body = CurrentChild.transform.GetChild(1).gameObject;
	}

	public void Jump(Vector3 jumpPosition, bool makeAnimation = false) {
		state = State.JUMPING;

		transform.DOJump (jumpPosition, jumpPower, 1, jumpDuration).SetEase (jumpEasy).OnComplete (() => {
			if (makeAnimation)
				StartCoroutine (DoChickenAnimation (animLength));});
	}

	private IEnumerator DoChickenAnimation(float length) {

		// With animLength 4 and duration d, this runs 4 down-up cycles plus a final dip, 9 moves
		// in about 9*d seconds, and leaves the body at y_bottom.
		for (int i = 0; i < length; i++) {
			body.transform.DOLocalMoveY (y_bottom, duration).SetEase(Ease.Linear);
			yield return new WaitForSeconds (duration);
			body.transform.DOLocalMoveY (y_default, duration).SetEase(Ease.Linear);
			yield return new WaitForSeconds (duration);
		}
		body.transform.DOLocalMoveY (y_bottom, duration).SetEase(Ease.Linear);
		yield return new WaitForSeconds (duration);

		yield return new WaitForEndOfFrame ();
		state = State.READY;
	}
}
