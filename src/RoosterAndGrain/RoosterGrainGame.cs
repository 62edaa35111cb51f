/*
 * A drop-the-grain game: a grain follows the pointer horizontally, a mouse press lets it fall
 * under physics, and the rooster of the current level turns to face it. Hitting the rooster plays
 * stars, and their end advances the level through a fade. Hitting a wall or puddle, or falling
 * below min_Y, waits 1.5 s and spawns a new grain. The fade screen's events tie the steps
 * together: fully visible swaps levels, fully invisible spawns the next grain.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;

using DG.Tweening;
using EduUtils.Sound;

public class RoosterGrainGame : GenericMainGameScript<string>
{
	public float smoothTime = 0.3F;
	public AudioClip goodFXClip;
	public AudioClip badFXClip;

	public ParticleSystemCleaner[] sparkles;

	public RoosterLevel[] levels;

	public ParticleSystemCleaner starsFX;

	public ObjectSequence rooster;
	public GameObject grainPrefab;

	public float min_Y;

	private Vector3 velocity = Vector3.zero;

	private GameObject _grain;
	private Rigidbody2D _grainRigidbody;

	/// <summary>
	/// True from each spawn until the first mouse press; while true the grain tracks the pointer.
	/// </summary>
	private bool _following = true;

	private int _currentLevelIndex;

	private FadeScreen FSCreen;
	private SoundManager sManager;

	private SoundClip goodFXSoundclip;
	private SoundClip badFXSoundclip;

	public void Start() {
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();
		goodFXSoundclip = sManager.addSound (goodFXClip, "SFX");
		badFXSoundclip = sManager.addSound (badFXClip, "SFX");

		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;

		ShowLevel ();
		SpawnGrain ();
	}

	/// <summary>
	/// Both branches are driven by FadeInOut from Continue: when the screen is covered, the level
	/// at _currentLevelIndex - 1 is the one just finished, because Continue has already incremented
	/// the index.
	/// </summary>
	private void FSCreen_FadeEvent(FadeScreen target, FadeState state) {
		if (state == FadeState.INVISIBLE) {
			SpawnGrain ();
		} else if (state == FadeState.VISIBLE) { 
			levels [_currentLevelIndex - 1].gameObject.SetActive (false);
			ShowLevel ();
		}
	}

	public void Update () {
		if (_grain != null)
		{
			if (_following) {
				Vector3 mousePos = EduUtils.Common.EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
				mousePos.z = 0f;
				// Only x follows the pointer while y is kept; velocity carries SmoothDamp's state
				// between frames, so the grain eases in over about smoothTime seconds.
				_grain.transform.position = Vector3.SmoothDamp(_grain.transform.position, new Vector3(mousePos.x, _grain.transform.position.y), ref velocity, smoothTime);
			}

			// GetMouseButton is true while held, so the grain is released on the first frame of a
			// press and is never picked up again.
			if (Input.GetMouseButton(0))
			{
				_following = false;
				_grainRigidbody.bodyType = RigidbodyType2D.Dynamic;
			}

			if (rooster != null)
			{
				Vector3 theScale = rooster.transform.localScale;
				// The rooster faces the grain: x scale is -1 when the grain is at or right of it,
				// 1 otherwise, overwriting any other x scale.
				bool flipScaleX = _grain.transform.position.x >= rooster.transform.position.x;
				theScale.x = flipScaleX ? -1 : 1;
				rooster.transform.localScale = theScale;
			}

			// Falling below min_Y counts as a miss, the same as hitting a destroyer wall, but
			// plays no sound.
			if (_grain.transform.position.y <= min_Y) {
				rooster.setCurrentChildIndex (4);
				Destroy (_grain.gameObject);
				StartCoroutine (GrainCollectFail ());
			}
		}
	}

	private void ShowLevel() {
		levels [_currentLevelIndex].gameObject.SetActive (true);
		rooster = levels [_currentLevelIndex].rooster;
	}

	private void SpawnGrain ()
	{
		Debug.Log ("Spawning grain!");

		// Only one grain exists at a time; each new one gets its own ColliderEventSystem so its
		// hits reach GrainColliding.
		if (_grain != null)
		{
			Destroy (_grain);
		}

		_grain = Instantiate(grainPrefab);
		_grain.AddComponent<ColliderEventSystem>().ColliderEntered += GrainColliding;

		_grainRigidbody = _grain.GetComponent<Rigidbody2D>();

		_following = true;

		// The rooster goes back to child 0 for the new attempt.
		rooster.setCurrentChildIndex(0);
	}

	private void GrainColliding(ColliderEventSystem eventTarget, Collider2D other)
	{
		// A success spawns no grain here; the next grain comes from the fade's INVISIBLE event
		// after Continue.
		if (other.tag == "rooster") {
			Destroy (_grain.gameObject);
			rooster.setCurrentChildIndex (3);
			ParticleSystemCleaner ps = Instantiate (starsFX, rooster.transform.position, Quaternion.identity);
			ps.ParticleSystemDone += Continue;
			goodFXSoundclip.Play ();
		} else if (other.tag == "destroyer_wall") {
			rooster.setCurrentChildIndex (4);
			Destroy (_grain.gameObject);
			StartCoroutine (GrainCollectFail ());
			badFXSoundclip.Play ();

		} else if (other.tag == "puddle") {
			rooster.setCurrentChildIndex (4);
			// The puddle's parent sequence picks the sparkle prefab: a puddle showing child 2
			// spawns sparkles[2] half a unit below the grain, so sparkles needs an entry per
			// puddle variant.
			int index = (int) other.transform.parent.GetComponent<ObjectSequence> ().CurrentChildIndex;
			var pos = new Vector3 (_grain.transform.position.x, _grain.transform.position.y - 0.5f);
			Instantiate (sparkles [index], pos, transform.rotation);
			StartCoroutine (GrainCollectFail ());
			Destroy (_grain.gameObject);
			badFXSoundclip.Play ();
		}
	}

	private IEnumerator GrainCollectFail() {
		yield return new WaitForSeconds (1.5f);
		SpawnGrain ();
	}

	private void Continue(ParticleSystemEvent target) {
		// With 3 levels, the third success raises the index to 3, which equals levels.Length, so
		// the game ends through die(1) without a fade.
		_currentLevelIndex++;

		if (_currentLevelIndex >= levels.Length) {
			Debug.Log ("GAME DONE!");
			die (1);
			return; // Exit
		}

		FSCreen.FadeInOut (0.7f, 0.5f);
	}
}
