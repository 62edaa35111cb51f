// The rules of the DOTween replacement that the games rest on: tweens move values over engine time with their eases.
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class DOTweenRulesTest
{
    /// <summary>
    /// Each test resets the engine, steps it once and then makes a fresh object to tween.
    /// </summary>
    static Transform Thing()
    {
        Engine.Reset();
        Engine.Step();
        return new GameObject("thing").transform;
    }

    /// <summary>
    /// Halfway after 0.5 s of a 0-to-10 move: linear gives 5, and InQuad gives 0.5² × 10 = 2.5.
    /// </summary>
    [Theory]
    [InlineData(Ease.Linear, 5f)]
    [InlineData(Ease.InQuad, 2.5f)]
    [InlineData(Ease.Unset, 7.5f)]
    public void AMoveFollowsItsEaseAndEndsOnItsValueWithItsCallback(Ease ease, float halfway)
    {
        var t = Thing();
        bool done = false;
        var tween = t.DOMoveX(10, 1).SetEase(ease).OnComplete(() => done = true);
        Engine.Run(0.5f);
        Assert.Equal(halfway, t.position.x, 1);
        Assert.False(done);
        Engine.Run(0.5f);
        Assert.Equal(10f, t.position.x);
        Assert.True(done);
        Assert.False(tween.IsActive());
    }

    [Fact]
    public void APausedTweenWaitsPlaysBackToItsStartAndForwardToItsEnd()
    {
        var t = Thing();
        // Paused at creation, the tween leaves y at 0 through the first half second; after Play,
        // one linear second of two gives 2.
        var tween = t.DOMoveY(4, 2).SetEase(Ease.Linear).Pause();
        Engine.Run(0.5f);
        Assert.Equal(0f, t.position.y);
        tween.Play();
        Engine.Run(1);
        Assert.Equal(2f, t.position.y, 2);
        // Playing backwards for two seconds from the halfway point reaches the start, and the
        // tween is then still active but not playing.
        tween.PlayBackwards();
        Engine.Run(2);
        Assert.Equal(0f, t.position.y, 2);
        Assert.True(tween.IsActive());
        Assert.False(tween.IsPlaying());
        tween.PlayForward();
        Engine.Run(2.1f);
        Assert.Equal(4f, t.position.y);
        Assert.False(tween.IsActive());
    }

    [Fact]
    public void KillStopsCompleteJumpsToTheEndAndADestroyedTargetStops()
    {
        var t = Thing();
        t.DOMoveX(10, 1);
        Engine.Run(0.2f);
        // Killing the transform's tweens freezes x where the first 0.2 s left it.
        t.DOKill();
        float x = t.position.x;
        Engine.Run(1);
        Assert.Equal(x, t.position.x);
        bool done = false;
        // Complete jumps the scale to its end and runs the callback without any engine time.
        t.DOScale(3, 1).OnComplete(() => done = true).Complete();
        Assert.Equal(3f, t.localScale.x);
        Assert.True(done);
        var gone = t.DORotate(new Vector3(0, 0, 90), 1);
        // Destroying the target makes the rotate tween inactive after one step of engine time.
        Object.Destroy(t.gameObject);
        Engine.Run(0.1f);
        Assert.False(gone.IsActive());
    }

    [Fact]
    public void FromDelayZeroDurationAndTurnsPast360()
    {
        var t = Thing();
        // From sets the start value at once, so the scale reads 2 before any step and ends at 1.
        t.DOScale(1, 0.5f).From(2f);
        Assert.Equal(2f, t.localScale.x);
        // A zero-duration move lands on its value after a single step.
        t.DOMoveX(3, 0);
        t.DOMoveY(5, 0.2f).SetDelay(1).SetEase(Ease.Linear);
        Engine.Step();
        Assert.Equal(3f, t.position.x);
        Engine.Run(1.1f);
        Assert.Equal(3f, t.position.y, 1);                       // 0.12 s of 0.2 after its delay
        var spin = new GameObject("spin").transform;
        spin.DORotate(new Vector3(0, 0, 720), 1, RotateMode.FastBeyond360).SetEase(Ease.Linear);
        Engine.Run(0.3f);
        // FastBeyond360 lets the 720 degrees accumulate: 0.3 of them is 216, and the full 720
        // reads back as 0.
        Assert.Equal(216f, spin.eulerAngles.z, 0);
        Engine.Run(0.7f);
        Assert.Equal(0f, spin.eulerAngles.z, 0);
        Assert.Equal(1f, t.localScale.x);
    }

    class Waiter : MonoBehaviour { }

    [Fact]
    public void ACoroutineWaitsForATweensCompletion()
    {
        var t = Thing();
        var waiter = t.gameObject.AddComponent<Waiter>();
        float resumed = -1;
        IEnumerator Wait()
        {
            yield return t.DOMoveX(1, 0.5f).WaitForCompletion();
            resumed = Time.time;
        }
        waiter.StartCoroutine(Wait());
        Engine.Run(1);
        Assert.Equal(0.5f, resumed, 2);                          // made at 0, done at 0.5
    }
}
