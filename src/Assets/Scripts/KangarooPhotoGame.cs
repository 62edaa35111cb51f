/*
 * Runs a photo game over three kangaroo slots. Each slot is an ObjectSequence showing one randomly
 * chosen Kangaroo. DoAsk raises a random slot's kangaroo, and its SimulationDone calls DoAsk
 * again, so pop-ups chain until a photo is taken. A click on a fully raised kangaroo breaks that
 * chain and spawns a photo. PhotoMakeDone later moves the photo to the next small slot and calls
 * DoAsk. Once photos reaches toPhoto, Kill stops all kangaroos and die(1) ends the game.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using UnityEngine;

public class KangarooPhotoGame : GenericMainGameScript<Kangaroo> {

    bool canClick = true;

    public AudioClip badFXClip;
    public AudioClip clickFXClip;

    public Transform photoSpot;
    public Transform[] bigPhotos;
    public Transform[] smallPhotosTransform;
    public ObjectSequence kanagarooPhotoPrefab;
    public ObjectSequence[] kangaroo;
    public float simlationDuration;
    public float photoVisibleTime;
    public int toPhoto;
    [ReadOnly]
    public int photos;

    Randomizer posKangarooRandom;
    Randomizer[] kangarooRandomizers;

    Kangaroo _currentKangaroo;
    ObjectSequence _currentPhoto;
    int currentPosition = 0;

    [SerializeField]
    private int takenPhotos;
    List<int> photographedKangaroos = new List<int>();

    SoundManager sManager;

    SoundClip badFXSoundclip;
    SoundClip clickFXSoundclip;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");

        posKangarooRandom = new Randomizer(kangaroo, false);
        // Exactly three randomizers are built, and the loop below indexes them once per slot, so
        // kangaroo must hold exactly three entries.
        kangarooRandomizers = new Randomizer[]
            {
                new Randomizer(kangaroo[0].children,false),
                new Randomizer(kangaroo[1].children,false),
                new Randomizer(kangaroo[2].children,false)
            };

        int ind = 0;
        foreach (ObjectSequence os in kangaroo)
        {
            os.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnKangarooClick;
            os.setCurrentChildIndex(kangarooRandomizers[ind].getRandom());
            ind++;
        }

        Invoke("DoAsk", 0.1f);
    }

    /// <summary>
    /// The photo spot is shown only while clicks are allowed and follows the mouse in world space;
    /// z is zeroed to keep it in the 2D plane.
    /// </summary>
    public void FixedUpdate()
    {
        photoSpot.gameObject.SetActive(canClick);

        if (canClick)
        {
            Vector3 position = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0;

            photoSpot.transform.position = position;
        }
    }

    void OnKangarooClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                Kangaroo clickedKangaroo = target.CurrentChild.GetComponent<Kangaroo>();
                // A click counts only while the kangaroo is fully raised; a click while it rises
                // or drops is handled as a wrong answer.
                if (clickedKangaroo.isActive && clickedKangaroo.isInCorrectPosition)
                {
                    clickedKangaroo.ChangeHead();
                    canClick = false;
                    // The photo appears at the big-photo position with the same index as the
                    // clicked slot.
                    _currentPhoto = Instantiate(kanagarooPhotoPrefab, bigPhotos[Array.IndexOf(kangaroo, target)].position, transform.rotation);

                    // The photo's child is picked by the clicked kangaroo's own ObjectSequence
                    // index, and its inner child by the slot's current child index.
                    int ind = (int)clickedKangaroo.GetComponent<ObjectSequence>().CurrentChildIndex;
                    _currentPhoto.setCurrentChildIndex(ind);
                    _currentPhoto.CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(target.CurrentChildIndex);
                    _currentPhoto.transform.DOScale(1, .5f).From(1.5f).OnComplete(PhotoMakeDone);

                    // Unhooking DoAsk stops the kangaroo's finished drop from starting the next
                    // pop-up; the photo tween chain calls DoAsk instead.
                    _currentKangaroo.SimulationDone -= DoAsk;
                    photographedKangaroos.Add(Array.IndexOf(kangaroo, target));

                    Debug.Log("GOOD!");
                    clickFXSoundclip.Play();
                    ResetBadAnswers();
                }
                else
                {
                    if (IsUniqueBadAnswer(clickedKangaroo))
                    {
                        Debug.Log("Bad!");
                        RegisterBadAnswer(clickedKangaroo);

                        badFXSoundclip.Play();
                    }
                }
            }
        }
    }

    public void DoAsk()
    {
        if (photos >= toPhoto)
        {
            Debug.Log("GAME DONE!");
            Kill();
            die(1);
            return;
        }

        // Resetting the exhausted position randomizer lets slots keep cycling for as many rounds
        // as toPhoto needs.
        if (!posKangarooRandom.randomRule.hasNumbersLeft())
            posKangarooRandom.randomRule.Reset();

        _currentKangaroo = kangaroo[posKangarooRandom.getRandom()].CurrentChild.GetComponent<Kangaroo>();
        _currentKangaroo.Show(simlationDuration);
        // Removing before adding keeps one subscription when the same kangaroo is picked again.
        _currentKangaroo.SimulationDone -= DoAsk;
        _currentKangaroo.SimulationDone += DoAsk;

        canClick = true;
        ResetBadAnswers();
    }

    /// <summary>
    /// Stops the running cycle on every Kangaroo in the scene and unhooks DoAsk from the current
    /// one. It also gives each slot a fresh random kangaroo.
    /// </summary>
    void Kill()
    {
        Kangaroo[] kangaroos= GameObject.FindObjectsOfType<Kangaroo>();

        foreach (Kangaroo k in kangaroos)
            k.DoKill();

        if(_currentKangaroo)
            _currentKangaroo.SimulationDone -= DoAsk;

        int ind = 0;
        foreach (ObjectSequence os in kangaroo)
        {
            os.setCurrentChildIndex(kangarooRandomizers[ind].getRandom());
            ind++;
        }

        photographedKangaroos = new List<int>();
    }

    /// <summary>
    /// Once photoVisibleTime has passed, the photo shrinks to the small slot's x scale and moves
    /// there, and finishing the move calls DoAsk. The counters rise at once, so
    /// smallPhotosTransform needs at least toPhoto entries. For example, with toPhoto 3 the third
    /// photo sets photos to 3, and the DoAsk after its move ends the game.
    /// </summary>
    public void PhotoMakeDone()
    {
        _currentPhoto.transform.DOScale(smallPhotosTransform[currentPosition].lossyScale.x, .5f).SetDelay(photoVisibleTime);
        _currentPhoto.transform.DOMove(smallPhotosTransform[currentPosition].position, .5f).SetDelay(photoVisibleTime).OnComplete(DoAsk);

        photos++;
        currentPosition++;
        takenPhotos++;
    }
}
