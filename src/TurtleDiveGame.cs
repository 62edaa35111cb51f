/*
 * Runs a dive game in two legs. While the player holds the mouse button, the background tween
 * plays and the turtle is out of its shell; releasing the button pauses the tween and the turtle
 * hides. An enemy crosses every enemySpawnTimer seconds, and a hit either blinks the exposed
 * turtle or spins the hidden one and briefly pushes the background back. When the downward leg
 * ends, a fade covers the screen while BgMoveBack mirrors the turtle and the enemy vertically and
 * builds a return tween; finishing that tween ends the game. canClick gates all input and is
 * cleared during spins, fades and the ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;

public class TurtleDiveGame : GenericMainGameScript<uint>
{
	/// <summary>
	/// Used as each background leg's tween duration in seconds, just as enemyMovespeed is each
	/// enemy crossing's duration.
	/// </summary>
	public float bgMoveSpeed = 10f;
	public float bgMovePositionY = 26.8f;
	public float enemySpawnTimer = 5f;
	public float enemyLeftPositionX = -15f;
	public float enemyMovespeed = 3f;
	public float turtleRotateDuration = 0.5f;
	/// <summary>
	/// Used as a Y distance, not a time: how far the enemy is moved off its lane when it hits the
	/// hidden turtle.
	/// </summary>
	public float enemyMoveAwayFromTurtleWhenHitDuration = 2f;
	public float turtleRotateAmount = 720f;
	public float turtleBlinkDuration =0.15f;
	public float enemyStartMovingTime = 2f;
	/// <summary>
	/// True on the downward leg; BgMoveBack sets it false, which flips the spin and push
	/// directions.
	/// </summary>
	bool isMovingDown = true;

	public AudioClip[] gameClips;

	public Transform bgTransform;

	public GameObject turtle;
	public Transform turtleTransform;
	public Animator turtleAnimator;
	public SpriteRenderer[] turtlePartsRenderers;

	public ObjectSequence enemySequence;
	public Transform enemyTransform;

	//Other variables
	float bgStartingPositionY;
	bool canClick;
	Tweener bgTween;
	Tweener enemyTween;
	float initialEnemyPositionX;
	float initialEnemyPositionY;
	Randomizer enemyRandomizer;
	bool isClickHeld;
	FadeScreen FSCreen;
	Coroutine coroutine;
	SoundManager sManager;
	List<SoundClip> gameClipsList;
	/// <summary>
	/// Set for turtleRotateDuration + 0.1 s after a spin, so the background pause that follows once
	/// clicks return does not play the hide sound.
	/// </summary>
	bool recentlyOutOfRotateAnim;

	void Start()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		gameClipsList = sManager.addSounds (gameClips, "SFX");

		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;

		bgStartingPositionY = bgTransform.position.y;

		initialEnemyPositionX = enemySequence.transform.position.x;
		initialEnemyPositionY = enemySequence.transform.position.y;

		enemyRandomizer = new Randomizer (enemySequence.children);

		turtle.AddComponent<ColliderEventSystem> ().TriggerEntered += TurtleTriggered;

		turtleAnimator.Play ("broasca_in_carapace");

		// Created paused so it only advances while the button is held; with DOTween's default
		// auto-kill, IsActive turns false once it completes, which stops the checks in Update and
		// on hits.
		bgTween = bgTransform.DOMoveY (bgMovePositionY, bgMoveSpeed).SetEase (Ease.Linear).OnComplete (DoDarkScreen).Pause ();
	
		InvokeRepeating ("MoveEnemy", enemyStartMovingTime, enemySpawnTimer);
		canClick = true;
	}

	void FSCreen_FadeEvent (FadeScreen target, FadeState state)
	{
		if (state == FadeState.INVISIBLE)
		{
			canClick = true;
		}
		if (state == FadeState.VISIBLE)
		{
			BgMoveBack ();
		}
	}

	void TurtleTriggered (ColliderEventSystem eventTarget, Collider2D other)
	{
		if (other.tag == "enemy")
		{
			// Untagging makes each enemy pass count only once; MoveEnemy tags the shown child
			// again on the next crossing.
			other.tag = "Untagged";
			if (isClickHeld)
			{
				gameClipsList [3].Play ();
				// The handle is kept so that DoDarkScreen and EndGame can stop the blink.
				coroutine = StartCoroutine (BlinkTurtle ());
			}
			else
			{
				canClick = false;
				// With the default 720: on the down leg, an enemy at x >= 0 gives -720 and one at
				// x < 0 gives +720; the up leg reverses both.
				float rotateAngle = (-1) * turtleRotateAmount;
				if (!isMovingDown)
				{
					rotateAngle = turtleRotateAmount;
				}
				if (enemyTransform.position.x < 0)
				{
					rotateAngle = turtleRotateAmount;
					if (!isMovingDown)
					{
						rotateAngle = (-1) * turtleRotateAmount;
					}
				}
				gameClipsList [2].Play ();
				recentlyOutOfRotateAnim = true;
				Invoke ("RecentlyOutOfAnimOver", turtleRotateDuration + 0.1f);
				// FastBeyond360 plays the full multi-turn angle instead of the shortest path;
				// clicks come back when the spin ends.
				turtleTransform.DORotate(new Vector3(0, 0, rotateAngle), turtleRotateDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(()=>
					{
						canClick = true;
					});	
				MoveTurtleOppositeDirectionALittle ();
			}
		}
	}

	void RecentlyOutOfAnimOver ()
	{
		recentlyOutOfRotateAnim = false;
	}

	void MoveTurtleOppositeDirectionALittle ()
	{
		// Does nothing once the leg's tween has completed and been killed.
		if (bgTween.IsActive ())
		{
			// Reverses the background for turtleRotateDuration before RestartBgMoving plays it
			// forward; if the button is not held, Update pauses it once clicks are allowed again.
			bgTween.PlayBackwards ();
			Invoke ("RestartBgMoving", turtleRotateDuration);
			if (isMovingDown)
			{
				// Pushes the enemy to its lane minus the offset, e.g. lane 2 with offset 2 goes to
				// 0; MoveEnemy snaps it back to the lane before the next crossing.
				enemyTransform.DOMoveY (initialEnemyPositionY - enemyMoveAwayFromTurtleWhenHitDuration, turtleRotateDuration).SetEase (Ease.Linear);
			}
			else
			{
				enemyTransform.DOMoveY (initialEnemyPositionY + enemyMoveAwayFromTurtleWhenHitDuration, turtleRotateDuration).SetEase (Ease.Linear);
			}

		}
	}

	void RestartBgMoving ()
	{
		if (bgTween.IsActive ())
		{
			bgTween.PlayForward ();
		}
	}

	IEnumerator BlinkTurtle ()
	{
		for (int i = 0; i < 3; i++)
		{
			// Alternates alpha 0.2 and 1 with zero-duration fades, three times,
			// turtleBlinkDuration apart; the default 0.15 gives about 0.9 s.
			FadeTurtleParts(0.2f, 0);
			yield return new WaitForSeconds (turtleBlinkDuration);
			FadeTurtleParts(1, 0);
			yield return new WaitForSeconds (turtleBlinkDuration);
		}
		canClick = true;
	}

	void FadeTurtleParts (float fadeValue, float fadeSpeed)
	{
		foreach (SpriteRenderer sp in turtlePartsRenderers)
		{
			sp.DOFade (fadeValue, fadeSpeed);
		}
	}

	void MoveEnemy ()
	{
		if (enemyTransform.position.y != initialEnemyPositionY)
		{
			enemyTransform.position = new Vector3(enemyTransform.position.x, initialEnemyPositionY, enemyTransform.position.z);
		}
		enemySequence.setCurrentChildIndex (enemyRandomizer.getRandom ());
		// The enemy alternates sides: from the right (x > 0) it uses X scale 1 and moves to
		// enemyLeftPositionX, otherwise it is flipped to -1 and moves back to its start X, each
		// over enemyMovespeed seconds.
		if (enemyTransform.position.x > 0)
		{
			enemyTransform.DOScaleX(1, 0);
			enemyTween = enemyTransform.DOMoveX(enemyLeftPositionX, enemyMovespeed).SetEase (Ease.Linear);
		}
		else
		{
			enemyTransform.DOScaleX(-1, 0);
			enemyTween = enemyTransform.DOMoveX(initialEnemyPositionX, enemyMovespeed).SetEase (Ease.Linear);
		}
		if (enemySequence.CurrentChild.tag != "enemy")
		{
			enemySequence.CurrentChild.tag = "enemy";
		}
	}

	void BgMoveBack ()
	{
		isMovingDown = false;

		// Completing the current crossing puts the enemy at its end X before its Y is mirrored.
		if (enemyTween != null)
			enemyTween.Complete ();
		
		// Mirrors Y around zero for the return leg, e.g. a turtle at y = -3 moves to 3; the enemy
		// lane is mirrored the same way and stored as the new lane.
		turtleTransform.position = new Vector3 (turtleTransform.position.x, (-1) * turtleTransform.position.y, turtleTransform.position.z);
		enemySequence.transform.position = new Vector3(enemySequence.transform.position.x,(-1) * initialEnemyPositionY, enemySequence.transform.position.z); 
		initialEnemyPositionY = enemySequence.transform.position.y;

		turtleAnimator.Play ("broasca_in_carapace");
		FadeTurtleParts (1, 0);
			
		// Restarts the enemy crossings that DoDarkScreen's CancelInvoke stopped.
		InvokeRepeating ("MoveEnemy", enemyStartMovingTime, enemySpawnTimer);
		// The return tween also stays paused until the button is held, and its completion ends the
		// game instead of fading.
		bgTween = bgTransform.DOMoveY (bgStartingPositionY, bgMoveSpeed).SetEase (Ease.Linear).OnComplete (EndGame).Pause ();
	}

	void DoDarkScreen()
	{
		canClick = false;
		// Cancels every pending Invoke on this component, including the repeating MoveEnemy.
		CancelInvoke ();
		if (coroutine != null)
			StopCoroutine (coroutine);

		FSCreen.FadeInOut (0.7f, 1.5f);
	}

	void EndGame()
	{
		canClick = false;
		CancelInvoke ();

		if (enemyTween != null)
			enemyTween.Kill ();

		if (coroutine != null)
			StopCoroutine (coroutine);

		Debug.Log ("END GAME GOOD!");
		canClick = false;
		// Waits 0.1 s, then GameDie floats the turtle up to y = 7.5 over 2 s before calling
		// die(1).
		Invoke ("GameDie",0.1f);
	}

	void GameDie ()
	{
		turtle.transform.DOMoveY (7.5f, 2f).OnComplete (() => {
			die (1);
		});
	}

	public void Update()
	{
		if (canClick)
		{
			if (Input.GetMouseButton (0))
			{
				if (!isClickHeld)
				{
					isClickHeld = true;
				}

				// Starts the tween only when it is paused, so the out-of-shell animation and sound
				// play once per press rather than on every frame.
				if (bgTween.IsActive () && !bgTween.IsPlaying ())
				{
					bgTween.Play ();
					turtleAnimator.Play ("broasca_iese_carapace");

					gameClipsList [1].Play ();
				}
			}
			else
			{
				if (isClickHeld)
				{
					isClickHeld = false;
				}

				// Releasing the button pauses a playing tween and hides the turtle, playing the
				// hide sound unless a spin just ended.
				if (bgTween.IsActive () && bgTween.IsPlaying ())
				{
					bgTween.Pause ();
					turtleAnimator.Play ("broasca_in_carapace");
					if (recentlyOutOfRotateAnim == false)
					{
						gameClipsList [0].Play ();
					}
				}
			}
		}
	}
}
