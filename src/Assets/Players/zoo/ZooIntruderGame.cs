/*
 * Runs rounds of a find-the-intruder game, in which each round shows a shuffled row of animals,
 * some of them intruders. CreateSequence picks which slots are intruders and which animal each one
 * shows, then hooks up the click handlers. A correct click counts the intruder and slides it off
 * screen toward the side its FaceLook faces. When all intruders are found, EndRound either ends
 * the game or fades the screen. Once the fade fully covers the screen, the fade handler moves the
 * slid animals back to their recorded X and builds the next round. Clicks return when the fade
 * clears.
 */
using DG.Tweening;
using EduGamePackage;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System.Collections.Generic;
using UnityEngine;
using ObjectSequence = EduUtils.Visual.ObjectSequence;

public class ZooIntruderGame : GenericMainGameScript<GameObject>
{
    #region Serialize fields
    public AudioClip[] gameClips;
    public ParticleSystemCleaner ParticleSystemCleaner;
    public ObjectSequence[] animals;
    /// <summary>
    /// EndRound calls die(1) once roundIndex reaches this value.
    /// </summary>
    public int _rounds;
    /// <summary>
    /// The configured value applies only to rounds 0 and 1. From round 2 onward, CreateSequence
    /// overwrites it with 2 or 3.
    /// </summary>
    public int _intruderCount = 1;
    public float timeCalcDistance = 1.0f; //every timeCalcDistance we wiil add timeCalcDuration of time - ONLY FOR TIME!
    public float timeCalcDuration = 0.07f; //for every timeCalcDistance + timeCalcDuration sec.
    #endregion

    #region Private fields
    //Randomnes
    private Randomizer intruderAnimalRandom, normalAnimalRandom;

    //Time
    private TimeCalculator timeCalc;

    //const
    private const string INTRUDER = "intruder";
    /// <summary>
    /// This is reset at the end of CreateSequence and raised once per found intruder, because the
    /// click handler is removed from each intruder that is found.
    /// </summary>
    private int intruderFound = 0;
    /// <summary>
    /// EndRound advances this index. It decides when the intruder count turns random and when the
    /// game ends.
    /// </summary>
    private int roundIndex = 0;

    //helpers
    private List<FaceLook> movedIntrudersFaceLooks = new List<FaceLook>();

    //screen
    private EduUtils.Visual.FadeScreen.FadeScreen FSCreen;

    //private
    private bool canClick = true;
    #endregion

    #region Sound fields
    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> gameClipsList;
    #endregion

    public void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        gameClipsList = sManager.addSounds(gameClips, "SFX");

        timeCalc = new TimeCalculator(timeCalcDistance, timeCalcDuration);

        // Both randomizers come from animals[0]'s two sub-sequences: child 0 holds the intruder
        // variants and child 1 the normal ones. The drawn indices are applied to the matching
        // sub-sequence of every animal.
        intruderAnimalRandom = new Randomizer(animals[0].children[0].GetComponent<EduUtils.Visual.ObjectSequence>().children);
        normalAnimalRandom = new Randomizer(animals[0].children[1].GetComponent<EduUtils.Visual.ObjectSequence>().children);


