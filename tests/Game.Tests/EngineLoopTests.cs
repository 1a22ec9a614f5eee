/*
 * Exercises the engine loop with quarter-second frames. One test covers a delayed sound effect
 * that lowers the music while it plays. The other covers a coroutine that destroys its own object.
 * Frames steps the loop the given number of times at 0.25 s each.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EngineLoopTests : EngineTest
{
    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineLoop.Step(0.25f);
    }

    [Fact]
    public void ADelayedSoundEffectWaitsOutItsDelayThenDucksTheMusicUntilItEnds()
    {
        AudioManager audio = AudioManager.Instance;
        audio.Initialize();
        audio.MusicVolume = 1f;
        AudioSource music = audio.transform.Find("Music").GetComponent<AudioSource>();
        AudioClip clip = AudioClip.Create("Pop", 44100, 1, 44100, false);

        // With the 1 s delay, three frames (0.75 s) are not enough for the clip to start, while
        // two more frames (1.25 s in all) are.
        audio.PlaySFX(clip, true, 0.5f, 1f, 1f);
        Frames(3);
        Assert.False(audio.IsSFXPlaying(clip));
        Assert.Equal(1f, music.volume);

        // The 1 s delay has run out: the 1 s clip plays and the music is lowered.
        Frames(2);
        Assert.True(audio.IsSFXPlaying(clip));
        Assert.Equal(0.3f, music.volume, 3);

        // Half a second after the clip ends the music is back.
        Frames(7);
        Assert.False(audio.IsSFXPlaying(clip));
        Assert.Equal(1f, music.volume);
    }

    private class SelfDestroying : MonoBehaviour
    {
        public IEnumerator Vanish()
        {
            yield return null;
            DestroyImmediate(gameObject);
        }
    }

    [Fact]
    public void ACoroutineWhoseLastStepDestroysItsOwnObjectEndsQuietly()
    {
        SelfDestroying behaviour = new GameObject("SelfDestroying").AddComponent<SelfDestroying>();
        behaviour.StartCoroutine(behaviour.Vanish());

        Frames(2);

        // Unity's overloaded == reports a destroyed object as null, which is why the test compares
        // with == rather than Assert.Null.
        Assert.True(behaviour == null);
    }
}
