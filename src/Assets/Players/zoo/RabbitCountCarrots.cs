using System.Collections;
using DG.Tweening;
using EduGamePackage;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RabbitCountCarrots : GenericMainGameScript<uint>
{
    #region Serialize fields
    public AudioClip[] gameClips;
    public ParticleSystemCleaner starsFX;
    public AudioClip[]			carrotClips;
    public ObjectSequence[] baskets;
    public ObjectSequence	rabbitHead;
    public GameObject relistenButton;
    #endregion

    private Randomizer basketNumberRandom;
    private const string CARROT_NAME = "carrot";

    #region Sound fields
    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> carrotClipsList, gameClipsList;
    #endregion

    public void Start()
    {
        EduUtils.Sound.SoundManager.reset();
        sManager = EduUtils.Sound.SoundManager.getInstance();
        carrotClipsList = sManager.addSounds(carrotClips, "VOICE");
        gameClipsList = sManager.addSounds(gameClips, "SFX");

        // Drawn numbers are zero-based counts: number n means n+1 carrots. For example, n = 2 is
        // asked as "3 carrots" and shows 3 carrots.
        basketNumberRandom = new Randomizer(baskets);

        foreach (ObjectSequence basket in baskets)
        {
            basket.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnBasketClick;
        }

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        CreateSequence();
        DoAsk();
    }

    private void DoRelisten(GameObject target, MouseEventType type)
    {
        // Replays the clip for the number last asked, but only while it is not already playing, so
        // taps don't stack the audio.
        if (type == MouseEventType.CLICK && canClick == true && !sManager.IsPlaying(carrotClipsList[(int)basketNumberRandom.randomRule.getLastBlock()]))
        {           
            carrotClipsList[(int)basketNumberRandom.randomRule.getLastBlock()].Play();
        }
    }

    /// <summary>
    /// On basket click
    /// </summary>
    /// <param name="target"></param>
    /// <param name="type"></param>
    private void OnBasketClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick == true)
        {
            // A basket's child index was set in CreateSequence to the number drawn for it, so a
            // match means it holds the asked count.
            if (target.CurrentChildIndex == basketNumberRandom.randomRule.getLastBlock())
            {
                //we have a good basket, a click
                Debug.Log("GOOD!");
                canClick = false;
                gameClipsList[0].Play ();
                rabbitHead.setCurrentChildIndex(1);
                Instantiate(starsFX, target.transform.position, transform.rotation);
                // Takes only the carrots shown in this basket. Carrots hidden by
                // ResetBaksetCarrots are still children and must be excluded.
                Transform[] carrots = target.GetComponentsInChildren<Transform>(true).Where(e => e.name == CARROT_NAME && e.gameObject.activeSelf).ToArray();
                StartCoroutine(DoRabbitAnim(carrots));
            }
            else
            {
                // Repeated taps on the same wrong basket give feedback only once per question.
                // DoAsk clears the record.
                if (IsUniqueBadAnswer(target.CurrentChildIndex))
                {
                    //we have a bad answer
                    RegisterBadAnswer(target.CurrentChildIndex);
                    Debug.Log("BAD!");
                    rabbitHead.setCurrentChildIndex(2);
	                gameClipsList[1].Play ();
                    target.transform.DOShakePosition(0.3f, new Vector3(0.3f, 0, 0), 10, 10).SetEase(Ease.Linear);
                }
            }
            // Cancelling first makes every click restart the 1.5 s head reset instead of queuing
            // several resets.
            CancelInvoke("ResetRabbitHead");
            Invoke("ResetRabbitHead", 1.5f);
        }
    }

    /// <summary>
    /// This coroutine, is the animation for rabbit when the head is above the carrots, cah is consider one animation
    /// </summary>
    /// <param name="carrots"></param>
    /// <returns></returns>
    private IEnumerator DoRabbitAnim(Transform[] carrots)
    {
        Transform destination = rabbitHead.transform.GetChild(0);

        //iterate the coroutine RabbitEat with the parameter of the carots length - and RabbitEat will switch between the head and open mouth head of the rabbit
        StartCoroutine(RabbitEat(carrots.Length));
        for (int i = 0; i < carrots.Length; i++)
        {
            int j = i;
            // Moved to a higher sorting layer so the jumping carrot is drawn above the rabbit
            // head.
            carrots[i].GetComponent<SpriteRenderer>().sortingLayerName = "foreground4"; //change the layer order, so he wont go under the viewport of the rabbit head
            carrots[i].transform.DOScale(0.25f, 0.5f);
            gameClipsList[2].Play ();
            //the coroutine will wait until the carrots is jumped in the rabbit mouth
            yield return carrots[i].DOJump(destination.position, 5, 1, 0.5f).SetEase(Ease.Linear).WaitForCompletion();
            Destroy(carrots[j].gameObject);
        }
        // Clicks stay disabled for the whole eating animation and are re-enabled only before the
        // next question.
        rabbitHead.setCurrentChildIndex(0);
        canClick = true;
        DoAsk();
    }

    /// <summary>
    /// This is a corutine call that is responsible for changing between head/open mouth image of the rabbit
    /// </summary>
    /// <param name="length"></param>
    /// <returns></returns>
    private IEnumerator RabbitEat(int length)
    {
        yield return new WaitForSeconds(0.5f); //delay to start half second later
        for (int i = 0; i < length; i++) //iterate and change the image switch between the head/open mouth head of the rabbit
        {
            rabbitHead.setCurrentChildIndex(1);
            yield return new WaitForSeconds(0.1f);
           
            rabbitHead.setCurrentChildIndex(0);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// method for spicific invoke for a method call without parameter
    /// </summary>
    public void ResetRabbitHead()
    {
        rabbitHead.setCurrentChildIndex(0);
    }

    /// <summary>
    /// Reset the baskcet's carrots
    /// </summary>
    private void ResetBaksetCarrots()
    {
        for (int j = 0; j < baskets.Length; j++)
        {
            Transform[] items = baskets[j].GetComponentsInChildren<Transform>(true).Where(e => e.name == CARROT_NAME).ToArray();
            foreach (Transform i in items)
            {
                i.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Create the sequence for the rate
    /// </summary>
    private void CreateSequence()
    {
        // Shuffling the baskets changes which position gets which count each game.
        ArrayUtils.randomize(ref baskets); //array of baskets
        // All carrots are hidden first, so each basket ends up with exactly its count visible.
        ResetBaksetCarrots();
        //we change the carrots in the baskets
        for (int j = 0; j < baskets.Length; j++)
        {
            // Each basket takes a distinct number from the rule. Each basket needs at least that
            // number plus one carrot children.
            baskets[j].setCurrentChildIndex(basketNumberRandom.getRandom());
            Transform[] carrots = baskets[j].GetComponentsInChildren<Transform>(true).Where(e => e.name == CARROT_NAME).ToArray();

            for (uint k = 0; k < basketNumberRandom.randomRule.getLastBlock() + 1; k++)
            {
                //activate the carrots
                carrots[k].gameObject.SetActive(true);
            }
        }
        //reset the random number list
        basketNumberRandom.randomRule.Reset();
    }

    private bool canClick = true;

    private void DoAsk()
    {
        // The game ends after every number has been asked once.
        if (!basketNumberRandom.randomRule.hasNumbersLeft()) //when there is no more numbers left
        {
            Debug.Log("END GAME");
            canClick = false;
            die(1);
        }
        else
        {
            // Stops any clip still playing so the new question is heard alone.
            sManager.CleanUp();
            sManager.StopAll();
            ResetBadAnswers();
            int currentIndex = basketNumberRandom.getRandom();

            Debug.Log("Asking for : " + (currentIndex + 1) + " carrots!");
            carrotClipsList[currentIndex].Play(); //play the asked number of carrots
        }
    }
}
