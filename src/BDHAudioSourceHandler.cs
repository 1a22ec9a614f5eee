using UnityEngine;

/// <summary>
/// Handles audio sources for our game (Balloon Dog Heroes)
/// </summary>
public class BDHAudioSourceHandler : AudioSourceHandler
{
    #region Constants

    private const float MAX_LOW_PASS_CUTOFF_FREQUENCY = 22000f;
    private const float MIN_LOW_PASS_CUTOFF_FREQUENCY = 2000f;
    private const float CUTOFF_TRANSITION_DISTANCE = 5f;

    #endregion

    /// <summary>
    /// The low pass filter we use to create an effect as sounds move towards other Rooms and other floors (removes high frequencies). 
    /// </summary>
    [Header("BDH Audio Source Handler - Components")]
    [SerializeField]
    private AudioLowPassFilter m_LowPassFilter = null;

    #region Public functions

    /// <summary>
    /// Update the low pass frequency based on the camera's distance to the room holding this sound
    /// </summary>
    public void UpdateLowPassFrequency()
    {
        if (GameServices.IsInstanceNull)
        {
            m_LowPassFilter.cutoffFrequency = MAX_LOW_PASS_CUTOFF_FREQUENCY;
            return;
        }

        Transform cameraTransform = GameServices.Instance.CameraInteractiveObjectService.Camera.transform;
        // When both positions fall in no room, both lookups are null and equal, so the sound stays
        // unfiltered. When only the sound's room is null, the cutoff is left unchanged.
        Room cameraRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(cameraTransform.position);
        Room soundRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(transform.position);
        
        if (cameraRoom == soundRoom)
        {   
            //Same room as the sound source: set the low pass frequency back to max, so these sounds are clear.
            m_LowPassFilter.cutoffFrequency = MAX_LOW_PASS_CUTOFF_FREQUENCY;
            return;
        }
        else if(soundRoom != null)
        {
            // Distance is measured on x only, to the nearer wall of the sound's room; the camera's
            // vertical offset does not count.
            float horizontalDistanceBetweenCameraPosAndSound = Mathf.Min( Mathf.Abs(cameraTransform.position.x - soundRoom.LeftLimitPosition.x), 
                                                                          Mathf.Abs(cameraTransform.position.x - soundRoom.RightLimitPosition.x));

            // Within 5 units of that wall the sound opens up toward full clarity. At 0 units the
            // progress is 1 and the cutoff is 22000; at 2.5 units it is 0.5 and the cutoff is
            // 12000; at 5 or more units it is 0 and the cutoff is 2000.
            float transitionProgress = 1f - Mathf.Clamp01(horizontalDistanceBetweenCameraPosAndSound / CUTOFF_TRANSITION_DISTANCE);

            float calculatedCutoffFrequency = MIN_LOW_PASS_CUTOFF_FREQUENCY + ((MAX_LOW_PASS_CUTOFF_FREQUENCY - MIN_LOW_PASS_CUTOFF_FREQUENCY) * transitionProgress);
            m_LowPassFilter.cutoffFrequency = calculatedCutoffFrequency;
        }
    }

    #endregion
}
