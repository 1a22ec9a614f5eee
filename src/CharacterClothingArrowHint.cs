using UnityEngine;

/// <summary>
/// Handles displaying hint icons to indicate what is missing from the character.
/// </summary>
public class CharacterClothingArrowHint : BaseArrowHint
{
    /// <summary>
    /// The offset from the character's head where the arrow will be placed.
    /// </summary>
    protected static readonly Vector3 ARROW_OFFSET = new Vector3(0, 1.5f, 0);

    /// <summary>
    /// The component to store the height of the character to know where to place the indicator.
    /// </summary>
    private Transform m_CharacterHeadTransform = null;

    /// <summary>
    /// The flag is set to false before the stop call so the arrow starts hidden and StopHint does
    /// nothing until PlayHint runs.
    /// </summary>
    void Awake()
    {
        m_IsHintPlaying = false;
        StopHintAnimation();
    }

    void Update()
    {
        if (m_IsHintPlaying)
        {
            // Follows the head every frame while the hint plays; Initialize must come first or the
            // head transform is null.
            transform.position = m_CharacterHeadTransform.position + ARROW_OFFSET;
        }
    }

    /// <summary>
    /// Initializes the hint icon for the appropriate character.
    /// </summary>
    /// <param name="characterHead"> The reference to the component to store the height of the character to know where to place the indicator.</param>
    public void Initialize(Transform characterHead)
    {
        m_CharacterHeadTransform = characterHead;
        // Places the arrow 1.5 units above the head right away so it does not first show at the
        // prefab position.
        transform.position = m_CharacterHeadTransform.position + ARROW_OFFSET;
    }

    /// <summary>
    /// Plays the animation to show the hint icon.
    /// </summary>
    public void PlayHint()
    {
        // Moves the arrow before the early return so repeated calls still move it, but the
        // animation does not restart.
        transform.position = m_CharacterHeadTransform.position + ARROW_OFFSET;
        if (m_IsHintPlaying)
        {
            return;
        }
        m_IsHintPlaying = true;
        PlayHintAnimation();
    }

    /// <summary>
    /// Stops the animation of the hint icon.
    /// </summary>
    public void StopHint()
    {
        if (!m_IsHintPlaying)
        {
            return;
        }
        m_IsHintPlaying = false;
        StopHintAnimation();
    }
}
