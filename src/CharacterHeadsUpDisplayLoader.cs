using UnityEngine;

/// <summary>
/// Loads the character heads up display.
/// </summary>
public class CharacterHeadsUpDisplayLoader : MonoBehaviour
{
    /// <summary>
    /// Path where heads up display for character is located.
    /// </summary>
    private const string HEADS_UP_DISPLAY_PATH = "Prefabs/Gameplay/Characters/HeadsUpDisplay/CharacterHeadsUpDisplayContainer";

    [SerializeField]
    [Header("CHDL - Components")]
    /// <summary>
    /// Anchor to where the container will be attached to.
    /// </summary>
    private Transform m_HeadsUpDisplayContainerAnchor;

    [SerializeField]
    /// <summary>
    /// Anchor for character reaction icon handler.
    /// </summary>
    private Transform m_CharacterReactionIconHandlerAnchor;

    [SerializeField]
    /// <summary>
    /// Anchor for character convesation handler.
    /// </summary>
    private Transform m_CharacterConversationHandlerAnchor;

    /// <summary>
    /// Reference to the loaded container.
    /// </summary>
    private CharacterHeadsUpDisplayContainer m_HeadsUpDisplayContainer;

    /// <summary>
    /// Flag to determine if it already loaded.
    /// </summary>
    private bool m_HasLoaded;

    #region Properties
    /// <summary>
    /// Reference to the loaded container.
    /// </summary>
    public CharacterHeadsUpDisplayContainer HeadsUpDisplayContainer
    {
        get
        {
            return m_HeadsUpDisplayContainer;
        }
    }
    #endregion

    void OnDestroy()
    {
        CleanUp();
    }

    /// <summary>
    /// Loads the heads up display container. Preventing double loads.
    /// </summary>
    public void LoadComponents()
    {
        // This runs only once; later calls log an error and return without touching the first
        // container.
        if (!m_HasLoaded)
        {
            // The flag is set before Resources.Load, so a missing prefab also blocks any retry.
            m_HasLoaded = true;
            CharacterHeadsUpDisplayContainer prefabHeadsUpDisplayContainer = Resources.Load<CharacterHeadsUpDisplayContainer>(HEADS_UP_DISPLAY_PATH);
            if (prefabHeadsUpDisplayContainer != null)
            {
                m_HeadsUpDisplayContainer = Instantiate<CharacterHeadsUpDisplayContainer>(prefabHeadsUpDisplayContainer);
                // The local transform is reset after parenting so the container sits exactly on
                // the anchor at unit scale.
                m_HeadsUpDisplayContainer.transform.parent = m_HeadsUpDisplayContainerAnchor.transform;
                m_HeadsUpDisplayContainer.transform.localPosition = Vector3.zero;
                m_HeadsUpDisplayContainer.transform.localEulerAngles = Vector3.zero;
                m_HeadsUpDisplayContainer.transform.localScale = Vector3.one;

                // These two pieces are moved under their own anchors, so destroying the container
                // alone would not destroy them; the container's CleanUp handles them.
                m_HeadsUpDisplayContainer.ReactionIconHandler.transform.parent = m_CharacterReactionIconHandlerAnchor.transform;
                m_HeadsUpDisplayContainer.ConversationDisplayHandler.transform.parent = m_CharacterConversationHandlerAnchor.transform;
            }
        }
        else
        {
            Debug.LogError("[Character Heads Up Display] Character heads up display container tried to be loaded twice!");
        }
    }

    /// <summary>
    /// Performs memory cleanup.
    /// </summary>
    public void CleanUp()
    {
        if (m_HeadsUpDisplayContainer != null)
        {
            // Pieces moved under other anchors are destroyed first, because destroying the
            // container GameObject alone would miss them.
            m_HeadsUpDisplayContainer.CleanUp();
            Destroy(m_HeadsUpDisplayContainer.gameObject);
            m_HeadsUpDisplayContainer = null;
        }
    }
}
