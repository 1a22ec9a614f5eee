/*
 * Pairs two yoga anchors so that one looping music clip plays while either anchor holds a
 * character. Adding a character starts the loop only if neither anchor is already playing it.
 * Removing a character asks both anchors to stop, which succeeds only once both are empty.
 * IsPlayingYogaSFX also requires a stored handler reference.
 */
using UnityEngine;

public class YogaCharacterAnchorComponent : CharacterAnimationAnchorComponent
{
    #region VARIABLES
    #region MANAGER REFERENCES
    [SerializeField]
    [Header("Yoga CAC - Components")]
    protected YogaCharacterAnchorComponent m_OtherYogaCharacterAnchorComponent;

    [SerializeField]
    protected Transform m_AudioSouceAnchor;
    #endregion

    #region OTHER VARIBLES
    private bool m_IsPlayingYogaSFX;
    #endregion

    #region OTHER OBJECTS
    private LoopingSFX3DHandler m_CurrentLoopingSFXHandler;
    #endregion
    #endregion

    #region PROPERTIES
    public bool IsPlayingYogaSFX 
    { 
        get { return m_IsPlayingYogaSFX && m_CurrentLoopingSFXHandler != null; } 
    }
    #endregion

    #region SFX METHODS
    public void TryStopYogaSFX()
    {
        // Both anchors must be empty, so removing one of two characters leaves the music running.
        if(IsPlayingYogaSFX &&
            Character == null &&
            m_OtherYogaCharacterAnchorComponent.Character == null)
        {
            m_IsPlayingYogaSFX = false;
            AudioManager.Instance.StopLooping3DSFX("YogaSFX", this.gameObject);
        }
    }
    #endregion
    #region OVERRIDEN METHODS

    protected override void OnCharacterAdded()
    {
        base.OnCharacterAdded();

        if (this.m_Character != null)
        {
            TryPlayYogaSFX();
        }
    }

    public override void OnCharacterRemoved()
    {
        base.OnCharacterRemoved();

        TryStopYogaSFX();
        // The other anchor is asked too because the loop may belong to it; each anchor stops only
        // a loop it started itself, tracked by its own flag.
        m_OtherYogaCharacterAnchorComponent.TryStopYogaSFX();
    }
    #endregion

    #region SFX METHODS

    protected void TryPlayYogaSFX()
    {
        if(!m_OtherYogaCharacterAnchorComponent.IsPlayingYogaSFX && !IsPlayingYogaSFX)
        {
        m_IsPlayingYogaSFX = true;
            m_CurrentLoopingSFXHandler = ApplicationServices.Instance.AudioService.Play3DLoopingSFXUnderTransform(
              gameObject, AudioManager.eSfxType.MUSIC,
              m_AudioSouceAnchor, "BDH_Music_Yoga", "BDH_Music_Yoga", string.Empty,
              "YogaSFX", AudioService.YOGA_3D_SFX_DATA
            );
        }

      
    }
    #endregion

}
