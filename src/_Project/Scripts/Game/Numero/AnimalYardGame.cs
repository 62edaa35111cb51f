/*
 * Runs a listening game: each round shows two big-yard and two small-yard animals as random
 * species, plays one species' voice, and the player must click that animal. CreateSequence picks
 * the species and collects their names, DoAsk plays one name through the VOICE layer, and
 * AnimalYardGame_OnClick compares the clicked animal's name with the last drawn one. A correct
 * click spawns stars whose end either asks the next name or, once the randomizer has no numbers
 * left, counts the round. Rounds repeat behind a fade until toAsk is reached, and canClick blocks
 * input while effects and fades run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class AnimalYardGame : GenericMainGameScript<string>
{
    public AudioClip[] gameClips;

    public ParticleSystemCleaner starsFX;
    public AudioClip[] animalClips;
    public ClickableAnimal[] bigYardAnimals;
    public ClickableAnimal[] smallYardAnimals;
    public GameObject relistenButton;

    public int toAsk;
    public int asked;

    private Randomizer BigAnimalRandomnes;
    private Randomizer SmallAnimalRandomnes;
    private Randomizer soundRandom;

    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> gameClipsList;

    private bool canClick = true;
    [SerializeField]
    private string[] _sequence;

    private FadeScreen FSCreen;

    public void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        // Voices are later found in the VOICE layer by the GameObject name of the chosen species,
        // so clip names must match those names. gameClipsList keeps the SFX order: index 0 is the
        // good sound and 1 the bad one.
        sManager.addSounds(animalClips, "VOICE");
        gameClipsList = sManager.addSounds(gameClips, "SFX");

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        // Species are drawn from the children of the first big and first small animal only, so
        // every slot of a kind must share that child layout.
        BigAnimalRandomnes = new Randomizer(bigYardAnimals[0].animalChild.children, false);
        SmallAnimalRandomnes = new Randomizer(smallYardAnimals[0].animalChild.children, false);

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;
        CreateSequence();
    }

    /// <summary>
    /// The new round is built while the fade screen covers the view (VISIBLE), and input opens
    /// again once it is INVISIBLE.
    /// </summary>
    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }else if (state == FadeState.VISIBLE)
        {
            CreateSequence();
        }
    }

    void DoRelisten(GameObject target,MouseEventType type)
    {
        if(type == MouseEventType.CLICK && canClick)
        {
            PlayCurrent();
        }
    }

    void CreateSequence()
    {
        // Each loop pass writes two names, so four slots fit at most two big animals, and
        // smallYardAnimals needs at least as many entries as bigYardAnimals; the order is big,
        // small, big, small.
        _sequence = new string[4];

        var index = 0;
        for(var i=0; i < bigYardAnimals.Length; i++)
        {
            bigYardAnimals[i].animalChild.setCurrentChildIndex(BigAnimalRandomnes.getRandom());
            smallYardAnimals[i].animalChild.setCurrentChildIndex(SmallAnimalRandomnes.getRandom());

            // Removing each handler before adding it keeps one subscription per animal, because
            // this method runs again after every fade.
            bigYardAnimals[i].OnClick -= AnimalYardGame_OnClick;
            smallYardAnimals[i].OnClick -= AnimalYardGame_OnClick;
            bigYardAnimals[i].OnClick += AnimalYardGame_OnClick;
            smallYardAnimals[i].OnClick += AnimalYardGame_OnClick;

            _sequence[index] = bigYardAnimals[i]._name;
            index++;
            _sequence[index] = smallYardAnimals[i]._name;
            index++;

        }

        soundRandom = new Randomizer(_sequence);
        
        DoAsk();
    }


    void DoAsk()
    {
        // Bad answers are cleared for each question, so a wrong animal shakes again when the next
        // name is asked.
        ResetBadAnswers();

        canClick = true;
        var rand = soundRandom.getRandom();
        Debug.Log(_sequence[rand]);
        sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(_sequence[rand]));
    }

    void AnimalYardGame_OnClick(ClickableAnimal target)
    {
        if (!canClick) return;

        // Answers are compared by name rather than by object, against the _sequence entry at the
        // index DoAsk drew last.
        if (target._name == _sequence[soundRandom.randomRule.getLastBlock()])
        {
            canClick = false;
            Debug.Log("Good!");

            sManager.StopAll();

            gameClipsList[0].Play();
            target.DoColor();

            // When the randomizer reports no numbers left, the round counts as done instead of
            // asking another name.
            if (!soundRandom.randomRule.hasNumbersLeft())
            {
                Debug.Log("Sequence done!");
                
                Instantiate(starsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += sequenceDone;
            }
            else
            {
                Instantiate(starsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += Next;
            }
        }
        else
        {
            // Each wrong name gives feedback only once per question; repeated clicks on it are
            // ignored.
            if (IsUniqueBadAnswer(target._name))
            {
                Debug.Log("Bad!");

                gameClipsList[1].Play();
                target.transform.DOShakePosition(.5f, new Vector3(.5f, 0, 0), 10, 90, false, true);
                RegisterBadAnswer(target._name);
            }
        }
    }

    void PlayCurrent()
    {
        // The current clip is replayed only when it is not already playing, so repeated relisten
        // clicks do not stack voices.
        if(!sManager.IsPlaying(sManager.getLayerByName("VOICE").getSoundByName(_sequence[soundRandom.randomRule.getLastBlock()])))
            sManager.Play(sManager.getLayerByName("VOICE").getSoundByName(_sequence[soundRandom.randomRule.getLastBlock()]));
    }

    void Next(ParticleSystemEvent target)
    {
        DoAsk();
    }


    /// <summary>
    /// asked counts finished rounds. With toAsk 3, the third finished round calls die(1), and
    /// earlier rounds fade to a new one.
    /// </summary>
    void sequenceDone(ParticleSystemEvent target)
    {
        asked++;

        if(asked >= toAsk)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            
        }else
            FSCreen.FadeInOut(.7f, .5f);
    }

}


/// <summary>
/// Wraps one yard slot. Its own child index selects BIG or SMALL, its current child is a sequence
/// of species, and each species holds a sequence that is clickable at index 0 and coloured by
/// DoColor at index 1.
/// </summary>
public class ClickableAnimal : ObjectSequence
{
    public event UnityEngine.Events.UnityAction<ClickableAnimal> OnClick;
    public ObjectSequence animalChild;
    public string _name;
    ObjectSequence selectedAnimal;

    public bool _clickable {
        get {
            return selectedAnimal && selectedAnimal.CurrentChild.GetComponent<ObjectSequence>().CurrentChildIndex == 0;
        } }

    public AnimalType animalType;

    public enum AnimalType
    {
        BIG,
        SMALL
    }


    public void Awake()
    {
        if (!UnityEngine.Application.isPlaying) return;

        // This is skipped outside play mode. animalType is cast from the outer index, so 0 means
        // BIG and 1 means SMALL.
        animalChild = CurrentChild.GetComponent<ObjectSequence>();
        animalChild.CurrentChildChanged += AnimalChild_CurrentChildChanged;
        animalType = (AnimalType)CurrentChildIndex;
    }

    public void DoColor()
    {
        selectedAnimal.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
    }

    /// <summary>
    /// Runs whenever the species changes. The shown species' current child gets the click listener,
    /// which is removed first so that reselecting the same species keeps only one handler. _name
    /// takes the species object's name, which is then used to look up the voice.
    /// </summary>
    void AnimalChild_CurrentChildChanged(ObjectSequence target,uint index)
    {
        selectedAnimal = target;
        target.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent -= OnAnimalClick;
        target.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnAnimalClick;
        _name = target.CurrentChild.name;

    }

    void OnAnimalClick(GameObject target,MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
            OnClick?.Invoke(this);
    }
}
