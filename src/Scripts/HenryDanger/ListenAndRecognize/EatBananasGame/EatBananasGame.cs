/*
 * Runs a listening game in which a size clip and then a color clip name one banana, and the player
 * clicks it for the dino to eat. Start registers sounds, shuffles colors and calls DoGame, which
 * picks an uneaten banana, plays both clips and enables clicks after a delay. A correct click
 * walks the dino over, lifts the banana to its nose, hides it and plays stars, then DoGame runs
 * again until all are eaten. A wrong click shows a sad pose for sadStateDuration.
 */
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class EatBananasGame : GenericMainGameScript<GameObject>
{
	public AudioClip[] gameClips;
	public GameObject relistenButton;
	public AudioClip[] sizeBananaClips;

	public AudioClip[] colorBananaClips;
	public float sadStateDuration = 2f, timeCalcMoveDuration = 0.5f, timeCalcMoveDistance = 1f;
	public ParticleSystemCleaner starsFX;
	public ObjectSequence dinoSequence;
	public Transform dinoTransform;
	public Transform dinoNosePoint;
	public ObjectSequence[] bananaSequences;

	private SoundManager sManager;
	private List<SoundClip> sizeBananaClipsList;
	private List<SoundClip> colorBananaClipsList;
	private List<SoundClip> gameClipsList;
	Randomizer bananaRandomizer, smallBananaColorRandomizer, bigBananaColorRandomizer;
	int currentBananaIndex;
	bool canClick;
	string previousBananaName = "";
	TimeCalculator timeCalc;
	int numberOfGame = 0, sizeBananaClipIndex, colorBananaClipIndex;
	List<int> usedIndexes = new List<int>();
	bool canAskNewColor = true;

	private void Start()
    {
		canClick = false;
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		sizeBananaClipsList = sManager.addSounds(sizeBananaClips, "VOICE");
		colorBananaClipsList = sManager.addSounds(colorBananaClips, "VOICE");
		gameClipsList = sManager.addSounds(gameClips, "SFX");

		relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
		timeCalc = new TimeCalculator(timeCalcMoveDistance, timeCalcMoveDuration);
		bananaRandomizer = new Randomizer(bananaSequences, true);
		// Color child ranges: big bananas draw from the lower half and small ones from the upper
		// half, e.g. 10 bananas give big 0 to 4 and small 5 to 9.
		bigBananaColorRandomizer = new Randomizer(0, bananaSequences.Length / 2 - 1, true);
		smallBananaColorRandomizer = new Randomizer(bananaSequences.Length / 2, bananaSequences.Length - 1, true);
		foreach (var item in bananaSequences)
		{
			item.gameObject.AddComponent<MouseEventSystem>().MouseEvent += BananaClicked;
		}
		ShuffleBananaColors();
		DoGame();
	}

	private void DoRelisten(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			if (canClick)
			{
				// Replays only while clicks are allowed and neither clip is playing, so a replay
				// does not start over a running prompt.
				if (!sManager.IsPlaying(sizeBananaClipsList[sizeBananaClipIndex]) && !sManager.IsPlaying(colorBananaClipsList[colorBananaClipIndex]))
				{
					StartCoroutine(PlayClips());
				}
			}
		}
	}

	private void DoGame()
	{

		if (canAskNewColor)
        {
            // Redraws until the banana is uneaten and its shown child name differs from the
            // previous answer's, so the same child name is not asked twice in a row.
            do
            {
				currentBananaIndex = bananaRandomizer.getRandom(false);
			} while (bananaSequences[currentBananaIndex].CurrentChild.name == previousBananaName || usedIndexes.Contains(currentBananaIndex));
			previousBananaName = bananaSequences[currentBananaIndex].CurrentChild.name;
			canAskNewColor = false;
		}

		sManager.CleanUp();
		sManager.StopAll();
		if (bananaSequences[currentBananaIndex].GetComponent<BananaType>().bananaType == BananaType.BananaTypes.Big)
        {
			sizeBananaClipIndex = 1;
        }
        else
        {
			sizeBananaClipIndex = 2;
		}

		// Clip index follows the shown child index, reduced by 5 from 5 upward, e.g. child 7 uses
		// color clip 2.
		colorBananaClipIndex = (int)bananaSequences[currentBananaIndex].CurrentChildIndex;
		if(colorBananaClipIndex >=5)
        {
			colorBananaClipIndex -= 5;
        }
		StartCoroutine(PlayClips());
		// Only the color clip's length is halved: a 2 second size clip and a 1 second color clip
		// open clicks after 2.5 seconds.
		Invoke("CanClick", sizeBananaClipsList[sizeBananaClipIndex].Length + colorBananaClipsList[colorBananaClipIndex].Length / 2f);
		
		Debug.Log(bananaSequences[currentBananaIndex].CurrentChild.name);
	}

	void ShuffleBananaColors()
    {
		int counter = 0;
		// Reassigns all colors until no neighbours in array order match or 100 attempts have run;
		// after 100 the last assignment stays even if neighbours match.
		do
        {
			counter++;
			foreach (var banana in bananaSequences)
			{
				if (banana.GetComponent<BananaType>().bananaType == BananaType.BananaTypes.Small)
				{
					banana.setCurrentChildIndex(smallBananaColorRandomizer.getRandom(false));
				}
				else
				{
					banana.setCurrentChildIndex(bigBananaColorRandomizer.getRandom(false));
				}
			}
		} while (TwoSameColorsAreNearEachOther() && counter < 100);
		
	}

	bool TwoSameColorsAreNearEachOther()
    {
		for (int i = 0; i < bananaSequences.Length-1; i++)
		{
			// Color is the part of the shown child's name after the first underscore, compared
			// between each banana and the next.
			var x = bananaSequences[i].CurrentChild.name.Split('_')[1];
			var y = bananaSequences[i + 1].CurrentChild.name.Split('_')[1];
			if (x == y)
				return true;
		}
		return false;
    }

	void CanClick()
    {
		canClick = true;
    }
	IEnumerator PlayClips()
    {
		sizeBananaClipsList[sizeBananaClipIndex].Play();
        yield return new WaitForSeconds(sizeBananaClipsList[sizeBananaClipIndex].Length);
        colorBananaClipsList[colorBananaClipIndex].Play();
    }

	void BananaClicked(GameObject target, MouseEventType type)
    {
		if (type == MouseEventType.CLICK)
		{
			if (canClick)
			{
				// Cleared for both outcomes; a correct answer gets it back from the CanClick delay
				// in the next DoGame, a wrong one from EndSadState.
				canClick = false;
				if (target == bananaSequences[currentBananaIndex].gameObject)
				{
					Debug.Log("Good!");
					gameClipsList[0].Play();
					numberOfGame++;
					usedIndexes.Add(currentBananaIndex);
					canAskNewColor = true;
					// Faces the dino toward the banana's parent: if the dino is to its right, X
					// scale becomes -1, otherwise 1, applied at once by a zero-length tween.
					if (dinoTransform.position.x > bananaSequences[currentBananaIndex].transform.parent.position.x)
					{
						if (dinoTransform.localScale.x != -1)
						{
							dinoTransform.DOScaleX(-1f, 0f);
						}
					}
					else
					{
						if (dinoTransform.localScale.x != 1)
						{
							dinoTransform.DOScaleX(1f, 0f);	
						}
					}

					float moveTime = timeCalc.calcTime(dinoTransform.position, bananaSequences[currentBananaIndex].transform.position);

					dinoTransform.DOMoveX(bananaSequences[currentBananaIndex].transform.position.x, moveTime)
					.SetEase(Ease.InOutExpo)
						.OnComplete(DinoMoveEnd);

					// Bobs the dino every 0.2 s while walking, each bob 0.1 s up and 0.1 s down,
					// until DinoMoveEnd cancels it.
					InvokeRepeating("MoveDinoUpAndDown", 0f, 0.2f);
				}
				else
				{
					Debug.Log("Bad!");
					SoundManager.getInstance().StopAll();
					gameClipsList[1].Play();
					dinoSequence.setCurrentChildIndex(1);
					Invoke("EndSadState", sadStateDuration);
				}
			}
		}
	}

	void MoveDinoUpAndDown()
    {
		dinoTransform.DOMoveY(dinoTransform.position.y + 0.4f, 0.1f).OnComplete(() =>
		{
		dinoTransform.DOMoveY(dinoTransform.position.y -0.4f, 0.1f);
		});
	}

	void DinoMoveEnd()
    {
		CancelInvoke("MoveDinoUpAndDown");
		dinoSequence.setCurrentChildIndex(2);
		// Detached so the banana moves on its own; only Y is tweened, so it goes straight up or
		// down to the nose height.
		bananaSequences[currentBananaIndex].transform.parent = null;
		float moveTime = timeCalc.calcTime(bananaSequences[currentBananaIndex].transform.position, dinoNosePoint.position);
		bananaSequences[currentBananaIndex].transform.DOMoveY(dinoNosePoint.position.y, moveTime)
			.SetEase(Ease.InOutExpo).OnComplete(EatBanana);
	}

	void EatBanana()
    {
		gameClipsList[2].Play();
		bananaSequences[currentBananaIndex].gameObject.SetActive(false);
		dinoSequence.setCurrentChildIndex(0);
		ParticleSystemCleaner par;
		Vector3 pos = new Vector3(dinoNosePoint.position.x, dinoNosePoint.position.y - 1f, dinoNosePoint.position.z);
		par = Instantiate(starsFX, pos, transform.rotation);
		par.ParticleSystemDone += EatBanana_ParticleSystemDone;
	}

    private void EatBanana_ParticleSystemDone(ParticleSystemEvent target)
    {
        // Each correct answer adds one, so the game ends after as many correct answers as there
        // are bananas.
        if (numberOfGame >= bananaSequences.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            DoGame();
        }
    }

    void EndSadState()
    {
		dinoSequence.setCurrentChildIndex(0);
		canClick = true;
	}
}