        // The fade starts invisible. FSCreen_FadeEvent reacts when the screen is fully covered and
        // when it is fully cleared again.
        FSCreen = EduUtils.Visual.FadeScreen.FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;
        CreateSequence();       
    }

    private void FSCreen_FadeEvent(EduUtils.Visual.FadeScreen.FadeScreen target, EduUtils.Visual.FadeScreen.FadeState state)
    {
        // A fully cleared screen means the new round is showing, so clicks are allowed again.
        if (state == FadeState.INVISIBLE)
            canClick = true;
        else if (state == FadeState.VISIBLE)
        {
            //revert back
            foreach (FaceLook intruder in movedIntrudersFaceLooks)
            {
                // Only X is restored, because the slide changed only X, and FaceLook captured the
                // original X at Start.
                Transform outerAnimal = intruder.transform;
                outerAnimal.position = new Vector3(intruder.originalPositionX, outerAnimal.position.y, outerAnimal.position.z);
            }
            // The list is cleared so that the next round restores only its own intruders.
            movedIntrudersFaceLooks.Clear();
            CreateSequence();
        }
    }

    /// <summary>
    /// Create the sequence
    /// </summary>
    private void CreateSequence()
    {
        // Bad answers are tracked per clicked object and cleared each round.
        ResetBadAnswers();
        //randomize the animals
        ArrayUtils.randomize(ref animals);

        // The integer Range excludes 4. For example, with _rounds at 4, rounds 0 and 1 use the
        // configured _intruderCount, and rounds 2 and 3 each pick 2 or 3.
        if (roundIndex > 1)
            _intruderCount = Random.Range(2, 4);

        // After the shuffle, the first _intruderCount slots become intruders, so where the
        // intruders sit changes every round.
        for (int i = 0; i < animals.Length; i++)
        {
            //set animal sequence to visible/invisible
            if (i < _intruderCount) //_intruderCount - the number of intruders we need on the screen
                animals[i].setCurrentChildIndex(0);
            else
                animals[i].setCurrentChildIndex(1);

            ObjectSequence animalSequence = animals[i].CurrentChild.GetComponent<EduUtils.Visual.ObjectSequence>();
            #region Random checks
            // Resetting an emptied randomizer lets animals repeat once every variant has been
            // shown.
            if (!intruderAnimalRandom.randomRule.hasNumbersLeft())
                intruderAnimalRandom.randomRule.Reset();
            if (!normalAnimalRandom.randomRule.hasNumbersLeft())
                normalAnimalRandom.randomRule.Reset();
            #endregion
            animalSequence.setCurrentChildIndex((i < _intruderCount) ? intruderAnimalRandom.getRandom() : normalAnimalRandom.getRandom()); //set the animals to the random animals we created above(intruderAnimalRandom and normalAnimalRandom/

            //add the event on animal
            animalSequence.CurrentChild.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent -= OnAnimalCLick;
            // Removing the handler before adding it keeps a reused child from firing the handler
            // twice across rounds.
            animalSequence.CurrentChild.GetOrAddComponent<EduUtils.Events.MouseEventSystem>().MouseEvent += OnAnimalCLick;
        }
        intruderFound = 0;
    }

    /// <summary>
    /// Call when the animal is clicked
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnAnimalCLick(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick == true)
        {
            // The click arrives on the animal itself. Only a parent sequence named INTRUDER makes
            // the click a correct answer.
            ObjectSequence sequence = target.transform.parent.GetComponent<ObjectSequence>();
            if (sequence != null)
            {
                if (sequence.name == INTRUDER)
                {
                    // Clicks stay blocked until this intruder's slide ends, and until the fade
                    // clears if this was the last intruder.
                    canClick = false;
                    // Unsubscribing stops a second click on the same intruder from counting it
                    // again.
                    target.GetComponent<MouseEventSystem>().MouseEvent -= OnAnimalCLick;

                    Debug.Log("Good!");                                       
                    gameClipsList[0].Play();

                    Instantiate(ParticleSystemCleaner, Vector3.zero, transform.rotation); //add stars to game
                    intruderFound++;

                    FaceLook flook = target.GetComponent<FaceLook>();
                    movedIntrudersFaceLooks.Add(flook);
                    // The animal slides to x = -12 when it faces left and to +12 otherwise, so it
                    // leaves through the side it faces.
                    float moveToX = (flook.faceLook == FaceLookEnum.LEFT) ? -12f : 12f;
                    Vector3 _endingVec = new Vector3(moveToX, target.transform.position.y, target.transform.position.z);
                    float timeToMove = timeCalc.calcTime(target.transform.position, _endingVec);
                   
                    // InQuad starts slowly and then speeds up. The rotation shake on the next line
                    // runs for the same duration.
                    target.transform.DOMoveX(moveToX, timeToMove).SetEase(Ease.InQuad).OnComplete(IntruderMoveDone); //when the intruder animal is moved then we call IntruderMoveDone
                    target.transform.DOShakeRotation(timeToMove, 30f, 10, 90f, true);
                }
                else
                {
                    // Repeated clicks on the same wrong animal get no further reaction until the
                    // next round.
                    if (IsUniqueBadAnswer(target))
                    {
                        RegisterBadAnswer(target);
                        Debug.Log("BAD!");
                        gameClipsList[1].Play();
                        target.transform.DOShakePosition(0.5f, new Vector3(0.3f, 0, 0), 10, 10, false, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// We check if the intruderFound count >= the _intruderCount
    /// </summary>
    private void IntruderMoveDone()
    {
        // For example, with 3 intruders the first two slides re-enable clicks, and the third
        // schedules EndRound after one second with clicks still off.
        if (intruderFound >= _intruderCount)
        {
            Debug.Log("Sequence done!");
            Invoke("EndRound", 1.0f);
        }
        else
            canClick = true;
    }

    private void EndRound()
    {
        // For example, with _rounds at 4, the fourth finished round raises roundIndex to 4 and
        // ends the game; each earlier round fades the screen and rebuilds.
        roundIndex++;
        if (roundIndex >= _rounds)
        {
            Debug.Log("END GAME!");
            die(1);
        }
        else
            FSCreen.FadeInOut(0.7f, 0.5f);
    }
}
