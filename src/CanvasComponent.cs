/*
 * Turns touch drags into strokes on a CustomCanvas by raycasting each touch against the canvas
 * layer and mapping the hit to texture coordinates. Per-finger state lives in arrays indexed by
 * fingerId and sized to the touch manager's maximum in Initialize, so the drag handlers rely on
 * Initialize having run with the feature enabled. OnDragBegin stamps one point, OnDragMoved draws
 * a smoothed segment from the last stored position and resets smoothing when the finger leaves the
 * texture. Subclasses call these handlers first and then read the raycast hit and inside-texture
 * flags they leave behind.
 */
using UnityEngine;
using TelraTia.Drawing;

public class CanvasComponent : BaseInteractiveComponent
{
    [Header("Canvas Component - Parameters")]
    [SerializeField] protected CustomCanvas m_Canvas = null;
    /// <summary>
    /// When true, the drawing only runs if the tier system reports MID or HIGH for the
    /// performance-heavy feature.
    /// </summary>
    [SerializeField] protected bool m_IsControlledByPerformanceHeavyGameplayElementsFeatureStatus = false;

    protected Vector3[] m_ScreenPositions;                                                                               // Position of the mouse
    protected Vector3[] m_TexturePositions;                                                                              // Position of the mouse converted to texture coordinates
    protected Vector2[] m_LastCanvasPositions;                                                                           // Last stored position on the canvas of the mouse
    protected bool[] m_WasLastTouchesInsideTexture;                                                                      // Was the mouse inside the texture on the previous update?

    protected Vector2[] m_BezierLastDirections;                                                                          // Last directions for the bezier smoothing : have to record them separately because render smooth line can be called each frame
    protected Vector2[] m_LastDirections;

    protected Camera m_Camera = null;

    /// <summary>
    /// Shared by all fingers, so it holds the result of whichever touch was converted last.
    /// </summary>
    protected RaycastHit m_LastRayCastHit;
    protected bool m_LastRayCastHitSuccess = false;

    /// <summary>
    /// Stored as a finger's last position after it leaves the texture, so on re-entry the stroke
    /// restarts at the new point instead of joining it to the exit point.
    /// </summary>
    protected readonly Vector2 INVALID_VECTOR2 = new Vector2(float.MaxValue, float.MaxValue);

    /// <summary>
    /// Stays false until Initialize runs; every drag handler returns early while it is false.
    /// </summary>
    protected bool m_IsFeatureEnabled = false;

    #region Virtual Methods
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        UpdateFeatureEnabledStatus();

        if(m_IsFeatureEnabled)
        {
            // Touch fingerId values index every array below, so they must be less than this count.
            int touchesCount = SingletonComponent<TouchManager>.Instance.MaxTouchesCount;
            m_ScreenPositions = new Vector3[touchesCount];
            m_TexturePositions = new Vector3[touchesCount];
            m_LastCanvasPositions = new Vector2[touchesCount];
            m_WasLastTouchesInsideTexture = new bool[touchesCount];
            m_BezierLastDirections = new Vector2[touchesCount];
            m_LastDirections = new Vector2[touchesCount];

            for (int i = 0; i < touchesCount; ++i)
            {
                m_ScreenPositions[i] = Vector3.zero;
                m_TexturePositions[i] = Vector3.zero;
                m_LastCanvasPositions[i] = Vector2.zero;
                m_WasLastTouchesInsideTexture[i] = false;
                m_BezierLastDirections[i] = Vector2.zero;
                m_LastDirections[i] = Vector2.zero;
            }

            // Used by ToTexturePosition to cast rays from screen positions.
            m_Camera = CameraManager.Instance["GameSceneCamera"];
        }
        else
        {
            // When disabled, the per-finger arrays and camera are never set up and the canvas
            // object is hidden.
            m_Canvas.enabled = false;
            m_Canvas.gameObject.SetActive(false);
        }

    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        if(!m_IsFeatureEnabled)
        {
            return;
        }

        InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();
        TouchEvent touch = interactableComponent.CurrentTouchEvent;

        bool isInsideTexture = true;
        m_LastCanvasPositions[touch.fingerId] = ToTexturePosition(touch.position, ref isInsideTexture, touch.fingerId);

