/*
 * Plays game voiceovers by name through the singleton VoiceoverManager. Assets are loaded from
 * Resources under the "Voiceovers/" folder, and the class also pauses, stops and measures them and
 * remembers the name it last started. Per-key cooldown timers gate PlayVoiceOver: a positive delay
 * creates a Timer held in both a dictionary and a list. The list is ticked through the
 * UpdateRunner callback registered in the static constructor, and a finished timer removes its key
 * so that voiceover may play again. A name-keyed resource cache exists, but its flag starts false
 * and nothing here sets it, so the dictionary stays empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelraTia.Voiceovers;
using TelraTia.Voiceovers.VoiceoverResources;
using UnityEngine;
using Component = UnityEngine.Component;
using Random = UnityEngine.Random;

public static class VOController
{
    public const string VO_Path = "Voiceovers/";

    /// <summary>
    /// Filled only when the caching flag is set and emptied by UnloadAllVOResources; a name keeps
    /// the first result stored for it, even null.
    /// </summary>
    private static Dictionary<string, VoiceoverResource> m_VoiceOverResources = new Dictionary<string, VoiceoverResource>();
    /// <summary>
    /// Keyed by timer key, which is the voiceover name or an override; a key present here means
    /// that key is still cooling down.
    /// </summary>
    private static Dictionary<string, Timer> m_VOTimers = new Dictionary<string, Timer>();
    /// <summary>
    /// Holds the same Timer objects as the dictionary so the per-frame update can index them
    /// directly; CreateVOTimer and OnVODelayTimerDone change both collections together.
    /// </summary>
    private static List<Timer> m_VOTimersAsList = new List<Timer>();
    /// <summary>
    /// Set by PlayVoiceOver and PlayCustomRandomVoiceover and never cleared when playback ends.
    /// </summary>
    private static string m_CurrentVoiceoverName;

    private static bool s_ShouldCacheLoadedVoiceoverResources = false;
    private static bool m_StopAllVoiceOversTriggered;

    /// <summary>
    /// A static constructor runs on first use of the class, so timers start ticking only once
    /// something touches VOController.
    /// </summary>
    static VOController()
    {
        UpdateRunner.UpdateCallback += UpdateVOTimers;
    }

    public static string CurrentVoiceOver { get { return m_CurrentVoiceoverName; } }
    public static Dictionary<string, Timer> VOTimers { get { return m_VOTimers; } }
    public static float TimeSinceLastDecorationReaction { get; set; }

    public static bool IsFtuxVoiceOverPlaying
    {
        get
        {
            // Needs a live, playing manager and a remembered name that contains FTUX, INFO or
            // INTRO, matched case-sensitively.
            if (!SingletonComponent<VoiceoverManager>.IsInstanceNull
                && SingletonComponent<VoiceoverManager>.Instance.IsPlaying
                && !string.IsNullOrEmpty(m_CurrentVoiceoverName))
            {
                if (m_CurrentVoiceoverName.Contains("FTUX")
                    || m_CurrentVoiceoverName.Contains("INFO")
                    || m_CurrentVoiceoverName.Contains("INTRO"))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public static bool StopAllVoiceOversTriggered { get => m_StopAllVoiceOversTriggered; set => m_StopAllVoiceOversTriggered = value; }


    public static void ResetPerSessionKeys()
    {
        SaveManager.Instance.Save("FreeUserNoSeeds", false);
    }

    public static void UnloadAllVOResources()
    {
        m_VoiceOverResources.Clear();

        if (!SingletonComponent<VoiceoverManager>.IsInstanceNull)
        {
            SingletonComponent<VoiceoverManager>.Instance.UnloadAllVoiceovers(true);
        }
    }

    public static void UpdateVOTimers()
    {
        for (int i = 0; i < m_VOTimersAsList.Count; i++)
        {
            m_VOTimersAsList[i].Update();
        }
    }

    public static void PauseVOs()
    {
        SingletonComponent<VoiceoverManager>.Instance.Pause();
    }

    public static void ResumeVOs()
    {
        SingletonComponent<VoiceoverManager>.Instance.Resume();
    }

    public static bool IsPlaying { get { return SingletonComponent<VoiceoverManager>.Instance.IsPlaying; } }

    public static void StopCurrentVoiceOver()
    {
        SingletonComponent<VoiceoverManager>.Instance.StopCurrent();
    }

    public static void StopAllVoiceOvers()
    {
        // The flag is true only while Stop runs, so code that Stop calls synchronously can tell a
        // stop-all apart from other stops.
        m_StopAllVoiceOversTriggered = true;
        SingletonComponent<VoiceoverManager>.Instance.Stop();
        m_StopAllVoiceOversTriggered = false;
    }

    public static float GetClipLength(string voName)
    {
        var vo = GetVOResource(voName);

        // A sequence still needs its own AudioClip here; without one the result is 0. Example: a
        // sequence with items of 2.5 and 4 seconds returns 6.5, and null items are skipped.
        if (vo != null && vo.AudioClip != null)
        {
            if (vo is VoiceoverSequence)
            {
                float length = 0;
                var voSequence = vo as VoiceoverSequence;

                for (int i = 0; i < voSequence.Voiceovers.Count; i++)
                {
                    if (voSequence.Voiceovers[i] != null)
                    {
                        length += voSequence.Voiceovers[i].PlaybackDuration;
                    }
                }

                return length;
            }
            // Loads the resource a second time rather than reusing vo.
            return GetVOResource(voName).AudioClip.length;
        }

        return 0;
    }

    public static void PlayVoiceOver(string voName, Action<VoiceoverResource> OnEnd = null, float timerDelay = 30, string overridenTimerName = "", Action<VoiceoverResource> onInterruptAction = null, bool forceVOSequenceOnEndAction = false, Action<VoiceoverResource> onPlayed = null)
    {
        VoiceoverResource voResource = GetVOResource(voName);
        if (voResource == null)
        {
            return;
        }

        string timerKey = string.Empty;

        if (!string.IsNullOrEmpty(overridenTimerName))
        {
            timerKey = overridenTimerName;
        }
        else
        {
            timerKey = voName;
        }

        // With the default delay of 30, the first call starts a timer with StartTime 30, and later
        // calls with the same key return silently until it finishes. A delay of 0 or less skips
        // both the check and the timer.
        if (timerDelay > 0)
        {
            if (!IsTimerReady(timerKey))
            {
                return;
            }
            // The cooldown begins before Play is called, so it is used up whatever the manager
            // does with the request.
            CreateVOTimer(timerKey, timerDelay);
        }

        m_CurrentVoiceoverName = voName;

        // For a sequence, OnEnd is passed on only when the current item is the last or
        // forceVOSequenceOnEndAction is set; for any other resource, every end is passed on.
        Action<VoiceoverResource> OnEndAction = (vo =>
  {
      if (vo is VoiceoverSequence)
      {
          if ((vo as VoiceoverSequence).IsCurrentLast || forceVOSequenceOnEndAction)
          {
              if (OnEnd != null)
              {
                  OnEnd(vo);
              }
          }
      }
      else
      {
          if (OnEnd != null)
          {
              OnEnd(vo);
          }
      }
  });

        SingletonComponent<VoiceoverManager>.Instance.Play(voResource,
            onStart: onPlayed,
            onEnd: OnEndAction,
            onInterrupt: onInterruptAction);
    }

    public static void CancelVO(string voName)
    {
        VoiceoverResource vo = GetVOResource(voName);
        if (vo != null)
        {
            SingletonComponent<VoiceoverManager>.Instance.Stop(vo);
        }
    }
    /// <summary>
    /// Checks only that the manager is enabled and a clip loads; cooldown timers are not
    /// considered.
    /// </summary>
    public static bool WillVOPlay(string voName)
    {
        if (SingletonComponent<VoiceoverManager>.Instance.IsEnabled)
        {
            VoiceoverResource vo = GetVOResource(voName);
            if (vo == null || vo.AudioClip == null)
            {
                return false;
            }
            return true;
        }

        return false;
    }

    public static VoiceoverResource PlayCustomRandomVoiceover(string voName)
    {
        VoiceoverResource vo = GetVOResource(voName);
        if (vo is RandomVoiceover)
        {
            RandomVoiceover voGroup = vo as RandomVoiceover;
            // Random.Range with int bounds excludes the maximum, so for 3 alternatives the index
            // is 0, 1 or 2. The pick plays without callbacks or a cooldown.
            VoiceoverResource alternativeVO = voGroup.Voiceovers[Random.Range(0, voGroup.Voiceovers.Count)];
            m_CurrentVoiceoverName = alternativeVO.Name;
            SingletonComponent<VoiceoverManager>.Instance.Play(alternativeVO);

            return alternativeVO;
        }

        return null;
    }

    public static void PlayVoiceOverQueuedOnce(string voName)
    {
        var vor = GetVOResource(voName);
        if (vor == null)
        {
            return;
        }

        // Flags the loaded asset as queueable, and OnQueuedEnd clears the flag when the end
        // callback fires.
        vor.IsQueueable = true;
        SingletonComponent<VoiceoverManager>.Instance.Play(vor, onStart: OnQueuedPlayed, onEnd: OnQueuedEnd);
    }

    public static void PlayVOAsSFX(string resourceName)
    {
        // Sends the clip through AudioManager's sound-effect path, so VoiceoverManager's callbacks
        // and cooldowns do not apply.
        if (AudioManager.Instance.IsVOEnabled)
        {
            var voResource = GetVOResource(resourceName);
            AudioManager.Instance.PlaySFX(voResource.AudioClip);
        }
    }

    public static bool IsTimerReady(string timerTag)
    {
        if (m_VOTimers.ContainsKey(timerTag))
        {
            return false;
        }
        return true;
    }

    private static VoiceoverResource GetVOResource(string resourceName)
    {
        // IsNullOrEmpty already covers null, so either case returns null before any load.
        if (resourceName == null || string.IsNullOrEmpty(resourceName))
        {
            return null;
        }

        // The as cast yields null when the asset is missing or is not a VoiceoverResource.
        var result = Resources.Load(VO_Path + resourceName) as VoiceoverResource;

        if (s_ShouldCacheLoadedVoiceoverResources && !m_VoiceOverResources.Keys.Contains(resourceName))
        {
            m_VoiceOverResources.Add(resourceName, result);
        }

        return result;
    }

    private static void RemoveQueuedProperty(VoiceoverResource voResource)
    {
        voResource.IsQueueable = false;
    }

    private static void OnQueuedPlayed(VoiceoverResource voResource)
    {
    }

    private static void OnQueuedEnd(VoiceoverResource voResource)
    {
        RemoveQueuedProperty(voResource);
    }

    private static void CreateVOTimer(string voName, float timerDelay)
    {
        // The timer is built with 0 and its StartTime then set to the delay; the done callback
        // captures the key so it can remove the matching entries.
        Timer newTimer = new Timer(0f, false);
        newTimer.StartTime = timerDelay;
        newTimer.m_OnDone += () =>
        {
            OnVODelayTimerDone(voName);
        };
        newTimer.Start();
        // Dictionary.Add throws on a duplicate key, which is why PlayVoiceOver checks IsTimerReady
        // before creating a timer.
        m_VOTimers.Add(voName, newTimer);
        m_VOTimersAsList.Add(newTimer);
    }

    private static void OnVODelayTimerDone(string voName)
    {
        // The guard lets a repeated or late done callback pass without error once the key is gone.
        if (m_VOTimers.ContainsKey(voName))
        {
            Timer t = m_VOTimers[voName];
            m_VOTimersAsList.Remove(t);
            m_VOTimers.Remove(voName);
        }
    }
}
