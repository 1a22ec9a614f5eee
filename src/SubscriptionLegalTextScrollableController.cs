/*
 * Lets one finger drag a block of legal text vertically, refusing any move that would push the
 * text's top bounds below, or its bottom bounds above, a center limit line. Every frame the bottom
 * bounds is placed below the top bounds according to the active text's line count, so the limit
 * follows the text length. The first visibility toggle of the buy button triggers one-time setup:
 * the text collider is sized for the screen ratio, the localized text is assigned, and each listed
 * renderer's material gets its clip range from the fade anchors.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubscriptionLegalTextScrollableController : MonoBehaviour, ITouchable
{
    /// <summary>
    /// Preset colliders, one per screen ratio; SetColliderBounds copies center, size and position
    /// from one of them.
    /// </summary>
    [System.Serializable]
    protected class SubscriptionTextBoxColliders
    {
        [SerializeField]
        protected BoxCollider m_iphone4_3_Ratio;

        [SerializeField]
        protected BoxCollider m_iphone16_9_Ratio;

        [SerializeField]
        protected BoxCollider m_iphoneX_Ratio;

        public BoxCollider iPhone4_3_Ratio
        {
            get
            {
                return m_iphone4_3_Ratio;
            }
        }

        public BoxCollider iPhone16_9_Ratio
        {
            get
            {
                return m_iphone16_9_Ratio;
            }
        }

        public BoxCollider iPhoneX_Ratio
        {
            get
            {
                return m_iphoneX_Ratio;
            }
        }
    }

    private const string SHADER_CLIP_MIN_KEY = "_ClipMin";
    private const string SHADER_CLIP_MAX_KEY = "_ClipMax";
    /// <summary>
    /// World units moved per text line, so 3 lines put the bottom bounds 61.5 below the top bounds.
    /// </summary>
    private const float LINE_HEIGHT = 20.5f;

    //Components
    [Header("Interactable Component - Components")]  
    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;		

    [SerializeField]
    protected Transform m_ScrollingAnchor;                  // - The bottom right corner disclaimer text

    [SerializeField]
    protected RalvovikSubscriptionStoreBuyButton              m_BarbieSubButton;

    [SerializeField]
    protected Transform                                     m_TopFadeAnchor;

    [SerializeField]
    protected Transform                                     m_BottomFadeAnchor;

    [SerializeField]
    protected Transform                                     m_CenterTextLimitAnchor;

    [SerializeField]
    protected Transform                                     m_ColliderTopBounds;               // The collider encapsulating the top of the text box

    [SerializeField]
    protected Transform                                     m_ColliderBottomBounds;            // The collider encapsulating the last line of text - to prevent any user scrolling until this last line aligns with the middle clamp line

    [SerializeField]
    protected SubscriptionTextBoxColliders                  m_SubscriptionTextColliders;       // Text box colliders for each screen ratio

    /// <summary>
    /// Renderers whose shared material receives the clip range; null entries are skipped.
    /// </summary>
    [SerializeField]
    protected List<Renderer>                                m_Renderers = new List<Renderer>();

    protected TouchableComponent m_TouchableComponent;

    protected TextMesh                                      m_ActiveTextMesh;

    protected Renderer                                      m_ActiveTextRenderer;

    protected Vector3                                       m_TextBottomOffset = Vector3.zero;    // The final location of the anchor as it should stop all upwards scrolling

	/// <summary>
	/// The finger that owns the drag, or -1 when no finger does.
	/// </summary>
	private int m_CurrentFingerId = -1;
    #region MONOBEHAVIOUR_METHODS
    public void Awake()
    {
        if (m_BarbieSubButton != null)
        {
            // Subscribed here, and removed after the first call or on destroy.
            m_BarbieSubButton.OnButtonVisibilityToggled += OnSubscriptionButtonLoaded;
        }
    }
	
	/// <summary>
	/// Touch registration waits until Start; Awake only hooks the button event.
	/// </summary>
	public void Start ()
    {
        RegisterTouchableComponent();
    }

    private void Update()
    {
        // Re-reads the active text each frame so the scroll limit tracks whichever text the button
        // currently shows.
        m_ActiveTextMesh = m_BarbieSubButton.GetActiveSubscriptionTextMesh();

        AssignColliderBoundsHolderToTextBounds();
    } 

    private void OnDestroy()
    {
        if(m_BarbieSubButton != null)
        {
            m_BarbieSubButton.OnButtonVisibilityToggled -= OnSubscriptionButtonLoaded;
        }

        // Also releases the touch registration so the destroyed object no longer receives touches.
        UnregisterTouchableComponent();
    }
    #endregion
    private void AssignColliderBoundsHolderToTextBounds()
    {
        // Negative because the text runs downward from the top bounds.
        m_TextBottomOffset.y = -GetNumberOfLines() * LINE_HEIGHT;

        m_ColliderBottomBounds.position = m_ColliderTopBounds.position + m_TextBottomOffset;    // Offset the center of the collider holder by the number of lines required by the text
    }

    private int GetNumberOfLines()
    {
        if(m_ActiveTextMesh != null)
        {
            // Split always yields at least one element, so empty text counts as one line. A
            // trailing newline adds an extra empty line.
            return Mathf.Max(1, m_ActiveTextMesh.text.Split('\n').Length);
        }
        else
        {
            return 1;
        }
    }
    #region TOUCH_METHODS
    protected void RegisterTouchableComponent()
    {
        if (m_TouchableComponent == null)
        {
            // Registers only once. UnregisterTouchableComponent clears the field, so registration
            // can run again afterwards.
            m_TouchableComponent = new TouchableComponent(this, true);
            m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = true; 
			m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
        }
    }

    protected void UnregisterTouchableComponent()
    {
        if (m_TouchableComponent != null)
        {
            m_TouchableComponent.UnregisterTouchComponent();
            m_TouchableComponent = null;
        }
    }

    /// <summary>
    /// Claims the touch, and returns true, only when no finger owns the drag.
    /// </summary>
    public bool OnTouchBegan(TouchEvent evt)
    {		
		if (m_CurrentFingerId == -1)
		{
            m_CurrentFingerId = evt.fingerId;
            return true;
		}
        return false;
    }

    public void OnTouchEnded(TouchEvent evt)
    {
        // Only the owning finger's release frees the drag for another finger.
        if (m_CurrentFingerId == evt.fingerId)
        {
            m_CurrentFingerId = -1;
        }
    }

    public void OnTouchMoved(TouchEvent evt)
    {
        if (m_CurrentFingerId == evt.fingerId)
        {
            // Check if we can move the anchor
            bool topCheck = m_ColliderTopBounds.position.y + evt.deltaPosition.y > m_CenterTextLimitAnchor.position.y;
            // Both tests use the position after the delta. A delta that would cross the limit is
            // dropped entirely rather than clamped.
            bool bottomCheck = m_ColliderBottomBounds.position.y + evt.deltaPosition.y < m_CenterTextLimitAnchor.position.y;

            if (topCheck && bottomCheck)
            {
                // Only the anchor's y changes; x and z are kept.
                m_ScrollingAnchor.position = new Vector3(m_ScrollingAnchor.position.x, m_ScrollingAnchor.position.y + evt.deltaPosition.y, m_ScrollingAnchor.position.z);
            }
        }
    }
    #endregion

    private void SetColliderBounds(BoxCollider collider)
    {
        // Ratios not listed here leave the collider unchanged. The 3:2 and 4:3 ratios share one
        // preset.
        switch (GenericFunctions.ScreenRatio)
        {
            case GameEnums.eScreenRatio.iPhone_3_2:   // iPhone 4S
            case GameEnums.eScreenRatio.iPad_4_3:
            {
                collider.center = m_SubscriptionTextColliders.iPhone4_3_Ratio.center;
                collider.size = m_SubscriptionTextColliders.iPhone4_3_Ratio.size;
                collider.transform.position = m_SubscriptionTextColliders.iPhone4_3_Ratio.transform.position;
            }
            break;

            case GameEnums.eScreenRatio.iPhone_16_9:
            {
                collider.center = m_SubscriptionTextColliders.iPhone16_9_Ratio.center;
                collider.size = m_SubscriptionTextColliders.iPhone16_9_Ratio.size;
                collider.transform.position = m_SubscriptionTextColliders.iPhone16_9_Ratio.transform.position;
            }
            break;

            case GameEnums.eScreenRatio.iPhone_X:
            {
                collider.center = m_SubscriptionTextColliders.iPhoneX_Ratio.center;
                collider.size = m_SubscriptionTextColliders.iPhoneX_Ratio.size;
                collider.transform.position = m_SubscriptionTextColliders.iPhoneX_Ratio.transform.position;
            }
            break;
        }
    }

    /// <summary>
    /// isLocked is not used; the handler only reacts to the first toggle.
    /// </summary>
    private void OnSubscriptionButtonLoaded(bool isLocked)
	{
        // Only the first visibility toggle is needed
        if (m_BarbieSubButton != null)
        {
            m_BarbieSubButton.OnButtonVisibilityToggled -= OnSubscriptionButtonLoaded;
        }

        // Acquire data important for the scrolling

        m_ActiveTextMesh = m_BarbieSubButton.GetActiveSubscriptionTextMesh();
        m_ActiveTextRenderer = m_ActiveTextMesh.GetComponent<Renderer>();

        BoxCollider collider = m_ActiveTextMesh.GetComponent<BoxCollider>();

        if (collider != null)
        {
            LocalizedText localizationObject = m_ActiveTextMesh.GetComponent<LocalizedText>();
            
            SetColliderBounds(collider);

            if (localizationObject != null)
            {
                // Set the text after the collider has been build - Required by characters.
                m_ActiveTextMesh.text = LocalizationManager.Instance.GetLocalizedString(localizationObject.m_LocalizedKey);     // Set the new gigantic text based on the localization. It will generate as many lines as necessary depending on the string
            }
        }

        // Recomputes the bottom bounds now that the localized text may have changed the line
        // count.
        AssignColliderBoundsHolderToTextBounds();

        for (var i = 0; i < m_Renderers.Count; i++)
        {
            if (m_Renderers[i] != null)
            {
                // sharedMaterial is changed, so every object using that material gets the same
                // clip range, not just this renderer.
                m_Renderers[i].sharedMaterial.SetFloat(SHADER_CLIP_MIN_KEY, m_BottomFadeAnchor.position.y);
                m_Renderers[i].sharedMaterial.SetFloat(SHADER_CLIP_MAX_KEY, m_TopFadeAnchor.position.y);
            }
        }
    }	
}
