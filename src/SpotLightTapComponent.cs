using UnityEngine;

/// <summary>
/// The spotlight tap step open component.
/// </summary>
public class SpotLightTapComponent : BaseTapComponent
{
    #region Fields, Properties and Enumerators

    // Serialized private members
    [SerializeField]
    private StageSpotlight m_StageSpotLight;

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes the spot light component.
    /// </summary>
    /// <param name="interactiveObject">Interactive object.</param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_StageSpotLight.Init();
    }

    /// <summary>
    /// Called when the spotlight is tapped.
    /// </summary>
    public override void OnTapped()
    {
        base.OnTapped();

        // Each tap toggles the light, based on the spotlight's own activated flag.
        if(!m_StageSpotLight.IsActivated)
        {
            ActivateLight();
        }
        else
        {
            DeactivateLight();
        }
    }

    /// <summary>
    /// Activates the spotlight.
    /// </summary>
    public void ActivateLight()
    {
        m_StageSpotLight.ActivateLight();
        // Turning on also advances the spotlight to its next index, so repeated taps step through
        // its positions.
        m_StageSpotLight.GoToNextIndex(true);

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio()) 
		{            
            AudioManager.Instance.PlaySFX("BDH_Band_LightOn");
        }
    }

    /// <summary>
    /// Deactivates the spotlight.
    /// </summary>
    public void DeactivateLight()
    {
        m_StageSpotLight.DeactivateLight();
        // Like ActivateLight, this call checks the AudioManager instance and CanPlayAudio.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            AudioManager.Instance.PlaySFX("BDH_Band_LightOff");
        }
    }

    #endregion
}
