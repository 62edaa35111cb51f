/*
 * Runs a round-based matching game: a random animal is shown, and the player must click the family
 * box whose family sprites were set to that same animal. Start registers the sounds, hooks a click
 * handler onto every family box and starts the first round through DoGame. A correct click tweens
 * the animal to that family's go point and spawns stars. When the stars finish, the game either
 * ends after numberOfGames correct rounds or resets the animal and starts another round. Wrong
 * clicks that pass IsUniqueBadAnswer are registered and shake the clicked box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Common;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.GameUtil;

public class FindAnimalFamilyGame : GenericMainGameScript<GameObject>
{
	public int numberOfGames = 5;
	public float timeCalcTime = 0.5f;
	public float timeCalcDistance = 1;

	public AudioClip[] gameClips;
	public ParticleSystemCleaner starsFX;

	public ObjectSequence animalSequence;
	public Transform animalTransform;
	public MultiDimensionalSpriteArray[] animalFamilies;
	public GameObject[] familyBoxes;
	public Transform[] goPoints;

	//Other variables
	bool canClick;
	int currentAnimalIndex;
	Randomizer animalRandomizer;

	int correctFamilyIndex;

	/// <summary>
	/// -1 matches no real index, so the first round's do-while picks are accepted on the first try.
	/// </summary>
	int lastAnimalIndex = -1;
	int lastCorrectFamilyIndex = -1;
	/// <summary>
	/// Counts only correct answers; it is compared with numberOfGames each time a round's stars
	/// finish.
	/// </summary>
	int gamesAsked = 0;
	Vector3 animalOriginalPosition;

	TimeCalculator timeCalc;

	SoundManager sManager;
	List<SoundClip> gameClipsList;

	void Start()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		gameClipsList = sManager.addSounds (gameClips, "SFX");

		animalOriginalPosition = animalTransform.position;
		timeCalc = new TimeCalculator (timeCalcDistance, timeCalcTime);

		animalRandomizer = new Randomizer (animalSequence.children);
		foreach(GameObject go in familyBoxes)
		{
			go.AddComponent<MouseEventSystem>().MouseEvent += FamilyBoxClicked;
		}
		DoGame ();
	}

	void FamilyBoxClicked (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick)
		{
			// The order of familyBoxes must match animalFamilies and goPoints, since the same
			// correctFamilyIndex indexes all three.
			if (target == familyBoxes [correctFamilyIndex])
			{
				// Blocks further clicks until DoGame sets canClick again for the next round.
				canClick = false;
				Debug.Log ("Good");

				gameClipsList [0].Play ();
				gamesAsked++;
				float moveAndScaleTime = timeCalc.calcTime (animalTransform.position, goPoints[correctFamilyIndex].position);

				// Scale and move share one duration, so the animal reaches the scale of the
				// family's first entry as it arrives; only the move tween calls
				// AnimalMoveComplete.
				animalTransform.DOScale (animalFamilies [correctFamilyIndex][0].transform.localScale, moveAndScaleTime).SetEase(Ease.InQuad);
				animalTransform.DOMove (goPoints [correctFamilyIndex].position, moveAndScaleTime).SetEase (Ease.InQuad).OnComplete(AnimalMoveComplete);
				
			}
			else
			{
				if (IsUniqueBadAnswer (target))
				{	
					RegisterBadAnswer (target);

					Debug.Log ("Bad");
					gameClipsList [1].Play ();

					int badFamilyIndex = System.Array.IndexOf(familyBoxes, target);

					StartCoroutine (ShakeBadFamily (badFamilyIndex));
				}
			}
		}
	}

	IEnumerator ShakeBadFamily (int badFamilyIndex)
	{
		// Clicks stay blocked for the whole shake: three cycles of 0.07 s out by 0.2 units and
		// 0.07 s back, each waited as 0.14 s, about 0.42 s in all.
		canClick = false;
		// The start X is read once, so every return tween goes back to the same point instead of
		// drifting.
		float badFamilyBoxPositionX = familyBoxes[badFamilyIndex].transform.position.x;
		for (int i = 0; i < 3; i++)
		{
			familyBoxes [badFamilyIndex].transform.DOMoveX (badFamilyBoxPositionX + 0.2f, 0.07f).SetEase (Ease.Linear).OnComplete(()=>{
				familyBoxes [badFamilyIndex].transform.DOMoveX (badFamilyBoxPositionX, 0.07f).SetEase (Ease.Linear);
				});
			yield return new WaitForSeconds (0.14f);
		}
		canClick = true;
	}

	void AnimalMoveComplete ()
	{
		// The stars appear where the animal landed, and the next step waits for their
		// ParticleSystemDone event.
		Instantiate (starsFX, animalTransform.position, this.transform.rotation).ParticleSystemDone += Star_ParticleSystemDone;
	}

	void Star_ParticleSystemDone (ParticleSystemEvent target)
	{
		if (gamesAsked >= numberOfGames)
		{
			Debug.Log ("END GAME GOOD!");
			die (1);
		}
		else
		{
			// Puts the animal back at its start and at scale 1 at once (a zero-duration tween)
			// before the next round picks a new animal.
			animalTransform.position = animalOriginalPosition;
			animalTransform.DOScale (1, 0);
			DoGame ();
		}
	}

	void DoGame()
	{
		ResetBadAnswers ();
		// Redraws until the pick differs from the previous round's animal, so the same animal
		// never shows twice in a row.
		do
		{
			currentAnimalIndex = animalRandomizer.getRandom ();
		} while (currentAnimalIndex == lastAnimalIndex);
		lastAnimalIndex = currentAnimalIndex;
		animalSequence.setCurrentChildIndex(currentAnimalIndex);
			
		do
		{
			// Random.Range with ints excludes the upper bound, so this picks 0, 1 or 2 and never
			// repeats the last correct box; only the first three boxes can be correct.
			correctFamilyIndex = Random.Range (0,3);
		} while (correctFamilyIndex == lastCorrectFamilyIndex);
		lastCorrectFamilyIndex = correctFamilyIndex;
		ShuffleFamilies(correctFamilyIndex);

		canClick = true;
	}

	void ShuffleFamilies(int correctFamilyIndex)
	{
		for (int i = 0;i < animalFamilies.Length;i++)
		{
			int randomAnimalIndex;
			do
			{
				// Each family is given its own draw, redrawn until it is not the current animal.
				randomAnimalIndex = animalRandomizer.getRandom ();
			} while (randomAnimalIndex == currentAnimalIndex);

			// Every sequence in a family shows the same animal: the current one for the correct
			// family, the drawn one for each of the others.
			foreach (ObjectSequence animal in animalFamilies[i])
			{
				if (i == correctFamilyIndex)
				{
					animal.setCurrentChildIndex (currentAnimalIndex);
				}
				else
				{
					animal.setCurrentChildIndex (randomAnimalIndex);
				}
			}
		}
	}
}
