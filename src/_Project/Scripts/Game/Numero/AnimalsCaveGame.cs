/*
 * Runs a matching game: a target animal is shown at a spot and stones hide animals, one of which
 * matches it. RenderLevel chooses the target and two more indices, shuffles them onto the animals
 * and clears bad answers. OnAnimalClick compares the clicked stone's animal index with the spot's
 * index. A correct click fades the other animals and spawns stars; when they end, the round is
 * counted, and the game either ends at toAsk or fades to a new level, with clicks re-enabled when
 * the fade clears.
 */
using System;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using Random = System.Random;

public class AnimalsCaveGame : GenericMainGameScript<GameObject>
{
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    
    public ParticleSystemCleaner starsFX;

    public ObjectSequence animalsSpot;
    public ObjectSequence [] animals;
    public GameObject[] stones;
    public int toAsk;
    [ReadOnly]
    public int asked;

    Randomizer animalRandomnes;
    Randomizer spotAnimalRandomnes;

    [SerializeField]
    private bool canClick = true;

    private FadeScreen FSCreen;

    private EduUtils.Sound.SoundManager sManager;
    private EduUtils.Sound.SoundClip goodFXSoundclip;
    private EduUtils.Sound.SoundClip badFXSoundclip;

    public void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        animalRandomnes = new Randomizer(animals[0].children, true);
        spotAnimalRandomnes = new Randomizer(animalsSpot.children);

        foreach (GameObject stone in stones)
        {
            stone.AddComponent<MouseEventSystem>().MouseEvent += OnAnimalClick;
        }
        
        RenderLevel();
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }else if (state == FadeState.VISIBLE)
        {
            RenderLevel();
        }
    }

    void RenderLevel()
    {

        int correctIndex = spotAnimalRandomnes.getRandom();
        animalsSpot.setCurrentChildIndex(correctIndex);

        if (animalRandomnes.randomRule.getNumbersLeft() <= 2) animalRandomnes.randomRule.Reset();
        animalRandomnes.randomRule.addBlock(correctIndex);
        // rndIndex always has three entries, so animals needs exactly three slots for every entry
        // to be placed and the target to be shown. All slots share the child layout of animals[0],
        // from which the pool was built.
        var rndIndex = new []
        {
            correctIndex,
            animalRandomnes.getRandom(),
            animalRandomnes.getRandom()
        };

        ArrayUtils.randomize(ref rndIndex);

        for (var i = 0; i < animals.Length; i += 1)
        {
            
            animals[i].setCurrentChildIndex(rndIndex[i]);
            // White restores full alpha after the previous correct answer faded the other animals
            // to 0.5.
            animals[i].CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;

        }

        ResetBadAnswers();
    }

    void OnAnimalClick(GameObject target,MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // The stone carries the click listener. Its animal is the first ObjectSequence below
            // it, and it matches the target by child index.
            ObjectSequence animal = target.GetComponentInChildren<ObjectSequence>();
            
            uint currentAnimal = animal.CurrentChildIndex;
            int currentNeeded = (int) animalsSpot.CurrentChildIndex;

            if (currentAnimal == currentNeeded)
            {
                canClick = false;
                Debug.Log("Good!");
                goodFXSoundclip.Play();

                for (var i = 0; i < animals.Length; i += 1)
                {
                    if(i != Array.IndexOf(animals,animal))
                        animals[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.25f);
                    
                }

                Instantiate(starsFX, target.transform.position, Quaternion.identity).ParticleSystemDone += AnimalsCaveGame_ParticleSystemDone;
            }
            else
            {
                // Feedback plays only when RegisterBadAnswer returns true for this stone;
                // RenderLevel clears these entries for each level.
                if (RegisterBadAnswer(target))
                {
                    badFXSoundclip.Play();
                    Debug.Log("Bad!");
                    animal.transform.DOShakePosition(.3f, new Vector3(.3f, 0, 0), 10, 10, false, true).SetEase(Ease.Linear);
                }

            }
        }
    }

    private void AnimalsCaveGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        // With toAsk 5, the fifth correct answer calls die(1); before that, the fade rebuilds the
        // level while the screen is covered.
        asked ++;
        
        if(asked >= toAsk)
        {
            Debug.Log("END GOOD!");
            die(1);
        }else
            FSCreen.FadeInOut(.7f, .5f);
        
    }
}
