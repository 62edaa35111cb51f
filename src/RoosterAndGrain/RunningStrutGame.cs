/*
 * A side-scrolling run: clouds, houses and grass tween to set end positions while the strut runs
 * in place. A detector trigger reads each obstacle's type as it passes and retags it "obstacle"; a
 * click then jumps for DOWN obstacles and ducks otherwise. If the strut body touches a retagged
 * obstacle, the obstacle is hidden, a puff plays and sad faces show until the puff ends. The round
 * ends when the grass tween completes.
 */
using System.Collections.Generic;
using UnityEngine;
using EduUtils;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Dictionaries;
using EduUtils.Annotations;
using EduUtils.GameUtil;
using DG.Tweening;

public class RunningStrutGame : GenericMainGameScript<uint> {
	public float strutJumpPositionYAmount = 1f;
	public float strutJumpOrDuckDuration = 1f;
	public float strutJumpAnimTime = 0.6f;
	public float strutDuckAnimTime = 0.6f;

	public AudioClip[] gameClips;

	public ParticleSystemCleaner puffFX;

	public Transform cloudsTransform;
	public float cloudsEndPositionX;
	public float cloudsMoveDuration;

	public Transform housesTransform;
	public GameObject strutBody;
	public GameObject strutSmoke;
	public GameObject[] happyFaces;
	public GameObject[] sadFaces;
	public float housesEndPositionX;
	public float housesMoveDuration;

	public Transform grassesTransform;
	public float grassesEndPositionX;
	public float grassesMoveDuration;

	public Transform strutTransform;
	public Animator strutAnimator;
	public ObjectSequence[] houseSequences;
	public ObjectSequence[] obstacleSequences;

	public GameObject obstacleTypeDetector;

	private Randomizer houseRandomizer;
	private Randomizer obstacleUpRandomizer;
	private Randomizer obstacleDownRandomizer;

	private float strutGroundPositionY;
	/// <summary>
	/// Cleared on each click and set again when the jump or duck finishes; EndGame clears it for
	/// good.
	/// </summary>
	private bool canClick;

	/// <summary>
	/// Holds the enum's default (zero) value until the detector first fires.
	/// </summary>
	private ObstacleTypeEnum obstacleType;

	private SoundManager sManager;

	private List<SoundClip> gameClipsList;

	void Start () {
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();
		// Clips are used by position: 0 on hitting an obstacle, 1 on a jump, 2 on a duck, so
		// gameClips needs at least three entries.
		gameClipsList = sManager.addSounds (gameClips, "SFX");

		// Read before any tween runs; every landing returns to this y.
		strutGroundPositionY = strutTransform.position.y;
		obstacleTypeDetector.AddComponent<ColliderEventSystem> ().TriggerEntered += ObstacleTypeDetectorEntered;
		strutBody.AddComponent<ColliderEventSystem> ().TriggerEntered += StrutBodyEntered;

		// All house sequences draw from the first one's children, so they must share the same
		// child count.
		houseRandomizer = new Randomizer(houseSequences [0].children, true);
		foreach (ObjectSequence seq in houseSequences) {
			seq.setCurrentChildIndex (houseRandomizer.getRandom());
		}

		//assigning children of the obstcale of the types defined in prefab
		obstacleUpRandomizer = new Randomizer(GetObstacleChildren (ObstacleTypeEnum.UP), true);
		obstacleDownRandomizer = new Randomizer(GetObstacleChildren (ObstacleTypeEnum.DOWN), true);
		// UP and DOWN obstacles are tracked separately, so only successive sequences of the same
		// type are kept apart: an UP draw equal to the last UP child is drawn again.
		int prevUp = -1, prevDown = -1;
		foreach (ObjectSequence seq in obstacleSequences) {
			int up, down;

			if (seq.gameObject.GetComponent<ObstacleType>().obstacleType == ObstacleTypeEnum.UP) {
				do {
					up = obstacleUpRandomizer.getRandom ();
				} while(up == prevUp);
				prevUp = up;
				seq.setCurrentChildIndex(up);
			} else {
				do {
					down = obstacleDownRandomizer.getRandom ();
				} while(down == prevDown);
				prevDown = down;
				seq.setCurrentChildIndex(down);
			}
		}

		strutAnimator.Play ("strut_running");

		//Moving vorld and grass
		cloudsTransform.DOMoveX (cloudsEndPositionX, cloudsMoveDuration).SetEase (Ease.Linear);
		housesTransform.DOMoveX (housesEndPositionX, housesMoveDuration).SetEase (Ease.Linear);
		// Only the grass tween ends the game, so grassesMoveDuration sets the round length.
		grassesTransform.DOMoveX (grassesEndPositionX, grassesMoveDuration).SetEase (Ease.Linear).OnComplete (() => EndGame ());
	
		canClick = true;
	}

