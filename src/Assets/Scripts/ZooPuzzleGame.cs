/*
 * Runs a picture puzzle. RenderLevel picks an unused animal index and sets every sequence to it.
 * It then hides random slots of the picture and shows matching loose pieces at this level's
 * positions. Clicking a loose piece selects it and puts a black outline behind it. Clicking a slot
 * with the same index flies the piece there and reveals the slot. When all slots are filled the
 * animated animal and stars play. After the stars, a fade covers the screen and its VISIBLE event
 * renders the next level. If no animals are left, die(1) ends the game.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZooPuzzleGame : GenericMainGameScript<int> {
    private bool canClick = true;
    public AudioClip goodFXClip;
    public AudioClip badFXClip;
    public AudioClip clickFXClip;
    public AudioClip puzzleEndFXClip;
    public ParticleSystemCleaner starsFX;
    public ParticleSystemCleaner hearthsFX;
    public MultiDimensionalGameObjectArray[] positions;
    public int missingPieces;
    public GameObject mainBg;
    public ObjectSequence rightPieceSequence;
    public ObjectSequence bgSequence;
    public ObjectSequence puzzlePieceSequence;
    public ObjectSequence frameSequence;
    public ObjectSequence animalSequence;
    Randomizer levelPuzzleRandom;

    public int levelIndex = 0;

    private ObjectSequence selectedPiece;
    private GameObject overlay;
    private FadeScreen FSCreen;
    SoundManager sManager;

    SoundClip goodFXSoundclip;
    SoundClip badFXSoundclip;
    SoundClip clickFXSoundclip;
    SoundClip puzzleEndFXSoundclip;
    private GameObject oldClickedTarget;
    private int foundPieces;

    // Use this for initialization
    public void Start ()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXSoundclip = sManager.addSound(goodFXClip, "SFX");
        badFXSoundclip = sManager.addSound(badFXClip, "SFX");
        clickFXSoundclip = sManager.addSound(clickFXClip, "SFX");
        puzzleEndFXSoundclip = sManager.addSound(puzzleEndFXClip, "SFX");

        levelPuzzleRandom = new Randomizer(animalSequence.children,false);

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;
        RenderLevel();
	}

    /// <summary>
    /// When the fade fully covers the screen the next level is built behind it; when it clears,
    /// clicks are enabled again, having been blocked since the level ended.
    /// </summary>
    private void FSCreen_FadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
            return;
        }

        if (state == FadeState.VISIBLE)
            RenderLevel();
    }

    public void RenderLevel()
    {
        // One index drives all five sequences so background, frame, pieces and animal match;
        // drawing from animalSequence.children uses each animal once.
        int index = levelPuzzleRandom.getRandom();
        rightPieceSequence.setCurrentChildIndex(index);
        bgSequence.setCurrentChildIndex(index);
        puzzlePieceSequence.setCurrentChildIndex(index); 
        frameSequence.setCurrentChildIndex(index);
        animalSequence.setCurrentChildIndex(index);

        frameSequence.gameObject.SetActive(true);
        bgSequence.gameObject.SetActive(false);
        animalSequence.gameObject.SetActive(false);

        puzzlePieceSequence.gameObject.SetActive(true);
        mainBg.SetActive(true);

        ObjectSequence[] rightPieces = rightPieceSequence.CurrentChild.GetComponentsInChildren<ObjectSequence>();

        // All loose pieces are hidden first, and only the first missingPieces are shown again
        // below.
        foreach (ObjectSequence p in rightPieces)
            p.gameObject.SetActive(false);

        PuzzlePiece[] puzzlePieces = puzzlePieceSequence.CurrentChild.GetComponentsInChildren<PuzzlePiece>();

        foreach (PuzzlePiece p in puzzlePieces)
            p.PieceClicked += Piece_PieceClicked;

        // positions needs one entry per level because levelIndex grows by one after each level,
        // and rightPieces needs at least as many pieces as that entry has elements.
        missingPieces = positions[levelIndex].elements.Length;
        GameObject[] levelResetPositions = positions[levelIndex].elements;
        Randomizer puzzlePieceRandom = new Randomizer(puzzlePieces, false);

        for (int i = 0; i < missingPieces; i++)
        {
            rightPieces[i].gameObject.SetActive(true);
            rightPieces[i].transform.localPosition = levelResetPositions[i].transform.localPosition;
            // getLastBlock gives back the position just drawn, so loose piece i shows the image of
            // the slot that was hidden. With three positions, three slots are hidden and three
            // pieces are matched.
            puzzlePieces[puzzlePieceRandom.getRandom()].Hide();
            rightPieces[i].setCurrentChildIndex(puzzlePieces[puzzlePieceRandom.randomRule.getLastBlock()].CurrentChildIndex);
            rightPieces[i].CurrentChild.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnPieceClick;
        }

        foundPieces = 0;

        ResetBadAnswers();
    }

    private void Piece_PieceClicked(PuzzlePiece piece)
    {
        if (!canClick)
            return;

        if (selectedPiece == null)
        {
            Debug.Log("First select one piece!");
            return;
        }

        // Pieces match on CurrentChildIndex; a slot already marked found ignores further drops.
        if (selectedPiece.CurrentChildIndex == piece.CurrentChildIndex)
        {
            if (piece.found)
                return;

            Debug.Log("Good!");

            ResetBadAnswers();
            goodFXSoundclip.Play();

            // Unhooking the click handler keeps a placed piece from being selected again.
            selectedPiece.CurrentChild.GetComponent<MouseEventSystem>().MouseEvent -= OnPieceClick;
            // Setting found before the 0.5 s flight makes a repeat click during the flight return
            // early.
            piece.found = true;

            selectedPiece.transform.DOMove(piece.transform.position, .5f).OnComplete(() => 
            {
                piece.Show();
                foundPieces++;

                if (foundPieces >= missingPieces)
                {
                    canClick = false;
                    Debug.Log("Level done!");
                    puzzleEndFXSoundclip.Play();

                    mainBg.SetActive(false);
                    animalSequence.gameObject.SetActive(true);
                    frameSequence.gameObject.SetActive(false);
                    bgSequence.gameObject.SetActive(true);
                    puzzlePieceSequence.gameObject.SetActive(false);
                    // The animation name is the animal child's name in lower case plus "_move",
                    // e.g. "Lion" gives "lion_move".
                    string animationName = animalSequence.CurrentChild.name.ToLower() + "_move";
                    animalSequence.CurrentChild.GetComponent<Animator>().Play(animationName);

                    ParticleSystemCleaner fx = Instantiate(starsFX, Vector3.zero, transform.rotation);
                    fx.ParticleSystemDone += PuzzleLevel_ParticleSystemDone;
                }
                else
                {
                    Instantiate(hearthsFX, piece.transform.position, transform.rotation);
                }

            });

            SpriteRenderer pieceRenderer = selectedPiece.CurrentChild.GetComponent<SpriteRenderer>();
            // The flying piece is drawn one step above its old order, presumably so it stays above
            // the slot while both overlap.
            pieceRenderer.sortingOrder = pieceRenderer.sortingOrder + 1;

            ObjectSequence placedPiece = selectedPiece;
            pieceRenderer.DOFade(0, .5f).OnComplete(() =>
            {
                placedPiece.gameObject.SetActive(false);
                // selectedPiece is cleared only if it still points to this piece, so a selection
                // made during the fade survives.
                if (selectedPiece == placedPiece)
                    selectedPiece = null;
            });

            if (overlay)
            {
                oldClickedTarget = null;
                Destroy(overlay);
            }
        }
        else
        {
            if (IsUniqueBadAnswer((int)piece.CurrentChildIndex))
            {
                RegisterBadAnswer((int)piece.CurrentChildIndex);

                StartCoroutine(ShakeSelectedPiece(selectedPiece.transform));

                Debug.Log("Bad!");
                // The shake always runs for a new wrong slot, but the bad sound plays only when
                // that slot's sprite alpha is 0.
                if (piece.CurrentChild.GetComponent<SpriteRenderer>().color.a == 0)
                    badFXSoundclip.Play();
            }
        }
    }

    IEnumerator ShakeSelectedPiece(Transform selectedPieceTransform)
    {
        canClick = false;
        float selectedPieceOriginalPositionX = selectedPieceTransform.position.x;

        for (int i = 0; i < 3; i++)
        {
            selectedPieceTransform.DOMoveX(selectedPieceOriginalPositionX + .2f, .07f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    selectedPieceTransform.DOMoveX(selectedPieceOriginalPositionX, .07f).SetEase(Ease.Linear);
                });
            yield return new WaitForSeconds(0.14f);
        }

        canClick = true;
    }

    /// <summary>
    /// With no animals left the game ends; otherwise the level counter advances and the fade
    /// starts, and its VISIBLE event calls RenderLevel.
    /// </summary>
    private void PuzzleLevel_ParticleSystemDone(ParticleSystemEvent target)
    {
        if (!levelPuzzleRandom.randomRule.hasNumbersLeft())
        {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }

        levelIndex++;
        FSCreen.FadeInOut(0.7f, 1.5f);
    }

    void OnPieceClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if(canClick)
            {
                clickFXSoundclip.Play();

                // The clicked object is the current child of a loose piece, so its parent's
                // ObjectSequence becomes the selection.
                ObjectSequence os = target.transform.parent.GetComponent<ObjectSequence>();
                selectedPiece = os;

                // A second click on the same piece while its outline exists deselects it. If the
                // outline is gone, a new one is made.
                if (oldClickedTarget && oldClickedTarget==target)
                {
                    if(overlay!=null)
                    {
                        Destroy(overlay);
                        selectedPiece = null;
                        return;
                    }
                }
                else
                {
                    if(overlay)
                    Destroy(overlay);
                }

                // The outline is a clone of the clicked sprite parented to it at 1.05 scale, black
                // and at sorting order -1, so it shows behind the piece as a dark border.
                overlay=  Instantiate(target);

                overlay.transform.SetParent(target.transform);

                Vector3 newScale = new Vector3(1.05f, 1.05f);
                overlay.transform.localScale= newScale;
                   

                SpriteRenderer r= overlay.GetComponent<SpriteRenderer>();
                r.sortingOrder = -1;
                r.color = Color.black;
                overlay.transform.localPosition = Vector3.zero;

                oldClickedTarget = target;
            }
        }
    }
}
