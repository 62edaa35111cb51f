using DG.Tweening;
using EduGamePackage;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using ObjectSequence = EduUtils.Visual.ObjectSequence;

/// <summary>
/// Each ask shows one calf and three cows. One cow shows the calf's kind, the other two show other
/// kinds. A click is right when the cow's child index equals the calf's.
/// </summary>
public class CalvesSortGame : GenericMainGameScript<uint>
{
    //pick up to 3 cows, and veal, and create them randomly
    //we pick randomly 1 cow, which is different from the calf, and put it in the second or the third place, render the calf, answer - we know the answer and we compare it's position, with the random position of the calf

    #region Serialize fields
    public AudioClip[]        gameClips;
    public ParticleSystemCleaner starsFX;
    public ObjectSequence[]    cows;
	public ObjectSequence      vealPrefab;
    #endregion

    #region Private fields

    /// <summary>
    /// Fields to randomize the cow type
    /// </summary>
    private Randomizer cowsTypeRandomnes, vealPrefabTypeRandomnes;

    /// <summary>
    /// Rndom to randomize where is the right cow placed
    /// </summary>
    private Randomizer goodCowPositionRandmnes;

    /// <summary>
    ///The calf we will use in game
    /// </summary>
    private ObjectSequence			 veal;

    private EduUtils.Visual.FadeScreen.FadeScreen FSCreen;
    #endregion

    private bool canClick = true;

    #region Sound fields
    private EduUtils.Sound.SoundManager sManager;
    private List<EduUtils.Sound.SoundClip> gameClipsList;
    #endregion

    public void Start()
    {

        EduUtils.Sound.SoundManager.reset();
        this.sManager =EduUtils.Sound.SoundManager.getInstance();
        this.gameClipsList = this.sManager.addSounds(gameClips, "SFX");

        FSCreen = EduUtils.Visual.FadeScreen.FadeScreen.CreateFadeScreen(EduUtils.Visual.FadeScreen.FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += FSCreen_FadeEvent;

        // Each calf kind is drawn from the veal prefab's children. The game ends once no kinds are
        // left to draw.
        vealPrefabTypeRandomnes = new Randomizer(vealPrefab.children);
        goodCowPositionRandmnes = new Randomizer(cows);

        foreach (ObjectSequence cow in cows)
        {
            cow.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnCowClick;
        }
        DoAsk();
    }

    private void FSCreen_FadeEvent(EduUtils.Visual.FadeScreen.FadeScreen target, EduUtils.Visual.FadeScreen.FadeState state)
    {
        // INVISIBLE means the fade is over and clicks are allowed again. VISIBLE means the screen
        // is covered, so the next ask is built where the player cannot see the swap.
        if (state == EduUtils.Visual.FadeScreen.FadeState.INVISIBLE)
            canClick = true;
        else if(state == EduUtils.Visual.FadeScreen.FadeState.VISIBLE)
            DoAsk();
    }

    /// <summary>
    /// When the user select the veal or the cows - we check which veal does the user select and does it correspond to the veal we are looking for
    /// </summary>
    /// <param name="target">Reference to the object to which we added the event - cow</param>
    /// <param name="type">When the cow is clicked</param>
    private void OnCowClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick == true)
        {
            // This needs the cows' children and the veal prefab's children to list kinds in the
            // same order.
            if (target.CurrentChildIndex == veal.CurrentChildIndex)
            {
                Debug.Log("GOOD!");
                gameClipsList[0].Play ();
                // Clicks stay blocked until the fade after the stars is fully gone.
                canClick = false;

				float jumpDistance = 0.5f;
				float jumpDuration = 0.5f;

				// The calf moves to 0.5 below the clicked cow, taking 0.5 s.
				Vector3 endPosition = new Vector3(target.transform.position.x, target.transform.position.y - jumpDistance);

               veal.transform.DOMove(endPosition, jumpDuration).SetEase(Ease.Linear);
                // The next ask, or the end of the game, waits for the stars to finish.
                Instantiate(starsFX, target.transform.position, transform.rotation).ParticleSystemDone += CalvesSortGame_ParticleSystemDone;
            }
            else
            {
                // A wrong cow gives feedback only the first time it is clicked in an ask. DoAsk
                // clears the record.
                if(IsUniqueBadAnswer(target.CurrentChildIndex))
                {
                  //we have a bad answer
                    RegisterBadAnswer(target.CurrentChildIndex);
                    Debug.Log("BAD!");
	                gameClipsList[1].Play ();
                  target.transform.DOShakePosition(0.3f, new Vector3(0.3f, 0, 0), 10, 10).SetEase(Ease.Linear);
                }
                //else do nothing, it's the same wrong cow as the one before
            }
        }
    }

    private void CalvesSortGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        if (!vealPrefabTypeRandomnes.randomRule.hasNumbersLeft())
        {
            Debug.Log("GAME DONE!");
            die(1);
        }
        else
        {
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
    }

    /// <summary>
    /// Doing a new ask
    /// </summary>
    private void DoAsk()
    {
        ResetBadAnswers();
        // The first ask has no calf yet. Later asks remove the previous calf.
        if (veal)
            Destroy(veal.gameObject); //destroy the veal from the previous ask

        veal = Instantiate(vealPrefab);
        veal.setCurrentChildIndex(vealPrefabTypeRandomnes.getRandom());

        if (!goodCowPositionRandmnes.randomRule.hasNumbersLeft())
            goodCowPositionRandmnes.randomRule.Reset();

        // A new randomizer for each ask. The calf's kind is added as a block, so the other two
        // cows are drawn from the remaining kinds.
        cowsTypeRandomnes = new Randomizer(cows[0].children);
        cowsTypeRandomnes.randomRule.addBlock(vealPrefabTypeRandomnes.randomRule.getLastBlock());
        // The first entry is the calf's kind, drawn just above. Shuffling then puts the right cow
        // in a random place.
        int[] childIndices = new int[3] { vealPrefabTypeRandomnes.randomRule.getLastBlock(), cowsTypeRandomnes.getRandom(), cowsTypeRandomnes.getRandom() };
	   //for the first calf3s random number we picked before!
        ArrayUtils.randomize(ref childIndices);

        // Needs at least three cows, one for each entry.
        for (int i = 0; i < childIndices.Length; i++)
        {
            cows[i].setCurrentChildIndex(childIndices[i]);
        }
    }
}
