/// <summary>
/// Turns the fireplace into a fire pit that is lit and put out by direct calls, since its
/// ProcessTransformation ignores dropped logs. StartFirepit lights it from cold to stage one on a
/// 30-second timer, and StopFirepit drops it one stage early.
/// </summary>
public class GardenFirePitTransformationComponent : FireplaceTransformationComponent
{
    protected const float FIREPIT_DURATION = 30;

    /** Properties
     */
    public Timer FirepitTimer{get{return m_Timer;}}

    /** Operations
     */
    public void StartFirepit()
    {
        
        if (m_CurrentState == 0)
        {
            AudioManager.AudioSourceData firepitAudioInfo = new AudioManager.AudioSourceData(false);
            firepitAudioInfo.m_MaxDistance = 15;
            AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Garden_Firepit_START", "BDH_Garden_Firepit_LOOP", "BDH_Garden_Firepit_END", "FireplaceSFX", firepitAudioInfo);
            m_CurrentState++;
            StateChanged();
        
            // Runs the inherited timer for FIREPIT_DURATION; on expiry OnTimerDone lowers the
            // stage and, from stage one, puts the fire out.
            m_Timer.Start(FIREPIT_DURATION);
        }
    }

    public void StopFirepit()
    {
        if (m_CurrentState > 0)
        {
            // Reuses the expiry path, so from stage one this also stops the timer and the audio.
            OnTimerDone();
        }
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent,
        GameEnums.eActionType actionType, UnityEngine.Transform outputAnchor)
    {
    }
}
