using UnityEngine;

/// <summary>
/// Controls the brightness of a lens flare based on the camera's location.
/// </summary>
public class LensFlareBrightnessController : MonoBehaviour
{
    /// <summary>
    /// Reference to the lens flare to be controlled.
    /// </summary>
    [SerializeField]
    protected LensFlare m_LensFlare;

    /// <summary>
    /// Camera's position and forward vector have to be taken into account to determine the ideal brightness.
    /// </summary>
    [SerializeField]
    protected Transform m_CameraTransform;

    /// <summary>
    /// Max brightness the lens flare could have when using this controller.
    /// </summary>
    [SerializeField]
    protected float m_MaxBrightness;

    /// <summary>
    /// Camera position must be within these thresholds to indicate how bright the lens flare should be.
    /// </summary>
    [SerializeField]
    protected float m_StartThreshhold, m_EndThreshhold;

    protected bool m_IsEnabled;

    protected void Awake()
    {
        if (!ApplicationServices.IsInstanceNull)
        {
            BDHTierSystemService.eFeatureStatus status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.MAIN_MENU_LENS_FLARE);
            // The flare is enabled only on HIGH or MID tiers. Without ApplicationServices, it
            // stays disabled.
            if (status == BDHTierSystemService.eFeatureStatus.HIGH || status == BDHTierSystemService.eFeatureStatus.MID)
            {
                m_IsEnabled = true;
            }
        }
        // When disabled, this deactivates the whole GameObject, which also stops Update.
        UpdateEnabledStatus();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected void Update()
    {
        if (m_IsEnabled)
        {
            // Get the dot product value between camera and the primary flare vector to determine brighness based off thresholds.
            float dotProd = Vector3.Dot(m_CameraTransform.forward, -transform.forward);

            // This maps the dot product linearly from start (0) to end (1), then scales it by the
            // max brightness. With start 0.5, end 1 and a dot of 0.75, the flare gets half the max
            // brightness.
            float brightness = (dotProd - m_StartThreshhold) / (m_EndThreshhold - m_StartThreshhold);
            brightness = Mathf.Clamp(brightness, 0.0f, 1.0f);
            m_LensFlare.brightness = brightness * m_MaxBrightness;
        }
    }

    /// <summary>
    /// Updates the enabled status of THIS gameObject based off the control value
    /// </summary>
    protected void UpdateEnabledStatus()
    {
        gameObject.SetActive(m_IsEnabled);
    }
}
