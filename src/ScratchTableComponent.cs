using UnityEngine;
using System.Collections.Generic;

public class ScratchTableComponent : DJTableSpinInteractiveComponent
{
    protected const float MIN_DELTA_THRESHOLD = 80f;
    protected const string SCRATCH_LOOP_AUDIO_ID = "ScratchLoop";
    protected const float COOLDOWN_BEFORE_LOOP_START = 0.15f;
    protected const float PLAY_LOOP_END_TIME_THRESHOLD = 0.1f;//This is used because for some reason, the loop end will call if the start is in the cooldown (blocked by it) 
    //but it has just occured since the cooldown is done in the previous frame.

    protected Timer m_CooldownScratchTimer = new Timer(0f, false);
    protected bool m_CooldownDone = true;

    protected float m_TotalAngleSinceLastScratch = 0f;

    protected string m_LastScratchSFXPlayed = null;
    protected SpinInteractiveComponent.eRotationType m_LastScratchRotationType = SpinInteractiveComponent.eRotationType.NONE;

    protected float m_TimeSinceLoopSFXBegin = 0f;

    //SFX
    protected ShuffleIntBag m_ScratchDownSFXBag = new ShuffleIntBag();
    protected ShuffleIntBag m_ScratchUpSFXBag = new ShuffleIntBag();
    protected List<string> m_ScratchDownSFXName = new List<string>(1);
    protected List<string> m_ScratchUpSFXName = new List<string>(2);
    protected string m_LoopScratchSFXName = "TORROFEN_DJ_Scratch_LOOP";
    protected string m_LoopEndSFXName = "TORROFEN_DJ_Scratch_End";

    #region Virtual Methods

    protected override void Update()
    {
        base.Update();

        m_CooldownScratchTimer.Update();

        if (m_LastScratchSFXPlayed == m_LoopScratchSFXName)
        {
            m_TimeSinceLoopSFXBegin += Time.deltaTime;
        }
    }

    #endregion Virtual Methods

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_CooldownScratchTimer.IsHandlingPauseManager = true;
        m_CooldownScratchTimer.m_OnDone = OnCooldownDone;

        m_ScratchDownSFXName.Add("TORROFEN_DJ_Scratch_Down_1");
        m_ScratchUpSFXName.Add("TORROFEN_DJ_Scratch_Up_1");
        m_ScratchUpSFXName.Add("TORROFEN_DJ_Scratch_Up_2");

        for(int i = 0; i < m_ScratchDownSFXName.Count; ++i)
        {
            m_ScratchDownSFXBag.Add(i);
        }

        for(int i = 0; i < m_ScratchUpSFXName.Count; ++i)
        {
            m_ScratchUpSFXBag.Add(i);
        }
    }

    protected override void OnAngleDeltaChanged()
    {
        base.OnAngleDeltaChanged();

        if ((m_CurrentAngleDeltaOnCurrentRotationType >= MIN_DELTA_THRESHOLD && m_CooldownDone && m_LastScratchSFXPlayed != m_LoopScratchSFXName)
            || m_HasRotationTypeChangedOnThisFrame)
        {
            PlayScratchSFX();
        }
    }

    protected override void OnMovementStopped(bool onDragEnd)
    {
        base.OnMovementStopped(onDragEnd);

        if (!string.IsNullOrEmpty(m_LastScratchSFXPlayed) && m_LastScratchSFXPlayed == m_LoopScratchSFXName)
        {
            AudioManager.Instance.StopLooping3DSFX(SCRATCH_LOOP_AUDIO_ID, gameObject);
            m_LastScratchSFXPlayed = null;

            if (onDragEnd && m_TimeSinceLoopSFXBegin >= PLAY_LOOP_END_TIME_THRESHOLD)
            {
                m_LastScratchSFXPlayed = m_LoopEndSFXName;
                ApplicationServices.Instance.AudioService.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, m_LastScratchSFXPlayed, AudioService.IN_GAME_3D_SFX_DATA);
            }
            m_TimeSinceLoopSFXBegin = 0f;
        }
        else
        {
            m_LastScratchSFXPlayed = null;
        }

        m_CurrentRotationType = SpinInteractiveComponent.eRotationType.NONE;
        m_LastScratchRotationType = SpinInteractiveComponent.eRotationType.NONE;
        m_CurrentAngleDeltaOnCurrentRotationType = 0f;

        m_CooldownDone = true;
    }

    protected void PlayScratchSFX()
    {
#if LOGS_ENABLED
        Debug.LogFormat("Angle {0} on {1}", m_CurrentAngleDeltaOnCurrentRotationType, m_CurrentRotationType.ToString());
#endif

        if (m_LastScratchRotationType == m_CurrentRotationType && m_LastScratchSFXPlayed != m_LoopEndSFXName)
        {
            PlayLoopingScratchSFX();
        }
        else
        {
            PlayOneShotScratchSFX();
        }

        m_CooldownDone = false;

        m_LastScratchRotationType = m_CurrentRotationType;
        m_TotalAngleSinceLastScratch = 0f;
        m_CurrentAngleDeltaOnCurrentRotationType = 0f;
    }

    protected void PlayLoopingScratchSFX()
    {
        StopLastScratchSFX();

        m_TimeSinceLoopSFXBegin = 0f;
        m_LastScratchSFXPlayed = m_LoopScratchSFXName;

        ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX,
            transform, m_LastScratchSFXPlayed, m_LastScratchSFXPlayed, null, SCRATCH_LOOP_AUDIO_ID, AudioService.IN_GAME_3D_SFX_DATA);
    }

    protected void PlayOneShotScratchSFX()
    {
        StopLastScratchSFX();

        m_LastScratchSFXPlayed = (m_CurrentRotationType == SpinInteractiveComponent.eRotationType.CLOCKWISE)
            ? m_ScratchDownSFXName[m_ScratchDownSFXBag.Next()]
            : m_ScratchUpSFXName[m_ScratchUpSFXBag.Next()];

        AudioSourceHandler audioSourceHandler =  ApplicationServices.Instance.AudioService.Play3DSFXUnderTransform(
            gameObject, AudioManager.eSfxType.SFX, transform,
            m_LastScratchSFXPlayed, AudioService.IN_GAME_3D_SFX_DATA);

        if(audioSourceHandler != null)
        {
            m_CooldownScratchTimer.Start(audioSourceHandler.AudioSource.clip.length + COOLDOWN_BEFORE_LOOP_START);
        }
    }

    protected void StopLastScratchSFX()
    {
        //Stop last scratch sound.
        if (!string.IsNullOrEmpty(m_LastScratchSFXPlayed))
        {
            if(m_LastScratchSFXPlayed == m_LoopScratchSFXName)
            {
                m_TimeSinceLoopSFXBegin = 0f;
                AudioManager.Instance.StopLooping3DSFX(SCRATCH_LOOP_AUDIO_ID, gameObject);
            }
            else
            {
                AudioManager.Instance.Stop3DSFX(m_LastScratchSFXPlayed, gameObject);    
            }

            m_LastScratchSFXPlayed = null;
            m_CooldownScratchTimer.Stop();
            m_CooldownDone = true;
        }
    }

    protected void OnCooldownDone()
    {
        m_LastScratchSFXPlayed = null;
        m_CooldownDone = true;
    }
}