        if (isInsideTexture)
        {
            // Passing the same point as start and end draws a single dot where the touch began.
            m_Canvas.RenderLine(m_LastCanvasPositions[touch.fingerId], m_LastCanvasPositions[touch.fingerId]);
        }

        m_WasLastTouchesInsideTexture[touch.fingerId] = isInsideTexture;
    }

    public override void OnDragMoved()
    {
        base.OnDragMoved();

        if(!m_IsFeatureEnabled)
        {
            return;
        }

        InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();
        TouchEvent touch = interactableComponent.CurrentTouchEvent;

        bool isInsideTexture = true;
        Vector2 position = ToTexturePosition(touch.position, ref isInsideTexture, touch.fingerId);

        if (isInsideTexture)
        {
            // The finger has just come back onto the texture, so the first segment starts and ends
            // at the current point.
            if(m_LastCanvasPositions[touch.fingerId] == INVALID_VECTOR2)
            {
                m_LastCanvasPositions[touch.fingerId] = position;
            }

            m_Canvas.RenderSmoothLine(m_LastCanvasPositions[touch.fingerId], position, ref m_BezierLastDirections[touch.fingerId], ref m_LastDirections[touch.fingerId]);
            m_LastCanvasPositions[touch.fingerId] = position;
        }
        else
        {
            // Clears the smoothing state so the next stroke does not bend toward the old
            // direction.
            m_Canvas.CustomResetRenderSmoothLine(ref m_BezierLastDirections[touch.fingerId], ref m_LastDirections[touch.fingerId]);
            m_LastCanvasPositions[touch.fingerId] = INVALID_VECTOR2;
        }

        m_WasLastTouchesInsideTexture[touch.fingerId] = isInsideTexture;
    }
    #endregion Virtual Methods

    /// <summary>
    /// Convert a screen position to a texture position
    /// </summary>
    protected Vector2 ToTexturePosition(Vector2 screenPosition, ref bool isInsideTexture, int fingerId = 0)
    {
        isInsideTexture = true;

        // Cleared first so that a missed raycast returns (0, 0) with the inside flag set to false.
        m_TexturePositions[fingerId].x = 0f;
        m_TexturePositions[fingerId].y = 0f;

        m_ScreenPositions[fingerId].x = screenPosition.x;
        m_ScreenPositions[fingerId].y = screenPosition.y;

        Ray ray = m_Camera.ScreenPointToRay(m_ScreenPositions[fingerId]);

        RaycastHit hit;

        // Only colliders on the canvas layer within 1000 units count; the hit is stored even on a
        // miss so subclasses can check the success flag.
        bool raycastHitSuccess = Physics.Raycast(ray, out hit, 1000f, (int)GameConstants.LayerInfo.LayerMasks.CANVAS_LAYERMASK);

        m_LastRayCastHit = hit;
        m_LastRayCastHitSuccess = raycastHitSuccess;

        if (raycastHitSuccess)
        {
            // The flag is passed by ref so the canvas conversion can change it.
            m_TexturePositions[fingerId] = m_Canvas.WorldPositionToTexturePosition(hit.point, m_Camera, ref isInsideTexture);
        }
        else
        {
            isInsideTexture = false;
        }

        return m_TexturePositions[fingerId];
    }

    /// <summary>
    /// Not flag-controlled means always enabled; otherwise a MID or HIGH status enables the
    /// feature, and any other status or missing services leaves it disabled.
    /// </summary>
    protected void UpdateFeatureEnabledStatus()
    {
        m_IsFeatureEnabled = false;

        if(!m_IsControlledByPerformanceHeavyGameplayElementsFeatureStatus)
        {
            m_IsFeatureEnabled = true;
        }
        else if(ApplicationServices.IsInstanceNull == false && ApplicationServices.Instance.BDHTierSystem != null)
        {
            BDHTierSystemService.eFeatureStatus status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
            m_IsFeatureEnabled = (status == BDHTierSystemService.eFeatureStatus.MID || status == BDHTierSystemService.eFeatureStatus.HIGH);
        }
    }
}
