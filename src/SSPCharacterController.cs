/*
 * Spawns two store characters, RALVOVIK and BLISSA, at their initial anchors under this object,
 * then slides both to their final anchors together. Initialize creates and places them, starts
 * RALVOVIK's store idle animation and turns it toward the store camera when that camera is
 * registered. ShowCharacters runs the joined moves, fires a wave trigger partway through and calls
 * the given callback at the end. Initialize must run before ShowCharacters, which reads both
 * character components. CleanUp, also run from OnDestroy, destroys the sequence and starts
 * destruction of both characters.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Class that controls the characters for the store activity.
/// </summary>
public class SSPCharacterController : MonoBehaviour
{
    #region variables
    protected const float DEFAULT_CHARACTERS_APPEAR_DURATION = 2.5f;
    /// <summary>
    /// Speed passed to LookAtTransform when RALVOVIK is turned toward the store camera.
    /// </summary>
    protected const float CUSTOM_CHARACTER_LOOKAT_SPEED = 2500;
    /// <summary>
    /// Fraction of m_CharactersAppearDuration after which the wave fires: 0.2 × 2.5 s = 0.5 s into
    /// the show sequence by default.
    /// </summary>
    protected const float CHARACTER_SHOW_WAVE_DURATION_RATIO_DELAY = .2f;

    [SerializeField]
    [Header( "Components" )]
    protected Transform m_BarbieInitialAnchor;

    [SerializeField]
    protected Transform m_BarbieFinalAnchor;

    [SerializeField]
    protected Transform m_BlissaInitialAnchor;

    [SerializeField]
    protected Transform m_BlissaFinalAnchor;

    /// <summary>
    /// Created in Initialize and set to null in CleanUp; the trigger method checks for null before
    /// using the first one.
    /// </summary>
    protected CharacterComponent m_BarbieCharacterComponent;
    protected CharacterComponent m_BlissaCharacterComponent;
    protected Sequence m_ShowCharacterSequence;

    [SerializeField]
    [Header( "Parameters" )]
    protected float m_CharactersAppearDuration = DEFAULT_CHARACTERS_APPEAR_DURATION;

    [SerializeField]
    protected Ease m_CharacterAppearEaseType = Ease.Linear;

    #endregion//variables


    #region general methods
    /// <summary>
    /// Destroys this instance when it gets unloaded.
    /// </summary>
    protected void OnDestroy()
    {
        CleanUp();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize()
    {
        // Load and place the characters.
        m_BarbieCharacterComponent = CharacterData.InstantiateStoreCharacter( GameEnums.eCharacters.RALVOVIK );
        // The character is parented and placed at its initial anchor, and the DOMove in
        // ShowCharacters starts from here.
        SetCharacterToAnchor( m_BarbieCharacterComponent.InteractiveObject.gameObject, m_BarbieInitialAnchor );

        m_BlissaCharacterComponent = CharacterData.InstantiateStoreCharacter( GameEnums.eCharacters.BLISSA );
        SetCharacterToAnchor( m_BlissaCharacterComponent.InteractiveObject.gameObject, m_BlissaInitialAnchor );

        // Only RALVOVIK gets the idle animation and the camera look-at; BLISSA is only placed.
        m_BarbieCharacterComponent.CharacterAnimationController.PlayAnimation( GameEnums.eCharacterAnimation.STORE_IDLE );

        // The store camera is looked up by name.
        if ( CameraManager.Instance.HasCamera( "StoreMainCamera" ) )
        {
            Camera storeCamera = CameraManager.Instance[ "StoreMainCamera" ];
            // When no camera with that name is registered, the look-at is skipped.
            m_BarbieCharacterComponent.LookAtTransform( storeCamera.transform, Vector3.zero, false, false, CUSTOM_CHARACTER_LOOKAT_SPEED );
        }
    }

    /// <summary>
    /// Cleans up this instance.
    /// </summary>
    public void CleanUp()
    {
        m_ShowCharacterSequence.Destroy();

        if ( m_BarbieCharacterComponent != null )
        {
            // Each character is released once and its field set to null, so CleanUp followed by
            // OnDestroy does not release it twice.
            m_BarbieCharacterComponent.InteractiveObject.StartDestruction( false );
            m_BarbieCharacterComponent = null;
        }

        if ( m_BlissaCharacterComponent != null )
        {
            m_BlissaCharacterComponent.InteractiveObject.StartDestruction( false );
            m_BlissaCharacterComponent = null;
        }
    }

    /// <summary>
    /// Shows the characters on the scene.
    /// </summary>
    public void ShowCharacters( Action onSequenceCompleted )
    {
        m_ShowCharacterSequence.Destroy();
        m_ShowCharacterSequence = DOTween.Sequence();
        // Both moves start together over m_CharactersAppearDuration with the same ease.
        m_ShowCharacterSequence.Append( m_BarbieCharacterComponent.InteractiveObject.transform.DOMove( m_BarbieFinalAnchor.position, m_CharactersAppearDuration ).SetEase( m_CharacterAppearEaseType ) );
        m_ShowCharacterSequence.Join( m_BlissaCharacterComponent.InteractiveObject.transform.DOMove( m_BlissaFinalAnchor.position, m_CharactersAppearDuration ).SetEase( m_CharacterAppearEaseType ) );
        // InsertCallback places the wave at an absolute time in the sequence, for example 2.5 ×
        // 0.2 = 0.5 s after start, regardless of how far the moves have got.
        m_ShowCharacterSequence.InsertCallback( m_CharactersAppearDuration * CHARACTER_SHOW_WAVE_DURATION_RATIO_DELAY, SetBarbieWave );
        // The callback is captured in this lambda rather than stored in a field, so CleanUp has
        // nothing of it to clear.
        m_ShowCharacterSequence.OnComplete( () => { onSequenceCompleted.SafeInvoke(); } );

    }

    /// <summary>
    /// Sets a Barbie call animation trigger.
    /// </summary>
    /// <param name="animationTrigger">Animation trigger.</param>
    public void BarbieSetAnimationTrigger( GameEnums.eCharacterAnimationTriggers animationTrigger )
    {
        // Does nothing before Initialize or after CleanUp, while the component is null.
        if ( m_BarbieCharacterComponent != null )
        {
            m_BarbieCharacterComponent.CharacterAnimationController.PlayTrigger( animationTrigger, true );
        }
    }

    /// <summary>
    /// Sets a character on anchor.
    /// </summary>
    /// <param name="characterObject">Character object.</param>
    /// <param name="anchorTransform">Anchor transform.</param>
    protected void SetCharacterToAnchor( GameObject characterObject, Transform anchorTransform )
    {
        Transform characterTransform = characterObject.transform;
        // The character is parented under this object first and then set from the anchor: world
        // position and rotation, but local scale copied from the anchor's local scale.
        characterTransform.parent = transform;
        characterTransform.position = anchorTransform.position;
        characterTransform.eulerAngles = anchorTransform.eulerAngles;
        characterTransform.localScale = anchorTransform.localScale;
    }

    /// <summary>
    /// Sets the character to wave after some time.
    /// Only applicable to Barbie
    /// </summary>
    protected void SetBarbieWave()
    {
        BarbieSetAnimationTrigger( GameEnums.eCharacterAnimationTriggers.STORE_WAVE );
    }
    #endregion//general methods
}
