/*
 * A listening game: a voice clip asks for a number of white or black sheep, and the player selects
 * sheep and presses check. Each round instantiates copies of the sheep templates with random inner
 * states and wires their clicks to toggle a selection border. A correct check makes the chosen
 * sheep act and plays stars, whose end either ends the game or fades to a rebuilt round; a wrong
 * check clears the selection. The fade screen's covered moment destroys and rebuilds the sheep,
 * and its cleared moment re-enables clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Annotations;

/// <summary>
/// One question: the VOICE clip named songString asks for sheepCount sheep of the given type.
/// </summary>
[Serializable]
public class SheepfoldDefinition {
	public string songString;
	public SheepType type;
	public int sheepCount;
}

public class SheepfoldGame : GenericMainGameScript<System.Collections.Generic.List<Sheep>> {

	public List<SheepfoldDefinition> sheepfoldDefinitions = new List<SheepfoldDefinition>();

	public ParticleSystemCleaner starsFX;
	public AudioClip[] qClips;
	public AudioClip[] gameClips;

	public GameObject checkButton;
	public GameObject relisetButton;

	public Sheep[] whiteSheeps;
	public Sheep[] blackSheeps;

	private Randomizer sheepStateRandom;
	private Randomizer questionRandom;

	private SheepfoldDefinition currentDefinition;
	private SheepType currentSheepType;

	[SerializeField]
	private List<Sheep> clickedSheeps;

	private List<ObjectSequence> spawnedSheeps;

	/// <summary>
	/// Set false on a correct answer and true again only when the fade clears.
	/// </summary>
	private bool canClick = true;
	private bool loadDone;

	private FadeScreen FSCreen;
	private SoundManager sManager;

	private List<SoundClip> gameClipsList;

	public void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();

		sManager.addSounds (qClips, "VOICE");
		gameClipsList = sManager.addSounds (gameClips, "SFX");

		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;
		
		// States come from the first white sheep's inner sequence, so every template needs that
		// child count; a sheep's state index is also its DoAction index on a correct answer.
		sheepStateRandom = new Randomizer (whiteSheeps [0].CurrentChild.GetComponent<ObjectSequence> ().children);
		questionRandom = new Randomizer (sheepfoldDefinitions);

		checkButton.AddComponent<MouseEventSystem> ().MouseEvent += DoCheck;
		relisetButton.AddComponent<MouseEventSystem> ().MouseEvent += DoRelisten;

		CreateLevel ();
	}

	private void DoRelisten (GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK && canClick == true) {
			PlaySound ();
		}
	}

	private void PlaySound() {
		// The question is not restarted while it is still playing, so repeated relisten clicks
		// don't stack.
		if (!SoundManager.getInstance ().IsPlaying (SoundManager.getInstance ().getLayerByName ("VOICE").getSoundByName (currentDefinition.songString)))
			SoundManager.getInstance ().Play (SoundManager.getInstance ().getLayerByName ("VOICE").getSoundByName (currentDefinition.songString));
	}

	private void FSCreen_FadeEvent (FadeScreen target, FadeState state) {
		if (state == FadeState.INVISIBLE) {
			canClick = true;
		} else if (state == FadeState.VISIBLE) { 
			// The screen is fully covered here, so the old sheep are replaced without being seen.
			foreach (ObjectSequence seq in spawnedSheeps) {
				Destroy (seq.gameObject);
			}
			sheepStateRandom.randomRule.Reset ();
			CreateLevel ();
		}
	}

	public void Update () {
		// loadDone is false from a correct answer until the next CreateLevel, holding the check
		// button's visibility during the transition.
		if (loadDone) {
			checkButton.SetActive (clickedSheeps.Count > 0);
		}
	}

	private void DoCheck(GameObject target, MouseEventType type) {		
		if (type == MouseEventType.CLICK && canClick == true && clickedSheeps.Count > 0) {

			// If the question asks for 3 WHITE, 3 white sheep pass, while 2 white, or 3 with one
			// black, fail.
			if (clickedSheeps.All (e => e.type == currentSheepType) && clickedSheeps.Count() == currentDefinition.sheepCount ) {
				canClick = false;
				Debug.Log ("Good!");
				gameClipsList [0].Play ();
				loadDone = false;
				foreach (var s in clickedSheeps) {
					s.ShowBorder (false);
					// Each sheep acts by its inner state: state 1 makes it jump in place four
					// times.
					s.DoAction ((int) s.CurrentChild.GetComponent<ObjectSequence> ().CurrentChildIndex);
				}
				ParticleSystemCleaner ps = Instantiate (starsFX, Vector3.zero, transform.rotation);
				ps.ParticleSystemDone += SheepfoldGame_ParticleSystemDone;

			} else {
				// When IsUniqueBadAnswer accepts the selection, borders are cleared, the set goes
				// to RegisterBadAnswer and selection restarts; otherwise nothing changes.
				if (IsUniqueBadAnswer (clickedSheeps)) {
					foreach (var s in clickedSheeps) {
						s.ShowBorder (false);
					}
					RegisterBadAnswer (clickedSheeps);
					clickedSheeps = new List<Sheep> ();
					Debug.Log ("Bad!");
					gameClipsList [1].Play ();
				}
			}
		}
	}

	private void SheepfoldGame_ParticleSystemDone (ParticleSystemEvent target) {
		// The game ends once the question randomizer has no numbers left; otherwise the fade
		// rebuilds the round.
		if (!questionRandom.randomRule.hasNumbersLeft ()) {
			Debug.Log ("Game done!");
			die (1);
			return; // Exit
		}

		FSCreen.FadeInOut (0.7f, 0.5f);
	}

	private void CreateLevel() {
		// The templates stay untouched; each round works only on fresh copies.
		spawnedSheeps = new List<ObjectSequence> ();

		for (int i = 0; i < whiteSheeps.Length; i++) {
			ObjectSequence seq = Instantiate (whiteSheeps [i]);
			seq.gameObject.SetActive (true);
			ObjectSequence sheep = seq.CurrentChild.GetComponent<ObjectSequence> ();
			sheep.setCurrentChildIndex (sheepStateRandom.getRandom ());
			sheep.CurrentChild.AddComponent<MouseEventSystem> ().MouseEvent += OnSheepClick;
			spawnedSheeps.Add (seq);
		}

		// Resetting the rule lets the black sheep draw from the full state set again, independent
		// of the white ones.
		sheepStateRandom.randomRule.Reset ();

		for (int i = 0; i < blackSheeps.Length; i++) {
			ObjectSequence seq = Instantiate (blackSheeps [i]);
			seq.gameObject.SetActive (true);
			ObjectSequence sheep = seq.CurrentChild.GetComponent<ObjectSequence> ();
			sheep.setCurrentChildIndex (sheepStateRandom.getRandom ());
			sheep.CurrentChild.GetOrAddComponent<MouseEventSystem> ().MouseEvent += OnSheepClick;
			spawnedSheeps.Add (seq);
		}

		clickedSheeps = new List<Sheep> ();

		loadDone = true;

		DoAsk ();
	}

	private void DoAsk()
	{
		int questionIndex = questionRandom.getRandom ();
		currentDefinition = sheepfoldDefinitions[questionIndex];
		Debug.Log (currentDefinition.songString);
		currentSheepType = currentDefinition.type;

		SoundManager.getInstance().Play(SoundManager.getInstance().getLayerByName("VOICE").getSoundByName(currentDefinition.songString));

		clickedSheeps = new List<Sheep> ();

		// Called for each question, so bad-answer tracking restarts with it.
		ResetBadAnswers ();
	}

	private void OnSheepClick(GameObject target, MouseEventType type) {
		if (type == MouseEventType.CLICK && canClick == true) {

			// The click lands on a nested child, and the Sheep component is looked up on the
			// topmost transform, so spawned sheep must be root objects.
			Sheep sheep = target.transform.root.GetComponent<Sheep> ();

			// Sheep marked idle by DoAction ignore clicks until ResetSheep clears the flag.
			if (sheep.isIdle) {
				return;
			}

			// A second click on a selected sheep deselects it.
			if (!clickedSheeps.Contains (sheep)) {
				sheep.ShowBorder (true);
				clickedSheeps.Add (sheep);
			} else {
				sheep.ShowBorder (false);
				clickedSheeps.Remove (sheep);
			}
			gameClipsList [2].Play ();
		}
	}
}
