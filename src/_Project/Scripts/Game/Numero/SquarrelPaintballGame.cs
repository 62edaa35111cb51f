/*
 * Runs a shooting game in which a squirrel peeks out from random hiding spots and the player
 * paints it by clicking it. StartSquarrelMove places the squirrel at a random spot of a random
 * hiding place and tweens it out, enabling clicks when it arrives. Update moves the aim to the
 * cursor and resolves one click per appearance. A hit attaches a random coloured spot and sends
 * the squirrel back; a miss plays the laugh first. Each return starts a new appearance until the
 * hits reach the number of spot variants. The sorting-layer helpers keep the squirrel's parts and
 * spots drawn on a matching layer.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SquarrelPaintballGame : GenericMainGameScript<string>
{
    public AudioClip[] gameClips;

    public ParticleSystemCleaner starsFX;

    public Transform[] hidingPlaceTransforms;
    public Transform aimTransform;

    public ObjectSequence squarrelSequence;

    public SpriteRenderer squarrelSpriteRenderer;
    public SpriteRenderer squarrelEyes;

    public float squarrelMoveDuration = 0.7f;
    public float squarrelWaitBeforeMovingBackDuration = 0.7f;
    public float laughMoveDuration = 0.05f;
    public int laughTimes = 5;

    public ObjectSequence coloredSpotsSequence;
    public ObjectSequence coloredSpotsPrefab;

    List<SpriteRenderer> coloredSpotsOnSquarrel = new List<SpriteRenderer>();

    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> gameClipsList;

    private int numberOfGames;
    private int coloredSpotsFired;
    private bool canClick;

    Randomizer spotsRandom;

    Randomizer hidingPlaceRandomizer;
    Randomizer hidingPlaceSpotsRandomizer;

    int currentHidingPlaceIndex;
    int currentHidingPlaceSpotIndex;

    private void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();

        gameClipsList = sManager.addSounds(gameClips, "SFX");
        
        // With six spot variants, for example, the sixth hit ends the game.
        numberOfGames = coloredSpotsSequence.children.Length;

        spotsRandom = new Randomizer(coloredSpotsSequence.children, true);
        hidingPlaceRandomizer = new Randomizer(hidingPlaceTransforms, true);

        StartSquarrelMove();
    }

    void StartSquarrelMove()
    {
        currentHidingPlaceIndex = hidingPlaceRandomizer.getRandom();
 
        // Each hiding place's children are spots. A spot's first child marks where the squirrel
        // peeks out, while the spot itself is the hidden position.
        GameObject[] hidingPlaceSpots = hidingPlaceTransforms[currentHidingPlaceIndex].GetChildrenAsGameObjects();
        hidingPlaceSpotsRandomizer = new Randomizer(hidingPlaceSpots);

        currentHidingPlaceSpotIndex = hidingPlaceSpotsRandomizer.getRandom();
        Vector3 currentSpot = hidingPlaceSpots[currentHidingPlaceSpotIndex].transform.GetChild(0).position;

        // Parenting to the spot and zeroing local position and rotation hides the squirrel there,
        // and SquarrelMoveBack later returns it by tweening to local zero.
        squarrelSequence.transform.SetParent(hidingPlaceSpots[currentHidingPlaceSpotIndex].transform);
        squarrelSequence.transform.localPosition = Vector3.zero;
        squarrelSequence.transform.localRotation = Quaternion.Euler(Vector3.zero);

        squarrelSequence.setCurrentChildIndex(0);
        ChangeSquarrelAndSpotsSortingLayer();

        // Clicks open only when the move finishes, so the squirrel cannot be shot while it is
        // still sliding out.
        squarrelSequence.transform.DOMove(currentSpot, squarrelMoveDuration).SetEase(Ease.Linear).OnComplete(CanClickSquarrel);
    }

    void CanClickSquarrel()
    {
        canClick = true;
    }

    public void Update()
    {
        // The cursor is converted to world space with z set to 0 so it lies in the sprite plane,
        // and the zero-direction raycast below then tests only the point under it.
        Vector3 target = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        target.z = 0;
        aimTransform.position = target;

        if(canClick)
            if (Input.GetMouseButtonDown(0))
            {
                // Cleared before the result so each appearance takes one shot; it opens again only
                // after the next move-out.
                canClick = false;
                RaycastHit2D hit = Physics2D.Raycast(target, Vector2.zero);
                if (hit.collider != null)
                {
                    // A hit needs the collider's object to have the same name as squarrelSequence.
                    if (hit.collider.name == squarrelSequence.name)
                    {
                        Debug.Log("Good!");
                        gameClipsList[0].Play();
                        // The spot is parented to the squirrel so it moves with it, and it is kept
                        // in coloredSpotsOnSquarrel so later layer changes also apply to it.
                        ObjectSequence spotClone = Instantiate(coloredSpotsPrefab, target, transform.rotation);
                        spotClone.transform.parent = squarrelSequence.transform;

                        spotClone.setCurrentChildIndex(spotsRandom.getRandom());

                        SpriteRenderer spotRenderer = spotClone.CurrentChild.GetComponent<SpriteRenderer>();
                        coloredSpotsOnSquarrel.Add(spotRenderer);
                        spotRenderer.sortingLayerName = squarrelSpriteRenderer.sortingLayerName;

                        // Int Range excludes its maximum, so the hit frame is 4 or 5 and the miss
                        // frame below is 1 or 2. The new frame's renderer then needs the current
                        // layer.
                        squarrelSequence.setCurrentChildIndex(Random.Range(4, 6));
                        ChangeSquarrelCurrentChildSortingLayer();


                        coloredSpotsFired++;
                        if (coloredSpotsFired >= numberOfGames)
                        {
                            gameClipsList[2].Play();
                            ParticleSystemCleaner stars = Instantiate(starsFX, Vector3.zero, transform.rotation);
                            stars.ParticleSystemDone += Stars_ParticleSystemDone;
                        }
                        else
                        {
                            Invoke("SquarrelMoveBack", squarrelWaitBeforeMovingBackDuration);
                        }

                        return;
                    }
                }
                {
                    // This block runs on any click that did not return above, whether on empty
                    // space or another collider.
                    Debug.Log("Bad!");
                    gameClipsList[1].Play();
                    squarrelSequence.setCurrentChildIndex(Random.Range(1, 3));
                    ChangeSquarrelCurrentChildSortingLayer();

                    StartCoroutine(SquarrelLaugh());
                }
            }
    }

    private void Stars_ParticleSystemDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD!");

       die(1);

    }

    IEnumerator SquarrelLaugh()
    {
        // squarrel laughs
        Vector3 laughPosition1 = new Vector3(squarrelSequence.transform.localPosition.x, squarrelSequence.transform.localPosition.y - 0.2f, 0);
        Vector3 laughPosition2 = squarrelSequence.transform.localPosition;

        // Each pass bobs 0.2 units down and back. With the defaults, 5 passes × 2 moves × 0.05 s
        // take 0.5 s before the squirrel returns.
        for (int i = 0; i < laughTimes; i++)
        {
            squarrelSequence.transform.DOLocalMove(laughPosition1, laughMoveDuration).SetEase(Ease.Linear);
            yield return new WaitForSeconds(laughMoveDuration);

            squarrelSequence.transform.DOLocalMove(laughPosition2, laughMoveDuration).SetEase(Ease.Linear);
            yield return new WaitForSeconds(laughMoveDuration);

        }

        SquarrelMoveBack();
    }

    void SquarrelMoveBack()
    {
        squarrelSequence.transform.DOLocalMove(Vector3.zero, squarrelMoveDuration).SetEase(Ease.Linear).OnComplete(StartSquarrelMove);
    }

    /// <summary>
    /// The body, eyes, current frame and every spot take the hiding place's sorting layer, or
    /// foreground3 when the index is 2.
    /// </summary>
    void ChangeSquarrelAndSpotsSortingLayer()
    {
        SpriteRenderer squarrelChild = squarrelSequence.CurrentChild.GetComponent<SpriteRenderer>();

        if (currentHidingPlaceIndex != 2) // if it is not back, don't hide it behind the hill (last one is currnently hill)
        {
            SpriteRenderer hidingPlaceSpriteRenderer = hidingPlaceTransforms[currentHidingPlaceIndex].GetComponent<SpriteRenderer>();

            squarrelSpriteRenderer.sortingLayerName = hidingPlaceSpriteRenderer.sortingLayerName;
            squarrelEyes.sortingLayerName = hidingPlaceSpriteRenderer.sortingLayerName;
            squarrelChild.sortingLayerName = hidingPlaceSpriteRenderer.sortingLayerName;

            foreach (SpriteRenderer spot in coloredSpotsOnSquarrel)
            {
                spot.sortingLayerName = hidingPlaceSpriteRenderer.sortingLayerName;
            }
        }
        else
        {
            squarrelSpriteRenderer.sortingLayerName = "foreground3";
            squarrelEyes.sortingLayerName = "foreground3";
            squarrelChild.sortingLayerName = "foreground3";

            foreach (SpriteRenderer spot in coloredSpotsOnSquarrel)
            {
                spot.sortingLayerName = "foreground3";
            }
        }


    }

    /// <summary>
    /// Only the frame changes after a hit or miss, so only its renderer is updated, copying the
    /// body's layer or foreground3.
    /// </summary>
    void ChangeSquarrelCurrentChildSortingLayer()
    {
        SpriteRenderer squarrelChild = squarrelSequence.CurrentChild.GetComponent<SpriteRenderer>();

        if (currentHidingPlaceIndex != 2) // if it is not back, don't hide it behind the hill (last one is currnently hill)
        {
            squarrelChild.sortingLayerName = squarrelSpriteRenderer.sortingLayerName;
        }
        else
        {
            squarrelChild.sortingLayerName = "foreground3";
        }
    }
}
