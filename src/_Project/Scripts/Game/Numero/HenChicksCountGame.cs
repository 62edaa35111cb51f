/*
 * Runs a counting game: a random number of chicks jump from a spawn point to shuffled positions,
 * and the player presses the numbered button that matches the count. DoAskRoutine spawns chicks
 * with distinct looks, Update allows input only while every chick is READY, and
 * OnNumberButtonClick checks the pressed number against the chick count. A right answer makes the
 * hen happy and the chicks jump back; DoGoodAnim then ends the game once the count randomizer has
 * no numbers left, or fades to a fresh question. A wrong answer shows the sad hen and changes it
 * again after a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HenChicksCountGame : GenericMainGameScript<string>
{
    public ParticleSystemCleaner starsFX;

    public AudioClip[] gameClips;

    public Transform spawnPoint;
    public Transform[] positions;
    public Chicken chickenPrefab;
    public ObjectSequence hen;
    public GameObject[] numberButtons;
    
    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> gameClipsList;

    public float spawnDelay = .5f;
    private Randomizer chickenCountRandomnes;

    [SerializeField]
    private bool canClick = true;
    private List<Chicken> chickenList;
    private FadeScreen FSCreen;

    private const int _SLEEPING = 0;
    private const int _SCARED = 1;
    private const int _HAPPY = 2;
    private const int _SAD = 3;

    public void Awake()
    {
        // Input stays off until chicks exist, because Update only changes canClick while
        // chickenList has entries.
        canClick = false;
    }

    public void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        // The clip order matters: 0 is the good sound, 1 the bad one and 2 the jump sound.
        gameClipsList = sManager.addSounds(gameClips, "SFX");
        
        chickenCountRandomnes = new Randomizer(1, chickenPrefab.children.Length, false);

        foreach (GameObject number in numberButtons)
        {
            number.AddComponent<MouseEventSystem>().MouseEvent += OnNumberButtonClick;
        }

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        StartCoroutine(DoAskRoutine());
    }

    public void Update()
    {

        // Recomputed every frame, so any canClick value set elsewhere lasts only until the next
        // Update while chicks exist.
        if (chickenList != null && chickenList.Count > 0)
            canClick = chickenList.All(e => e.state == Chicken.State.READY);
    }

    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {

            foreach (Chicken chic in chickenList)
                Destroy(chic.gameObject);

            hen.setCurrentChildIndex(_SLEEPING);
            // this is meant to be a kind of robust restart after the last complition of game
            // should not be used for regular restart
            StartCoroutine(DoAskRoutine());
        }
        
      
    }

    void OnNumberButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            // Buttons map by array position, so the first button means 1; for example, three
            // chicks are matched by numberButtons[2].
            int pressedInt = System.Array.IndexOf(numberButtons, target) + 1;

            if (chickenList.Count == pressedInt)
            {
                canClick = false;
                Debug.Log("Good!");

                gameClipsList[0].Play();
                hen.setCurrentChildIndex(_HAPPY);

                Instantiate(starsFX, Vector3.zero, Quaternion.identity);

                StartCoroutine(DoGoodAnim());
            }
            else
            {
                hen.setCurrentChildIndex(_SAD);
                Debug.Log("Bad!");

                gameClipsList[1].Play();
                // Cancelling first restarts the one-second timer on repeated wrong presses, so
                // ResetHen runs once, after the last press.
                CancelInvoke("ResetHen");
                Invoke("ResetHen", 1);
            }
        }
       
    }

    IEnumerator DoGoodAnim()
    {
        foreach (Chicken c in chickenList)
        {
            gameClipsList[2].Play();
            c.Jump(spawnPoint.position);
            yield return new WaitForSeconds(.5f);// 0.5f wait time between chicks
        }

        yield return new WaitForEndOfFrame();
        

        if(!chickenCountRandomnes.randomRule.hasNumbersLeft())
        {
            yield return new WaitForSeconds(.5f);
            
            Debug.Log("GAME DONE!");
            die(1);
            
        }
        else
        {
           FSCreen.FadeInOut(.7f, .5f);
        }

    }

    public void ResetHen()
    {
        hen.setCurrentChildIndex(_SCARED);
    }

    IEnumerator DoAskRoutine()
    {
        yield return new WaitForEndOfFrame();

        chickenList = new List<Chicken>();

        // The drawn value is read back through getLastBlock as the number of chicks to spawn.
        chickenCountRandomnes.getRandom();

        List<uint> usedIndex = new List<uint>();

        for (var i = 0; i < chickenCountRandomnes.randomRule.getLastBlock(); i++)
        {
            Chicken newChicken = Instantiate(chickenPrefab, spawnPoint.position, Quaternion.identity);

            // Each chick re-rolls its child until its look is unused. The count must therefore not
            // exceed the prefab's child count, or this loop cannot finish.
            while (usedIndex.Contains(newChicken.CurrentChildIndex))
            {
                newChicken.SetRandomChild();
            }

            usedIndex.Add(newChicken.CurrentChildIndex);

            chickenList.Add(newChicken);

        }

        var index = 0;
        // Shuffling positions in place gives each chick a different random spot, so positions
        // needs at least as many entries as there are chicks.
        ArrayUtils.randomize(ref positions);
        
        foreach (Chicken chic in chickenList)
        {
            gameClipsList[2].Play();
            chic.Jump(positions[index].position, true);
            index++;
            yield return new WaitForSeconds(spawnDelay);
        }

    }
}
