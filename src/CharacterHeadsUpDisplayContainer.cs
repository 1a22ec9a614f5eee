/*
 * Holds the four heads-up display parts shown above a character (the reaction icon, conversation
 * display, rejection display and clothing arrow hint), exposes them through read-only properties,
 * and destroys their GameObjects on cleanup. CleanUp runs from OnDestroy, and the loader may also
 * call it first. Each reference is set to null after its object is destroyed, so a repeated call
 * does nothing.
 */
using UnityEngine;

/// <summary>
/// Container for heads up display above the character.
/// </summary>
public class CharacterHeadsUpDisplayContainer : MonoBehaviour
{
    [SerializeField]
    [Header("CHUDC - Components")]
    /// <summary>
    /// Reaction icon component.
    /// </summary>
    private CharacterReactionIconHandler m_ReactionIconHandler;

    [SerializeField]
    /// <summary>
    /// Converation display handler.
    /// </summary>
    private CharacterConversationDisplayHandler m_ConversationDisplayHandler;

    [SerializeField]
    /// <summary>
    /// Removal component.
    /// </summary>
    private RejectCustomizationDisplay m_RejectCustomizationDisplay;

    [SerializeField]
    private CharacterClothingArrowHint m_CharacterClothingArrorHint;

    #region Properties
    /// <summary>
    /// Reaction icon component.
    /// </summary>
    public CharacterReactionIconHandler ReactionIconHandler
    {
        get
        {
            return m_ReactionIconHandler;
        }
    }

    /// <summary>
    /// Converation display handler.
    /// </summary>
    public CharacterConversationDisplayHandler ConversationDisplayHandler
    {
        get
        {
            return m_ConversationDisplayHandler;
        }
    }

    /// <summary>
    /// Removal component.
    /// </summary>
    public RejectCustomizationDisplay RejectCustomizationDisplay
    {
        get
        {
            return m_RejectCustomizationDisplay;
        }
    }

    public CharacterClothingArrowHint CharacterClothingArrorHint
    {
        get
        {
            return m_CharacterClothingArrorHint;
        }
    }
    #endregion

    /// <summary>
    /// The loader moves the reaction icon and conversation display under other anchors. They are
    /// then no longer children of this object and would outlive the container unless destroyed
    /// here.
    /// </summary>
    void OnDestroy()
    {
        CleanUp();
    }

    /// <summary>
    /// Performs memory cleanup.
    /// </summary>
    public void CleanUp()
    {
        if (m_ReactionIconHandler != null)
        {
            // Unity destroys the object only at the end of the frame, so clearing the field right
            // away is what makes the null check above fail on a repeated call.
            Destroy(m_ReactionIconHandler.gameObject);
            m_ReactionIconHandler = null;
        }

        if (m_ConversationDisplayHandler != null)
        {
            Destroy(m_ConversationDisplayHandler.gameObject);
            m_ConversationDisplayHandler = null;
        }

        if (m_RejectCustomizationDisplay != null)
        {
            Destroy(m_RejectCustomizationDisplay.gameObject);
            m_RejectCustomizationDisplay = null;
        }

        if (m_CharacterClothingArrorHint != null)
        {
            Destroy(m_CharacterClothingArrorHint.gameObject);
            m_CharacterClothingArrorHint = null;
        }
    }
}
