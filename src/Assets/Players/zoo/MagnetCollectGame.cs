/*
 * Runs a magnet-collect game in which a swinging arm is dropped on a click to pick up tagged
 * objects, and the game ends once one object per bottle has been caught. Start gives the key shape
 * to one randomly chosen bottle and random other shapes to the rest, then starts the swing.
 * MoveMagnet swings the arm back and forth between two rotation poses. A click in Update kills
 * that tween and lowers the arm through StartCollect. If the magnet's trigger touches a
 * "magnetObject" during the drop, MagnetTrigger stops the drop and Collect lifts, destroys and
 * counts the object before returning the arm and resuming the swing. The collecting and triggerOn
 * flags keep a second drop or a second catch from starting while one is in progress.
 */
using DG.Tweening;
using EduGamePackage;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class MagnetCollectGame : GenericMainGameScript<string>
{
    #region Serialize fields
    public AudioClip[] gameClips;
    public ParticleSystemCleaner starsFX;
    public ObjectSequence[] bottleObjects;
    public GameObject magnet;
    public Transform magnetTransform;
    public Transform ataTransform;
    /// <summary>
    /// This value and timeCalcDuration configure the TimeCalculator that MoveMagnet uses to turn
    /// two positions into a swing duration.
    /// </summary>
    public float timeCalcDistance = 1.0f; //every timeCalcDistance we wiil add timeCalcDuration of time - ONLY FOR TIME!
    [SerializeField] public float timeCalcDuration = 0.1f; //for every timeCalcDistance + timeCalcDuration sec.

    /// <summary>
    /// These two transforms are the swing targets: their rotations drive the tween, and their
    /// positions feed the duration calculation.
    /// </summary>
    public Transform ataLeftPosAndRotation;
    public Transform ataRightPosAndRotation;
    /// <summary>
    /// The arm rises to this world position after a catch, before it returns to startPosition.
    /// </summary>
    public Vector3 goUpPosition;
    /// <summary>
    /// Only the y of this vector is used, as the depth of each drop; x follows the magnet and z
    /// stays the arm's own.
    /// </summary>
    public Vector3 endPositon;
    #endregion

    #region Sound fields
    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> gameClipsList;
    #endregion

    //private
    public Vector3 startPosition;
    /// <summary>
    /// No other bottle may show this child index, because Start redraws any random shape that
    /// equals it.
    /// </summary>
    public int KEY_INDEX = 3; //the index of the three for the shape

    //Time
    private TimeCalculator timeCalc;

    //trigger
    private bool triggerOn = true;
    /// <summary>
    /// This is the direction of the next swing, and each swing's completion callback flips it.
    /// </summary>
    private bool isGoingLeft = true;

    //sequence
    private bool collecting;
    /// <summary>
    /// Shape indices are drawn from bottleObjects[0]'s children and applied to every bottle.
    /// </summary>
    private Randomizer shapeRandom;
    /// <summary>
    /// This counts catches. Collect compares it with bottleObjects.Length to decide when the game
    /// ends.
    /// </summary>
    private int objectCollectedCount = 0;

    public void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        gameClipsList = sManager.addSounds(gameClips, "SFX");

        // The position is captured before any tween runs, so later moves can bring the arm back to
        // its resting spot.
        startPosition = ataTransform.position;

        timeCalc = new TimeCalculator(timeCalcDistance, timeCalcDuration);
        // Catches are detected on the magnet's own collider. The handler receives that component,
        // and its transform becomes the parent of a caught object.
        magnet.AddComponent<ColliderEventSystem>().TriggerEntered += MagnetTrigger;

        shapeRandom = new Randomizer(bottleObjects[0].children);

        //create the object sequence
        int tmpShape;
        // The integer Range excludes its upper bound, so with 4 bottles this gives 0 to 3 and
        // exactly one bottle gets the key shape.
        int keyShapeIndex = UnityEngine.Random.Range(0, bottleObjects.Length); //array of sequences, contains childrens - trianngle, sskval, sqere - array of sequences
        for (int i = 0; i < bottleObjects.Length; i++)
        {
            if (i == keyShapeIndex) //if i == random we take randomly from 0 to max length - all kind of  array of sequences, if we are lucky number is 3 - the triangle
            {
                bottleObjects[i].setCurrentChildIndex(KEY_INDEX); 
            }
            else
            {
                // The draw repeats until it differs from KEY_INDEX. Resetting an emptied
                // randomizer lets shapes repeat once all of them have been drawn.
                do
                {
                    if (!shapeRandom.randomRule.hasNumbersLeft())
                        shapeRandom.randomRule.Reset();
                    tmpShape = shapeRandom.getRandom();
                }
                while (tmpShape == KEY_INDEX);
                bottleObjects[i].setCurrentChildIndex(tmpShape);
            }
        }
        // Nothing moves until this first swing starts.
        MoveMagnet();
    }

    private void MagnetTrigger(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Contacts are ignored while a caught object is still being carried up and back.
        if (!triggerOn)
            return;
        
        if (other.tag == "magnetObject")
        {
            // This stops the drop tween midway, so the lift starts from wherever the catch
            // happened.
            ataTransform.DOKill();
            triggerOn = false;
            // Because of this reparenting, the object rides along with the arm during the lift.
            other.transform.SetParent(eventTarget.transform);
            gameClipsList[1].Play();
            Collect(other.gameObject);
        }
    }

    private void MoveMagnet()
    {
        // Clearing the flag here lets Update accept clicks again whenever a swing starts, whether
        // after a miss or after a catch.
        collecting = false;
        if(isGoingLeft)
        {
            // The duration is computed from the magnet's current position to the left pose, so a
            // swing that resumes mid-arc is timed for the distance that is left.
            float time = this.timeCalc.calcTime(this.magnetTransform.position, this.ataLeftPosAndRotation.position);
            ataTransform.DORotate(ataLeftPosAndRotation.rotation.eulerAngles, time).SetEase(Ease.Linear).OnComplete(
                delegate
                {
                    // Flipping the direction and recursing keeps the arm swinging until a DOKill
                    // on ataTransform breaks the chain.
                    isGoingLeft = false;
                    MoveMagnet();
                }
            );
        }
        else
        {
            float time = this.timeCalc.calcTime(this.magnetTransform.position, this.ataRightPosAndRotation.position);
            ataTransform.DORotate(ataRightPosAndRotation.rotation.eulerAngles, time).SetEase(Ease.Linear).OnComplete(
                delegate
                {
                    isGoingLeft = true;
                    MoveMagnet();
                }
            );
        }
    }

    private void Collect(GameObject collectedObject)
    {
        // The catch is counted at once, before the lift finishes.
        objectCollectedCount++;
        ataTransform.DOMove(goUpPosition, 1).SetEase(Ease.Linear).OnComplete(
            delegate
            {
                // The object is destroyed only after the lift. If the count has reached the bottle
                // count, the win sound and stars follow; otherwise the arm goes back to the start
                // and swings again.
                Destroy(collectedObject);
                //check if we are done with the shape sequence
                if (objectCollectedCount >= bottleObjects.Length)
                {
                    //the end of the game
                    gameClipsList[3].Play();
                    // die(1) is deferred until the stars effect reports that it is done.
                    Instantiate(starsFX, Vector3.zero, transform.rotation).ParticleSystemDone += Stars_ParticleSystemDone;
                }
                else
                {
                    ataTransform.DOMove(startPosition, 1).SetEase(Ease.Linear).OnComplete(
                        delegate
                        {
                            MoveMagnet();
                            // Catches are re-armed only once the arm is back at startPosition.
                            triggerOn = true;
                            //return to start position and start the move
                        }
                    );
                }
            }
        );
    }

    private void Stars_ParticleSystemDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    private void StartCollect()
    {
        // A miss needs no extra handling: the arm goes down, comes back and resumes swinging.
        gameClipsList[0].Play(); //go down
        Vector3 endPosition = new Vector3(magnet.transform.position.x, endPositon.y, ataTransform.position.z);
        ataTransform.DOMove(endPosition, 1).SetEase(Ease.Linear).OnComplete(
            delegate
            {
                // Passing MoveMagnet here resumes the swing, which also clears collecting.
                ataTransform.DOMove(startPosition, 1).SetEase(Ease.Linear).OnComplete(MoveMagnet);
            }
        );
    }

    public void Update()
    {
        if (collecting)
            return;
        // triggerOn is false while a caught object is being carried, so clicks made then are
        // ignored.
        if (triggerOn && Input.GetMouseButtonDown(0)) //when we click the mouse
        {
            collecting = true;
            // This stops the swing, so the drop starts from the arm's current angle.
            ataTransform.DOKill();
            StartCollect();
        }
    }
}
