/*
 * Runs a shell-picking game. Each round spawns four shell instances at shuffled spawn positions:
 * one set to goodSheelIndex (0) and three set to a single index drawn from otherShellRandom.
 * Clicking the good shell animates it and plays stars; when they finish, the round is counted and
 * the game either ends at toAsk rounds or fades the screen. At the fade's VISIBLE point, the old
 * shells are destroyed and the next round is built behind the cover; its INVISIBLE point
 * re-enables clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;
using EduUtils.Sound;

public class ShellsGame : GenericMainGameScript<ObjectSequence>
{
	public AudioClip goodFXClip;
	public AudioClip badFXClip;
	public ParticleSystemCleaner starsFX;

	public ObjectSequence shellPrefab;
	public Transform[] spawnPositions;

	public int toAsk;

	[ReadOnly]
	public int asked;

	Randomizer otherShellRandom;
	const int goodSheelIndex = 0;
	bool canClick = true;
	FadeScreen FSCreen;
	List<ObjectSequence> shellsList;

	SoundManager sManager;
	SoundClip goodFXSoundclip;
	SoundClip badFXSoundclip;

	public void Start()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXSoundclip = sManager.addSound (goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound (badFXClip, "SFX");

		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;

		otherShellRandom = new Randomizer (shellPrefab.children, false);
		DoAsk ();
	}

	void FSCreen_FadeEvent (FadeScreen target, FadeState state)
	{
		if (state == FadeState.INVISIBLE)
		{
			canClick = true;
		}
		if (state == FadeState.VISIBLE)
		{
			foreach (ObjectSequence os in shellsList)
			{
				Destroy (os.gameObject);
			}
			DoAsk ();
		}
	}

	void DoAsk()
	{
		shellsList = new List<ObjectSequence> ();
		otherShellRandom.randomRule.Reset();
		otherShellRandom.randomRule.addBlock(goodSheelIndex);
		int otherShell = otherShellRandom.getRandom();

		// One good shell and three identical others, e.g. {0, 2, 2, 2}, are shuffled so the good
		// one lands at a random spawn position; spawnPositions needs at least four entries.
		int[] shellsIndexes = new int[]{ goodSheelIndex, otherShell, otherShell, otherShell };
		ArrayUtils.randomize (ref shellsIndexes);

		for (int j = 0; j < shellsIndexes.Length; j++) 
		{
			ObjectSequence os = Instantiate (shellPrefab);
			os.transform.position = spawnPositions[j].position;
			os.setCurrentChildIndex (shellsIndexes[j]);
			// The handler sits on the shown child, so OnShellClick climbs to the root to find the
			// ObjectSequence; shells are instantiated without a parent, which makes the shell
			// itself that root.
			os.CurrentChild.GetOrAddComponent<MouseEventSystem> ().MouseEvent += OnShellClick;
			shellsList.Add (os);
		}

		ResetBadAnswers ();
	}

	void OnShellClick (GameObject target, MouseEventType type)
	{
		if ((type == MouseEventType.CLICK) && canClick)
		{
			ObjectSequence os = target.transform.root.GetComponent<ObjectSequence> ();
			if (os.CurrentChildIndex == goodSheelIndex)
			{
				os.transform.DOShakePosition (1, 1, 10, 90, false, true);
				os.transform.DOJump (os.transform.position, 1.5f, 1, 1f, false).SetEase (Ease.OutBack);
				// Stays false until the fade after this round turns invisible again.
				canClick = false;

				Debug.Log ("Good!");
				goodFXSoundclip.Play ();
				Instantiate (starsFX, Vector3.zero, this.transform.rotation).ParticleSystemDone += ShellsGame_ParticleSystemDone;
			}
			else
			{
				// A wrong shell is shaken and grayed only when IsUniqueBadAnswer accepts it; wrong
				// clicks never block further clicks.
				if (IsUniqueBadAnswer (os))
				{	
					RegisterBadAnswer (os);
					os.transform.DOShakePosition (1, 1, 10, 90, false, true);
					target.AddComponent<_2dxFX_GrayScale> ();
					Debug.Log ("Bad!");
					badFXSoundclip.Play ();
				}
			}
		}
	}

	void ShellsGame_ParticleSystemDone (ParticleSystemEvent target)
	{
		asked++;
		if(asked >= toAsk)
		{
			Debug.Log ("GAME DONE!");
			die (1);
		}
		else
		{
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}
}
