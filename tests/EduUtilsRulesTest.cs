// The rules of the EduUtils replacement that the games rest on.
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using Xunit;

public class EduUtilsRulesTest
{
    /// <summary>
    /// Builds a clickable sprite at (x, 0). The SpriteRenderer's sortingOrder decides which of two
    /// overlapping boxes counts as topmost, and the BoxCollider2D gives the pointer something to
    /// hit. With a parent, the box becomes a child, as the sequence's child does in the click test.
    /// </summary>
    static GameObject Box(string name, float x, int order, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.position = new Vector3(x, 0);
        g.AddComponent<SpriteRenderer>().sortingOrder = order;
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    [Fact]
    public void RandomizerDrawsEachNumberOnceARoundBlocksWhatItIsToldAndStartsANewRoundWhenOut()
    {
        Engine.Reset(3);
        var r = new Randomizer(2, 5);
        // Blocking 4 leaves 2, 3 and 5 in the round of 2 to 5, so three draws empty it. The sorted
        // draws must be exactly 2, 3, 5, and the last one drawn is expected to be reported as the
        // last block.
        r.randomRule.addBlock(4);
        var drawn = new[] { r.getRandom(), r.getRandom(), r.getRandom() };
        Assert.Equal(new[] { 2, 3, 5 }, drawn.OrderBy(n => n));
        Assert.Equal(drawn[2], r.randomRule.getLastBlock());
        Assert.False(r.randomRule.hasNumbersLeft());
        // Drawing from an empty round must still return a number from 2 to 5 by starting a new
        // round.
        Assert.InRange(r.getRandom(), 2, 5);                     // a new round, never a failure
        // Three numbers left after one draw means the new round holds all four numbers from 2 to
        // 5, with 4 no longer blocked.
        Assert.Equal(3, r.randomRule.getNumbersLeft());
        r.randomRule.Reset();
        // A list of four items gives a round of four numbers, one for each item.
        Assert.Equal(4, new Randomizer(new List<string> { "a", "b", "c", "d" }).randomRule.getNumbersLeft());
    }

    [Fact]
    public void ABadAnswerIsUniqueUntilRegisteredAndAgainAfterAReset()
    {
        Engine.Reset();
        var game = new GameObject("game").AddComponent<ShellsGame>();
        var shell = new GameObject("shell").AddComponent<ObjectSequence>();
        // A shell counts as a unique bad answer until RegisterBadAnswer records it. A second
        // register of the same shell returns false, and ResetBadAnswers forgets every recorded
        // shell.
        Assert.True(game.IsUniqueBadAnswer(shell));
        Assert.True(game.RegisterBadAnswer(shell));
        Assert.False(game.IsUniqueBadAnswer(shell));
        Assert.False(game.RegisterBadAnswer(shell));
        game.ResetBadAnswers();
        Assert.True(game.IsUniqueBadAnswer(shell));
    }

    [Fact]
    public void ASequenceShowsOnlyItsCurrentChildAndItsCloneKeepsIt()
    {
        Engine.Reset();
        var seq = new GameObject("seq").AddComponent<ObjectSequence>();
        for (int i = 0; i < 3; i++) new GameObject("c" + i).transform.SetParent(seq.transform);
        var changes = new List<uint>();
        seq.CurrentChildChanged += (s, i) => changes.Add(i);
        // Setting index 2 is expected to fire CurrentChildChanged once, with the new index, by the
        // next step, leaving only child 2 active.
        seq.setCurrentChildIndex(2);
        Engine.Step();
        Assert.Equal(new uint[] { 2 }, changes);
        Assert.Equal(new[] { false, false, true }, seq.children.Select(c => c.activeSelf));
        // Instantiate copies the sequence together with its children. The clone keeps index 2 and
        // an active child named "c2", but its CurrentChild is a distinct object, not the
        // original's.
        var clone = Object.Instantiate(seq);
        Assert.Equal(2u, clone.CurrentChildIndex);
        Assert.Equal("c2", clone.CurrentChild.name);
        Assert.NotSame(seq.CurrentChild, clone.CurrentChild);
        Assert.Equal(new[] { false, false, true }, clone.children.Select(c => c.activeSelf));
    }

    [Fact]
    public void AClickReachesTheTopmostActiveObjectAndASequenceHearsItsChildren()
    {
        Engine.Reset();
        var low = Box("low", 0, 1);
        var high = Box("high", 0, 5);
        var seq = new GameObject("seq").AddComponent<ObjectSequence>();
        var child = Box("child", 4, 0, seq.transform);
        var heard = new List<string>();
        low.AddComponent<MouseEventSystem>().MouseEvent += (g, t) => heard.Add(g.name + (t == MouseEventType.CLICK));
        high.AddComponent<MouseEventSystem>().MouseEvent += (g, t) => heard.Add(g.name + (t == MouseEventType.CLICK));
        seq.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += (s, t) => heard.Add(s.name + (t == MouseEventType.CLICK));
        Engine.Step();
        // A click is one frame with the button down, then one with it up, at world point (x, 0).
        // Each handler records the name plus whether the event was a CLICK, so any other event
        // type would show up as a "False" entry.
        void Click(float x)
        {
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0));
            Input.SetMouseButton(true);
            Engine.Step();
            Input.SetMouseButton(false);
            Engine.Step();
        }
        // At x 0 both boxes overlap and only high, with sortingOrder 5, may hear the click. With
        // high inactive, low hears the next one. At x 4 the child's click reaches its sequence as
        // "seq". At x 8 nothing is hit, which leaves three entries.
        Click(0);
        high.SetActive(false);
        Click(0);
        Click(4);
        Click(8);
        Assert.Equal(new[] { "highTrue", "lowTrue", "seqTrue" }, heard);
    }

    [Fact]
    public void HoverSendsEnterOverAndExit()
    {
        Engine.Reset();
        var button = Box("button", 0, 0);
        var heard = new List<MouseEventType>();
        button.AddComponent<MouseEventSystem>().MouseEvent += (g, t) => heard.Add(t);
        // Hover events are only expected with move capture switched on.
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(5, 0));
        // The pointer starts at x 5, off the box. Moving onto the box must give ENTER and then
        // exactly one OVER within 0.04 s, and moving off must give EXIT.
        Engine.Run(0.04f);
        Input.mousePosition = Camera.main.WorldToScreenPoint(Vector3.zero);
        Engine.Run(0.04f);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(5, 0));
        Engine.Run(0.04f);
        Assert.Equal(new[] { MouseEventType.ENTER, MouseEventType.OVER, MouseEventType.EXIT }, heard);
    }

    [Fact]
    public void TheFadeCoversThenHoldsThenClearsAndAnEffectEndsAfterItsDuration()
    {
        Engine.Reset();
        Engine.Step();
        var fade = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        var events = new List<(FadeState, float)>();
        fade.FadeEvent += (f, s) => events.Add((s, Time.time));
        Engine.Step();
        Assert.Empty(events);
        // The fade starts at about 0.02 s and takes 0.5 s to cover the screen, so VISIBLE comes at
        // 0.52. It then holds for 1 s and clears in 0.5 s, so INVISIBLE comes at 0.52 + 1 + 0.5 =
        // 2.02.
        fade.FadeInOut(0.5f, 1f);
        var fx = new GameObject("fx").AddComponent<ParticleSystemCleaner>();
        float done = -1;
        fx.ParticleSystemDone += e => done = Time.time;
        Engine.Run(2.2f);
        Assert.Equal(new[] { FadeState.VISIBLE, FadeState.INVISIBLE }, events.Select(e => e.Item1));
        Assert.Equal(0.52f, events[0].Item2, 2);
        Assert.Equal(2.02f, events[1].Item2, 2);
        // The effect reports done 1 s after it started, at 1.02, and is then destroyed, which
        // Unity's bool conversion shows as false.
        Assert.Equal(1.02f, done, 2);
        Assert.False(fx);
    }

    [Fact]
    public void AClipPlaysForItsLengthAndIsFoundByNameInItsLayer()
    {
        Engine.Reset();
        Engine.Step();
        // Resetting the manager keeps layers from earlier tests out of this one.
        SoundManager.reset();
        var sounds = SoundManager.getInstance();
        // addSounds returns the clips in the order given, so [0] is "moo", 0.5 s long, in the
        // "VOICE" layer.
        var clip = sounds.addSounds(new[] { new AudioClip("moo", 0.5f), new AudioClip("baa", 1) }, "VOICE")[0];
        Assert.Same(clip, sounds.getLayerByName("VOICE").getSoundByName("moo"));
        clip.Play();
        // At 0.4 s into a 0.5 s clip it still plays. By 0.6 s it has ended. StopAll must stop it
        // at once, without a step.
        Engine.Run(0.4f);
        Assert.True(sounds.IsPlaying(clip));
        Engine.Run(0.2f);
        Assert.False(sounds.IsPlaying(clip));
        clip.Play();
        sounds.StopAll();
        Assert.False(sounds.IsPlaying(clip));
    }

    [Fact]
    public void TheGridFindsNeighboursByPositionAndNothingPastItsEdge()
    {
        Engine.Reset();
        var grid = new GameObject("grid").AddComponent<RockGrid>();
        var cells = new Dictionary<(int, int), RockCell>();
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 2; y++)
            {
                // Six cells sit in three columns and two rows, 1.5 apart, at x −2, −0.5, 1 and y
                // 1, 2.5. Names repeat across rows, so neighbours can only be found by position.
                var cell = cells[(x, y)] = new GameObject("cell_" + x).AddComponent<RockCell>();
                cell.transform.SetParent(grid.transform);
                cell.transform.position = new Vector3(x * 1.5f - 2, y * 1.5f + 1);
            }
        // Cell (1, 0) has cells above it and on both sides, but none below, because row 0 is the
        // bottom edge. The grid indexer takes the column first, then the row.
        var p = grid.getPositionOfDirectChild(cells[(1, 0)]);
        Assert.Same(cells[(1, 1)], grid.getAbove(p));
        Assert.Same(cells[(2, 0)], grid.getToRight(p));
        Assert.Same(cells[(0, 0)], grid.getToLeft(p));
        Assert.Null(grid.getBelow(p));
        Assert.Same(cells[(2, 1)], grid[2][1]);
        // A distance of 6 with a first argument of 2 gives 6 / 2 = 3.
        Assert.Equal(3f, new TimeCalculator(2, 1).calcTime(Vector3.zero, new Vector3(6, 0)));
        var items = new[] { 1, 2, 3, 4, 5 };
        // The array is shuffled in place through ref and keeps the same elements.
        ArrayUtils.randomize(ref items);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, items.OrderBy(i => i));
    }
}
