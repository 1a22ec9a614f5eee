using UnityEngine;

/// <summary>
/// BDH Class that handles our looping audiosources
/// </summary>
public class BDHLoopingSFX3DHandler : LoopingSFX3DHandler
{
    #region Constants

    private const float MAX_LOW_PASS_CUTOFF_FREQUENCY = 22000f;
    private const float MIN_LOW_PASS_CUTOFF_FREQUENCY = 2000f;
    private const float CUTOFF_TRANSITION_DISTANCE = 5f;
    #endregion

    /// <summary>
    /// The volume before mute, kept so it can be restored later
    /// </summary>
    protected float m_VolumeBeforeMute = 0f;

    [Header("BDH Looping SFX 3D Handler - Components")]
    /// <summary>
    /// The low pass filter we use to create an effect as sounds move towards other Rooms and other floors (removes high frequencies). 
    /// </summary>
    [SerializeField]
    private AudioLowPassFilter m_BeginSourceLowPassFilter = null;

    /// <summary>
    /// The loop low pass filter we use to create an effect as sounds move towards other Rooms and other floors (removes high frequencies). 
    /// </summary>
    [SerializeField]
    private AudioLowPassFilter m_LoopingSourceLowPassFilter = null;

    /// <summary>
    /// The end low pass filter we use to create an effect as sounds move towards other Rooms and other floors (removes high frequencies). 
    /// </summary>
    [SerializeField]
    private AudioLowPassFilter m_EndSourceLowPassFilter = null;

    #region public properties

    /// <summary>
    /// Gets or sets the volume before mute
    /// </summary>
    public float VolumeBeforeMute
    {
        get { return m_VolumeBeforeMute; }
        set { m_VolumeBeforeMute = value; }
    }

    #endregion

    #region Public functions

    /// <summary>
    /// updates the lowpassfrequency of our sound sources based on distance.
    /// </summary>
    public void UpdateLowPassFrequency()
    {
        // Clips on the ignore list are never muffled. This check reads the begin source's clip
        // name before anything else, so that source and its clip must be set.
        if(GameConstants.InteractiveObjectSFXs.LOW_PASS_IGNORE_SFXS.Contains(m_BeginAudioSource.clip.name))
        {
            SetLowPassCutOffFrequencies(MAX_LOW_PASS_CUTOFF_FREQUENCY);
            return;
        }

        // With no services, the filters go to full clarity. When the camera service, camera or
        // house service is missing, nothing is changed and the previous cutoff stays in place.
        if(GameServices.IsInstanceNull)
        {
            SetLowPassCutOffFrequencies(MAX_LOW_PASS_CUTOFF_FREQUENCY);
        }
        else if(GameServices.Instance.CameraInteractiveObjectService != null)
        {
            Camera gameCamera = GameServices.Instance.CameraInteractiveObjectService.Camera;
            if(gameCamera != null && GameServices.Instance.HouseService != null)
            {
                Transform cameraTransform = gameCamera.transform;

                Room cameraRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(cameraTransform.position);
                Room soundRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(transform.position);

                // Two null rooms count as the same room, so the sound is clear when neither
                // position is inside a room.
                if (cameraRoom == soundRoom)
                {
                    SetLowPassCutOffFrequencies(MAX_LOW_PASS_CUTOFF_FREQUENCY);
                    return;
                }
                else if(soundRoom != null)
                {
                    float horizontalDistanceBetweenCameraPosAndSound = Mathf.Min( Mathf.Abs(cameraTransform.position.x - soundRoom.LeftLimitPosition.x), 
                                                                       Mathf.Abs(cameraTransform.position.x - soundRoom.RightLimitPosition.x));

                    // Same mapping as BDHAudioSourceHandler: 0 units from the nearer wall gives
                    // 22000, 2.5 units gives 12000, and 5 or more units gives 2000.
                    float transitionProgress = 1f - Mathf.Clamp01(horizontalDistanceBetweenCameraPosAndSound / CUTOFF_TRANSITION_DISTANCE);

                    float calculatedCutoffFrequency = MIN_LOW_PASS_CUTOFF_FREQUENCY + ((MAX_LOW_PASS_CUTOFF_FREQUENCY - MIN_LOW_PASS_CUTOFF_FREQUENCY) * transitionProgress);
                    SetLowPassCutOffFrequencies(calculatedCutoffFrequency);
                    return;
                }
                else
                {
                    // A sound outside every room while the camera is inside one keeps its previous
                    // cutoff and logs an exception.
                    Debudge.LogException("BDHLoopingSFX3DHandler::UpdateLowPassFrequency->soundRoom is Null");
                }
            }
        }
    }

    /// <summary>
    /// set all the low pass filters in our components to this frequency
    /// </summary>
    /// <param name="newLowPassFrequency">The new low pass frequency.</param>
    private void SetLowPassCutOffFrequencies(float newLowPassFrequency)
    {
        // Each filter is optional; any filter left unassigned is skipped instead of failing.
        if (m_BeginSourceLowPassFilter != null) m_BeginSourceLowPassFilter.cutoffFrequency = newLowPassFrequency;
        if (m_LoopingSourceLowPassFilter != null) m_LoopingSourceLowPassFilter.cutoffFrequency = newLowPassFrequency;
        if (m_EndSourceLowPassFilter != null) m_EndSourceLowPassFilter.cutoffFrequency = newLowPassFrequency;
    }

    #endregion
}