	private void StrutBodyEntered(ColliderEventSystem eventTarget, Collider2D other) {
		if (other.tag == "obstacle") {
			// Hiding the obstacle keeps it from triggering the body again.
			other.gameObject.SetActive (false);
			ParticleSystemCleaner ps = Instantiate (puffFX, other.transform.position, transform.rotation);
			ps.ParticleSystemDone += Puff_ParticleSystemDone;
			gameClipsList [0].Play ();
			ShowHappyFace (false);
		}
	}

	private void Puff_ParticleSystemDone (ParticleSystemEvent target) {
		ShowHappyFace (true);
	}

	private void ShowHappyFace(bool isHappy) {
		foreach (var h in happyFaces) {
			h.SetActive (isHappy == true);
		}
		foreach (var s in sadFaces) {
			s.SetActive (isHappy == false);
		}
	}

	private void ObstacleTypeDetectorEntered(ColliderEventSystem eventTarget, Collider2D other) {
		// The retag means each obstacle sets obstacleType once, and StrutBodyEntered reacts to it
		// only after this, since it checks for "obstacle".
		if (other.tag == "obstacleType") {
			other.tag = "obstacle";
			obstacleType = (other.transform.parent).gameObject.GetComponent<ObstacleType>().obstacleType;
		}
	}

	/// <summary>
	/// Returns the children of the first sequence with the given type, or null when none has it.
	/// </summary>
	private GameObject[] GetObstacleChildren(ObstacleTypeEnum obstacleType) {
		for (int i = 0; i < obstacleSequences.Length; i++) {
			if (obstacleSequences[i].gameObject.GetComponent<ObstacleType>().obstacleType == obstacleType) {
				return obstacleSequences [i].children;
			}
		}

		return null;
	}

	void Update () {
		if (Input.GetMouseButtonDown (0) && canClick == true) {
			canClick = false;
			DoJumpOrDuck ();

		} 
	}

	/// <summary>
	/// DOWN obstacles are jumped over; every other type is ducked under.
	/// </summary>
	private void DoJumpOrDuck () {
		if (obstacleType == ObstacleTypeEnum.DOWN) {
			strutAnimator.Play ("strut_jumping_good");
			// The strut rises over strutJumpAnimTime and holds; with the defaults, 0.6 + 1 s,
			// StrutLandDown runs 1.6 s after the click.
			strutTransform.DOMoveY (strutGroundPositionY + strutJumpPositionYAmount, strutJumpAnimTime).SetEase (Ease.Linear);
			gameClipsList [1].Play ();
			Invoke ("StrutLandDown", strutJumpAnimTime + strutJumpOrDuckDuration);
		} else {
			strutAnimator.Play ("strut_down_good");
			strutSmoke.SetActive (true);
			gameClipsList [2].Play ();
			// A duck moves nothing; StrutStandUp follows after strutDuckAnimTime +
			// strutJumpOrDuckDuration.
			Invoke ("StrutStandUp", strutDuckAnimTime + strutJumpOrDuckDuration);
		}
	}

	private void StrutLandDown() {
		strutAnimator.Play ("strut_jumping_good_reverse");
		// The descent lasts as long as the current animator state, and input returns only when
		// this tween completes.
		strutTransform.DOMoveY (strutGroundPositionY, strutAnimator.GetCurrentAnimatorStateInfo (0).length).SetEase(Ease.Linear).OnComplete(() => canClick = true);
	}
		
	private void StrutStandUp()
	{
		strutAnimator.Play ("strut_down_good_reverse");
		Invoke ("StopStrutSmoke", 0.25f);
		// Input returns at once while the smoke lingers another 0.25 s.
		canClick = true;
	}

	private void StopStrutSmoke() {
		strutSmoke.SetActive (false);
	}

	private void EndGame() {
		// Drops pending land, stand-up and smoke calls so none of them runs after the end.
		CancelInvoke ();
		strutSmoke.SetActive (false);
		canClick = false;

		strutAnimator.Play ("strut_idle");

		// The grass tween has already finished; DOKill(false) stops the other two where they are
		// instead of snapping them to their ends.
		cloudsTransform.DOKill (false);
		housesTransform.DOKill (false);

		Debug.Log("END GAME GOOD!");

		die (1);
	}
}
