/*
 * Runs a sorting round in which a shape shows one animal and the player clicks one of two sides.
 * Start registers the sounds and hooks clicks on the sides. It also disables and hides every
 * animal. CreateSequence then picks five small and five large animals and collects their child
 * indices into a shuffled pool. Each DoAsk draws the next index from that pool and spawns a fresh
 * shape for it. A right click colours the matching animal and asks again, a new wrong click plays
 * a sound and shakes the side, and an empty pool plays the end effect before die(1).
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnimalPenSort : GenericMainGameScript<GameObject> {
    
    public AudioClip[] gameClips;
    public GameObject[] sides;
    public ParticleSystemCleaner flowersFX;
    public ParticleSystemCleaner bigFlowersFX;
    public ObjectSequence[] smallAnimals;
    public ObjectSequence[] largeAnimals;
    public ObjectSequence shapePrefab;
    public Color fullColor;
    public Color disabledColor;

    ObjectSequence shapeAnimal;
    private const int _sequenceCount = 5;
    private bool canClick = true;
    private int[] _numbers;
    private Randomizer animalRandom;
    private SoundManager sManager;

    /// <summary>
    /// Filled from gameClips in order: entry 0 is played on a right answer, 1 on a wrong one and 2
    /// at the end, so gameClips needs at least three clips.
    /// </summary>
    List<SoundClip> gameClipsList;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        gameClipsList = sManager.addSounds(gameClips,"SFX");

        foreach (GameObject go in sides)
            go.AddComponent<MouseEventSystem>().MouseEvent += OnSideClick;

        // Every animal starts hidden with a _2dxFX_AL_GrayScale component and disabledColor;
        // CreateSequence re-activates the ones in play and a right answer switches one to
        // fullColor.
        foreach (ObjectSequence os in smallAnimals)
        {
            os.gameObject.AddComponent<_2dxFX_AL_GrayScale>();
            os.CurrentChild.GetComponent<SpriteRenderer>().color= disabledColor;
            os.gameObject.SetActive(false);
        }

        foreach (ObjectSequence os in largeAnimals)
        {
            os.gameObject.AddComponent<_2dxFX_AL_GrayScale>();
            os.CurrentChild.GetComponent<SpriteRenderer>().color = disabledColor;
            os.gameObject.SetActive(false);
        }

        CreateSequence();
        DoAsk();
    }

    void OnSideClick(GameObject target, MouseEventType type)
    {
        if(type==MouseEventType.CLICK)
        {
            if(canClick)
            {
                bool correct = false;
                ObjectSequence ind=null;

                // A shape child whose name starts with "2" belongs on sides[1] with the large
                // animals; any other belongs on sides[0] with the small ones. A target not in
                // sides gives IndexOf -1, so 0 matches neither side.
                if (shapeAnimal.CurrentChild.name.StartsWith("2"))
                {
                    correct = (Array.IndexOf(sides, target) + 1 == 2);
                    // The animal to colour is found in the chosen group by comparing child indices
                    // with the shape's.
                    ind = largeAnimals.Where(temp => temp.CurrentChildIndex == shapeAnimal.CurrentChildIndex).FirstOrDefault();
                }
                else
                {
                    correct = (Array.IndexOf(sides, target) + 1 == 1);
                    ind = smallAnimals.Where(temp => temp.CurrentChildIndex == shapeAnimal.CurrentChildIndex).FirstOrDefault();
                }
                
                if (correct)
                {
                    Debug.Log("GOOD!");
                    gameClipsList[0].Play();
                    ind.CurrentChild.GetComponent<SpriteRenderer>().color = fullColor;
                    DoAsk();
                }
                else
                {
                    // The sound and shake only happen when IsUniqueBadAnswer accepts this side;
                    // DoAsk calls ResetBadAnswers before each new shape.
                    if (IsUniqueBadAnswer(target))
                    {
                        RegisterBadAnswer(target);

                        Debug.Log("BAD!");
                        gameClipsList[1].Play();
                        StartCoroutine(ShakeAnimalShape(target.transform));
                    }
                }
            }
        }
    }

    private void CreateSequence()
    {
        // Shuffling first makes the five animals activated below a random pick from each array, so
        // both arrays need at least five entries.
        ArrayUtils.randomize(ref smallAnimals);
        ArrayUtils.randomize(ref largeAnimals);

        // Size 10 is two groups of _sequenceCount (5); more than ten active animals would overflow
        // it.
        _numbers = new int[10];

        for (int i = 0; i < _sequenceCount; i++)
        {
            smallAnimals[i].gameObject.SetActive(true);
            largeAnimals[i].gameObject.SetActive(true);
        }

        int j = 0;

        // Only animals activated above are still active, because Start hid all of them. For
        // example, small indices 3,0,7,1,5 fill slots 0-4 and the large ones fill 5-9.
        for (int i = 0; i<smallAnimals.Length;i++)
        {
            if (smallAnimals[i].gameObject.activeSelf)
            {
                _numbers[j] = (int)smallAnimals[i].CurrentChildIndex;
                j++;
            }   
        }
        
        for (int i = 0; i < largeAnimals.Length; i++)
        {
            if(largeAnimals[i].gameObject.activeSelf)
            {
                _numbers[j] = (int)largeAnimals[i].CurrentChildIndex;
                j++;
            } 
        }

        ArrayUtils.randomize(ref _numbers);
        // getRandom is used as a position into _numbers, so each of the ten entries is asked once
        // before hasNumbersLeft turns false.
        animalRandom = new Randomizer(_numbers, false);
        canClick = true;
    }

    private void DoAsk()
    {
        ResetBadAnswers();

        // The null check only matters if DoAsk runs before CreateSequence; Start calls
        // CreateSequence first.
        if (animalRandom != null && !animalRandom.randomRule.hasNumbersLeft())
        {
            canClick = false;
            gameClipsList[2].Play();
            ParticleSystemCleaner fx = Instantiate(bigFlowersFX, Vector3.zero, transform.rotation);
            fx.ParticleSystemDone += BigFlowers_ParticleSystemDone;
        }
        else
        {
            // Only one shape exists at a time: the previous one is destroyed before a new one is
            // spawned from the prefab.
            if(shapeAnimal)
                Destroy(shapeAnimal.gameObject);

            shapeAnimal = Instantiate(shapePrefab);
            shapeAnimal.setCurrentChildIndex(_numbers[animalRandom.getRandom()]);
        }
    }

    private void BigFlowers_ParticleSystemDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD!");
        die(1);
    }

    /// <summary>
    /// Shakes whatever transform it gets; OnSideClick passes the clicked side. Each of three rounds
    /// moves 0.2 right in 0.07 s and back in 0.07 s. Clicks stay blocked for the 0.42 s.
    /// </summary>
    IEnumerator ShakeAnimalShape(Transform animalShapeTransform)
    {
        canClick = false;
        float originalAnimalShapeTransformX = animalShapeTransform.position.x;
        
        for (int i = 0; i < 3; i++)
        {
            animalShapeTransform.DOMoveX(originalAnimalShapeTransformX + .2f, .07f).SetEase(Ease.Linear).OnComplete(() =>
            {
                animalShapeTransform.DOMoveX(originalAnimalShapeTransformX, .07f).SetEase(Ease.Linear);
            });
            yield return new WaitForSeconds(0.14f);
        }

        canClick = true;
    }
}
