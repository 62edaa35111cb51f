/*
 * Plays one maze level chosen at random once in Start. The reload button fades the screen and
 * rebuilds that same level from its prefab. When the level reports the exit was reached, a sound
 * and stars play, and the game ends once the stars finish.
 */
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;

public class RockLabirintGame : GenericMainGameScript<int>
{
	[SerializeField] private int _currentLevelIndex;
	public AudioClip goodFXClip, clickFXClip;
	public GameObject _reloadButton;
	public ParticleSystemCleaner starsFX;
	
	public RockLevel[] _levels;
	private FadeScreen _fscreen;
	private Randomizer levelRandom;
	private SoundManager sManager;
	private SoundClip goodFXSoundclip, clickFXSoundclip;
	
	RockLevel _currentLevel;
	bool canClick = true;

	public void Start()
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
		clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");
		
		levelRandom = new Randomizer(_levels, false);
		// Starts invisible; OnFadeDone rebuilds the level when it turns VISIBLE and allows reload
		// again when it is INVISIBLE.
		_fscreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		_fscreen.FadeEvent += OnFadeDone;

		_reloadButton.AddComponent<MouseEventSystem>().MouseEvent += DoReload;
		
		_currentLevelIndex = levelRandom.getRandom(false);
		RenderLevel();
	}

	void DoReload(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK)
		{
			if (canClick)
			{
				// Blocks repeated reloads until the fade has cleared; the rock is stopped first so
				// its tween does not go on during the fade.
				canClick = false;
				_currentLevel._rock.Stop();
				_fscreen.FadeInOut(0.7f, 0.5f);
			}
		}
	}

	private void OnFadeDone(FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE)
		{
			RenderLevel();
		} 
		else if(state == FadeState.INVISIBLE)
		{
			canClick = true;
		}
	}
	
	private void RenderLevel()
	{
		if(_currentLevel)
			Destroy(_currentLevel.gameObject);

		// A fresh copy is instantiated and activated each time, so a reload restarts the level
		// from the prefab instead of resetting the old instance.
		_currentLevel = Instantiate(_levels[_currentLevelIndex]);
		_currentLevel.gameObject.SetActive(true);
		_currentLevel.LevelDone += OnCurrentLevelDone;
		_currentLevel._rock.ArrowClick += _rock_ArrowClick;
	}

    private void _rock_ArrowClick()
    {
		clickFXSoundclip.Play();
    }

    private void OnCurrentLevelDone()
	{
		goodFXSoundclip.Play();
		ParticleSystemCleaner par;
		par = Instantiate(starsFX, Vector3.zero, transform.rotation);
		par.ParticleSystemDone += RockLabirintGame_ParticleSystemDone;
	}

    private void RockLabirintGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        Debug.Log("GAME DONE!");
        die(1);
    }
}
