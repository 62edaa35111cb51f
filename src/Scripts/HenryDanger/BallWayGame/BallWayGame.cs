/*
 * Runs a round-based game: a voice names a shape, the player clicks that shape, and the path with
 * the same index opens for the ball. Start registers the sounds and hooks click and trigger
 * handlers on every shape. It also records the ball's start position before calling DoAsk. When
 * the ball enters a shape's trigger, stars play. When they finish, either the game ends, or all
 * gates close, the ball respawns and DoAsk asks again. Shapes, ways and shapeClips are all read
 * with the same index, so the three arrays must keep one order.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class BallWayGame : GenericMainGameScript<string>
{
    /// <summary>
    /// 0 - Goal Clip
    /// 1 - Error Clip
    /// 2 - Drop Ball Clip
    /// </summary>
    public AudioClip[] gameClips;

    public AudioClip[] shapeClips;
    public GameObject relistenButton;
    public ParticleSystemCleaner _stars;
    public float closeGatesDuration = 0.3f;

    public GameObject ball;
    public GameObject[] shapes;

    public PathWay[] ways;

    public float moveSpeed;
    public float moveDistance;


    /// <summary>
    /// Chooses the asked shape index; once its randomRule reports no numbers left after a round,
    /// the game ends instead of asking again.
    /// </summary>
    Randomizer shapeRandom;
    private SoundManager sManager;
    private List<SoundClip> shapeClipsList;
    private List<SoundClip> gameClipsList;
    /// <summary>
    /// Cleared by a correct click and set again only at the end of DoAsk, so shape clicks and
    /// relisten both wait for the next question.
    /// </summary>
    bool canClick = true;
    int currentShapeIndex;
    PathWay _currentWay;
    Vector3 _ballPosition;
    ObjectSequence ballSequence;
    Randomizer ballRandomizer;

    public void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        shapeClipsList = sManager.addSounds(shapeClips, "VOICE");
        gameClipsList = sManager.addSounds(gameClips, "SFX");

        relistenButton.AddComponent<MouseEventSystem>().MouseEvent += DoRelisten;

        ballSequence = ball.GetComponent<ObjectSequence>();
        // Picks which child of the ball's ObjectSequence is shown, here and again in every
        // SpawnBall.
        ballRandomizer = new Randomizer(ballSequence.children, true);

        foreach (var c in shapes)
        {
            c.AddComponent<MouseEventSystem>().MouseEvent += OnShapeClick;
            c.AddComponent<ColliderEventSystem>().TriggerEntered += ShapeTriggerEntered;
        }

        shapeRandom = new Randomizer(shapes, false);

        _ballPosition = ball.transform.position;
        ballSequence.setCurrentChildIndex(ballRandomizer.getRandom(false));


        DoAsk();
    }

    private void ShapeTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "ball")
        {
            // Removes this handler from that shape, so any later ball entering the same shape is
            // ignored.
            eventTarget.TriggerEntered -= ShapeTriggerEntered;
            gameClipsList[2].Play();
            PathDone();
        }

    }

    void DoRelisten(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            var clip = shapeClipsList[currentShapeIndex];
            if (!sManager.IsPlaying(clip))
            {
                if (canClick)
                    clip.Play();
            }
        }
    }

    void OnShapeClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canClick)
            {
                // The clicked shape's position in the array is compared with the asked index, and
                // the gates opened are those of ways at that same index.
                if (Array.IndexOf(shapes, target) == currentShapeIndex)
                {
                    canClick = false;
                    Debug.Log("Good!");
                    gameClipsList[0].Play();
                    _currentWay.OpenGates();
                }
                else
                {
                    // A shape already grayed by a wrong click is skipped, so the error sound plays
                    // once per shape per question; DoAsk removes the gray again.
                    if (target.GetComponent<_2dxFX_GrayScale>() != null)
                        return;
                    target.AddComponent<_2dxFX_GrayScale>();
                    Debug.Log("Bad!");
                    gameClipsList[1].Play();
                }
            }
        }
    }

    void PathDone()
    {
        ParticleSystemCleaner par;
        par = Instantiate(_stars, Vector3.zero, transform.rotation);
        par.ParticleSystemDone += BallWayGame_ParticleSystemDone;
    }

    private void BallWayGame_ParticleSystemDone(ParticleSystemEvent target)
    {
        if (!shapeRandom.randomRule.hasNumbersLeft())
        {
            Debug.Log("GAME DONE!");
            die(1);
            return;
        }
        // Every path is closed, not only the current one, and SpawnBall waits closeGatesDuration
        // so the ball is reset only after the gates have had that time to close.
        foreach (var c in ways)
            c.CloseGates();
        Invoke("SpawnBall", closeGatesDuration);
        DoAsk();
    }

    void DoAsk()
    {
        currentShapeIndex = shapeRandom.getRandom(false);
        _currentWay = ways[currentShapeIndex];

        foreach (var c in shapes)
        {
            if (c.GetComponent<_2dxFX_GrayScale>())
                Destroy(c.GetComponent<_2dxFX_GrayScale>());
        }


        Debug.Log("Asking for: " + shapes[currentShapeIndex].name);
        shapeClipsList[currentShapeIndex].Play();
        canClick = true;
    }

    private void SpawnBall()
    {
        ball.transform.position = _ballPosition;
        ballSequence.setCurrentChildIndex(ballRandomizer.getRandom(false));
    }
}
