/*
 * Lets the player drag the legal text under a subscription buy button up and down with a single
 * finger. Every frame it asks the buy button for its active text mesh and places a bottom bound
 * below a top bound by the text's line count, so the draggable extent follows the text. Drags move
 * the scrolling anchor only while the center limit anchor would stay between the two bounds. When
 * the button first reports its visibility, the renderers' shared materials receive a clip range
 * taken from the fade anchors.
 */
using DG.Tweening;
using UnityEngine;

public class SinglePackLegalTextScroller : MonoBehaviour, ITouchable
{
    [SerializeField]
    [Header("Interactable Component - Components")]
    protected Transform                                 m_ScrollingAnchor;
    [SerializeField]
    protected RalvovikSubscriptionSinglePackStoreBuyButton m_RalvovikSubButton;
    [SerializeField]
    protected Transform                                 m_TopFadeAnchor;
    [SerializeField]
    protected Transform                                 m_BottomFadeAnchor;
    [SerializeField]
    protected Transform                                 m_CenterTextLimitAnchor;
    [SerializeField]
    protected Transform                                 m_ColliderTopBounds;
    [SerializeField]
    protected Transform                                 m_ColliderBottomBounds;
    
    [SerializeField]
    protected TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Lowest;
    [SerializeField]
    protected System.Collections.Generic.List<Renderer> m_Renderers = new System.Collections.Generic.List<Renderer>();

    const string SHADER_CLIP_MIN_KEY = "_ClipMin";
    const string SHADER_CLIP_MAX_KEY = "_ClipMax";
    /// <summary>
    /// Height per text line, in world units, used to place the bottom bound below the top bound.
    /// </summary>
    const float LINE_HEIGHT = 20.5f;
    
    protected TouchableComponent    m_TouchableComponent;
    protected TextMesh              m_ActiveTextMesh;
    protected Vector3               m_TextBottomOffset = Vector3.zero;
    /// <summary>
    /// Finger that owns the drag; -1 means none, so only one finger scrolls at a time.
    /// </summary>
    private int                     m_CurrentFingerId = -1;

    public void Awake()
    {
        if (m_RalvovikSubButton != null)
        {
            m_RalvovikSubButton.OnButtonVisibilityToggled += OnSubscriptionButtonLoaded;
        }
    }
    
    public void Start()
    {
        RegisterTouchableComponent();
    }

    private void Update()
    {
        // Refreshed every frame so the bounds follow whichever subscription text is active and its
        // current length.
        m_ActiveTextMesh = m_RalvovikSubButton.GetActiveSubscriptionTextMesh();
        AssignColliderBoundsHolderToTextBounds();
    }

    private void OnDestroy()
    {
        if (m_RalvovikSubButton != null)
        {
            m_RalvovikSubButton.OnButtonVisibilityToggled -= OnSubscriptionButtonLoaded;
        }
        UnregisterTouchableComponent();
    }

    private void AssignColliderBoundsHolderToTextBounds()
    {
        // Example: three lines give an offset of -61.5, so the bottom bound sits 61.5 units below
        // the top bound.
        m_TextBottomOffset.y = -(GetNumberOfLines() * LINE_HEIGHT);
        m_ColliderBottomBounds.position = m_ColliderTopBounds.position + m_TextBottomOffset;
    }
    
    private int GetNumberOfLines()
    {
        if (m_ActiveTextMesh != null)
        {
            // Counts newline-separated segments; a trailing newline adds one, and empty text still
            // counts as one line.
            return Mathf.Max(1, m_ActiveTextMesh.text.Split('\n').Length);
        }
        return 1;
    }

    protected void RegisterTouchableComponent()
    {
        if (m_TouchableComponent == null)
        {
            m_TouchableComponent = new TouchableComponent(this, true);
            // Multiple touches are delivered here, and OnTouchBegan accepts only the first finger.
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
    
    public bool OnTouchBegan(TouchEvent evt)
    {
        if (m_CurrentFingerId == -1)
        {
            m_CurrentFingerId = evt.fingerId;
            // Returning true claims the touch; a second finger is refused while one is held.
            return true;
        }
        return false;
    }
    
    public void OnTouchEnded(TouchEvent evt)
    {
        if (m_CurrentFingerId == evt.fingerId)
        {
            m_CurrentFingerId = -1;
        }
    }
    
    public void OnTouchMoved(TouchEvent evt)
    {
        if (m_CurrentFingerId == evt.fingerId)
        {
            // Both bounds are tested at their positions shifted by the move: it applies only if
            // the top bound stays above and the bottom bound stays below the center limit anchor,
            // otherwise that movement step is dropped whole.
            bool isTopColliderBelowSnapPosition = m_ColliderTopBounds.position.y + evt.deltaPosition.y > m_CenterTextLimitAnchor.position.y;
            bool isBottomColliderAboveSnapPosition = m_ColliderBottomBounds.position.y + evt.deltaPosition.y < m_CenterTextLimitAnchor.position.y;
            if (isTopColliderBelowSnapPosition && isBottomColliderAboveSnapPosition)
            {
                // Only y changes; x and z are kept.
                m_ScrollingAnchor.position = new Vector3(m_ScrollingAnchor.position.x, m_ScrollingAnchor.position.y + evt.deltaPosition.y, m_ScrollingAnchor.position.z);
            }
        }
    }
    
    private void OnSubscriptionButtonLoaded(bool isLocked)
    {
        if (m_RalvovikSubButton != null)
        {
            // Unsubscribes on the first call so the clip range is set only once.
            m_RalvovikSubButton.OnButtonVisibilityToggled -= OnSubscriptionButtonLoaded;
        }

        m_ActiveTextMesh = m_RalvovikSubButton.GetActiveSubscriptionTextMesh();

        AssignColliderBoundsHolderToTextBounds();


        for (int i = 0; i < m_Renderers.Count; ++i)
        {
            if (m_Renderers[i] != null && m_Renderers[i].sharedMaterial != null)
            {
                // Shared materials are changed, so every renderer using them is clipped to the
                // world y range from the bottom fade anchor to the top fade anchor.
                m_Renderers[i].sharedMaterial.SetFloat(SHADER_CLIP_MIN_KEY, m_BottomFadeAnchor.position.y);
                m_Renderers[i].sharedMaterial.SetFloat(SHADER_CLIP_MAX_KEY, m_TopFadeAnchor.position.y);
            }
        }
    }
}
