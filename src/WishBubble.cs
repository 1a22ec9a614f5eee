using UnityEngine;
using static GameEnums;
using System.Collections.Generic;

/// <summary>
/// Component used to represent a character's wishes above their head.
/// </summary>
/// 
public class WishBubble : WishBubbleBase
{
    //===============================================================================
    // Serialized Fields
    //===============================================================================
    [SerializeField]
    protected ParticleSystem m_OnWishFailureParticleSystem;

    //===============================================================================
    // Private/Protected Members
    //===============================================================================
    protected WishReceiver m_AssociatedWishReceiver;
    /// <summary>
    /// Materials created per bubble for grayscale icons; this bubble owns and must destroy them.
    /// </summary>
    private List<Material> m_CachedSharedMaterials = new List<Material>();
    
    //===============================================================================
    // Public Accessors
    //===============================================================================

    /// <summary>
    /// Wish receiver which spawned this bubble.
    /// </summary>
    public WishReceiver AssociatedWishReceiver
    {
        // Must be set before Activate, which parents to the receiver and plays sound at it.
        get { return m_AssociatedWishReceiver; }
        set { m_AssociatedWishReceiver = value; }
    }


    /// <summary>
    /// Gets the associated wish receiver's anchor for the dot.
    /// </summary>
    protected override Transform DotAnchor
    {
        // All anchors read through the receiver and throw if it is unset.
        get { return m_AssociatedWishReceiver.DotAnchor; }
    }

    /// <summary>
    /// Gets the associated wish receiver's anchor for the bubble idle.
    /// </summary>
    protected override Transform BubbleIdleAnchor
    {
        get { return m_AssociatedWishReceiver.BubbleIdleAnchor; }
    }

    /// <summary>
    /// Gets the associated wish receiver's anchor for the bubble shown.
    /// </summary>
    protected override Transform BubbleShowAnchor
    {
        get { return m_AssociatedWishReceiver.BubbleShowAnchor; }
    }

    /// <summary>
    /// Gets the associated wish receiver's anchor for the hidden.
    /// </summary>
    protected override Transform HiddenAnchor
    {
        get { return m_AssociatedWishReceiver.HiddenAnchor; }
    }


    //===============================================================================
    // Monobehaviors
    //===============================================================================
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // we are creating a shared material for grayscale wish icons
        // for each wish bubble we also need to destroy the attached
        // material when we are done with the bubble
        for (int i = m_CachedSharedMaterials.Count -1; i >= 0; i--)
        {
            // Destroy is needed because instantiated materials are not freed with the GameObject.
            Destroy(m_CachedSharedMaterials[i]);
            m_CachedSharedMaterials[i] = null;
        }

        m_CachedSharedMaterials.Clear();
    }

    //===============================================================================
    // Public Methods
    //===============================================================================

    /// <summary>
    /// Activates the bubble and associates it with the character of type characterType.
    /// </summary>
    /// <param name="characterType"> Character to associate this component with. </param>
    /// <param name="pauseAtStart"> Whether or not to pause  </param>
    public override void Activate(eCharacters characterType, bool pauseAtStart, bool showAtStart = true)
    {
        // follow the wish receiver around.
        transform.parent = m_AssociatedWishReceiver.transform;

        // Parenting happens first so the base activation positions against the receiver's anchors.
        base.Activate(characterType, pauseAtStart, showAtStart);

        //sfx of wish bubble popping in
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            // Sound plays only when the audio manager exists and allows audio.
            AudioManager.Instance.Play3DSFXUnderTransform(
                m_AssociatedWishReceiver.gameObject, AudioManager.eSfxType.SFX, m_AssociatedWishReceiver.transform,
                "BDH_UI_WishIN", null);
        }
    }

    //===============================================================================
    // Protected Methods
    //===============================================================================

    /// <summary>
    /// Method called when this wish bubble is hidden.
    /// </summary>
    protected override void OnHidden()
    {
        // The bubble returns to the pool once hidden, so it must not be used after this call.
        base.OnHidden();
        // resets wish bubble as needed for next use when down
        GameServices.Instance.WishManagerService.ReturnWishBubbleToPool(this);
    }

    /// <summary>
    /// Method called when we failed to make this character's wish/there is no available item.
    /// </summary>
    protected override void OnWishFailure()
    {
        base.OnWishFailure();
        // The particle system is moved onto the icon at failure time, since the bubble moves with
        // the receiver.
        m_OnWishFailureParticleSystem.transform.position = m_WishIconAnchor.position;
        // Clearing first restarts the burst cleanly if a previous failure is still playing.
        m_OnWishFailureParticleSystem.Clear();
        m_OnWishFailureParticleSystem.Play();

        // frustrate the character
        float reactionIndex = CharacterAnimationController.CHARACTER_REACTION_TO_BLEND_TREE_VALUE_DICTIONARY[eCharacterReactionType.FRUSTRATION];
        // The blend tree float must be set before the trigger so the reaction plays the
        // frustration branch.
        m_AssociatedWishReceiver.CharacterComponent.CharacterAnimationController.SetAnimatorFloat(eCharacterAnimationFloats.REACTION_INDEX, reactionIndex);
        // The reaction is played on the receiver's character.
        m_AssociatedWishReceiver.CharacterComponent.CharacterAnimationController.PlayTrigger(eCharacterAnimationTriggers.REACTION, true);
    }
}
