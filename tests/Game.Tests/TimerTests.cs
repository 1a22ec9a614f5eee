/*
 * Runs Timer against a stepped engine clock. Tick advances the loop by a fixed quarter second and
 * then calls Update, once per frame. The tests check the countdown figures, the callbacks, the
 * stop on completion, and holding still while the pause manager is paused.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TimerTests : EngineTest
{
    private static void Tick(Timer timer, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // Each frame is 0.25 s, so four frames make one second of timer time.
            EngineLoop.Step(0.25f);
            timer.Update();
        }
    }

    [Fact]
    public void CountsDownItsDurationThenStopsAndCallsBackOnce()
    {
        Timer timer = new Timer(1f, false);
        int doneCount = 0, updateCount = 0;
        Timer doneTimer = null;
        timer.m_OnDone = () => doneCount++;
        timer.m_OnUpdate = () => updateCount++;
        timer.m_OnTimerDone = t => doneTimer = t;
        timer.Start();

        Tick(timer, 3);
        Assert.True(timer.IsStarted);
        Assert.Equal(3, updateCount);
        // Three frames give 0.75 s of a 1 s duration, which leaves a ratio of 0.75 and 0.25 s
        // remaining.
        Assert.Equal(0.75f, timer.Ratio, 3);
        Assert.Equal(0.25f, timer.TimeLeft, 3);

        Tick(timer, 3);
        Assert.Equal(1, doneCount);
        Assert.Same(timer, doneTimer);
        // The count stays at 3 although a completing frame ran, so the frames from completion on
        // are expected to add no update callbacks.
        Assert.Equal(3, updateCount);
        Assert.False(timer.IsStarted);
        Assert.True(timer.IsDone);

        timer.Start(0.5f);
        timer.Reset();
        // Four frames are a full second, yet neither the done count nor the new 0.5 s figure
        // moves, so Reset must leave the timer stopped.
        Tick(timer, 4);
        Assert.Equal(1, doneCount);
        Assert.Equal(0.5f, timer.TimeLeft, 3);
    }

    [Fact]
    public void HoldsWhileThePauseManagerPausesAndMayRestartFromItsCallback()
    {
        Timer timer = new Timer(0.5f);
        timer.IsHandlingPauseManager = true;
        int doneCount = 0;
        timer.m_OnDone = () => { doneCount++; timer.Restart(); };
        timer.Start();

        PauseManager.Instance.Pause();
        // One second passes while paused, which is twice the duration, and still nothing
        // completes.
        Tick(timer, 4);
        PauseManager.Instance.Resume();
        Assert.Equal(0, doneCount);

        Tick(timer, 4);
        // The done callback restarts the timer, so one second after resuming finishes the 0.5 s
        // duration twice.
        Assert.Equal(2, doneCount);
        Assert.True(timer.IsStarted);
    }
}
