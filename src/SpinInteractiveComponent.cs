/*
 * Measures how far a drag circles a center point on screen. Each drag move converts the center to
 * screen space, takes the signed angle between the new and previous touch directions, and adds it
 * to a running total. Subclasses then react through OnAngleDeltaChanged. A rotation direction is
 * also tracked: it is set once a single move reaches 5 degrees, and it flips only after enough
 * opposite movement builds up. Initialize must run first, because drag handling reads the touch
 * event from the interactable component fetched there.
 */
using UnityEngine;

public class SpinInteractiveComponent : BaseInteractiveComponent
{
    public enum eRotationType
    {
        NONE, CLOCKWISE, ANTI_CLOCKWISE
    }

    protected const float MOVEMENT_START_THRESHOLD = 5f;
    protected const float MOVEMENT_STOP_THRESHOLD = 0.5f;
    protected const float ROTATION_TYPE_CHANGE_THRESHOLD = 30f;

    [SerializeField] protected Transform m_Center;
    [SerializeField] protected float m_RotationTypeChangeThreshold = ROTATION_TYPE_CHANGE_THRESHOLD;

    protected InteractableComponent m_InteractableComponent;

    protected bool m_IsTouched;

    protected float m_LastFrameAngle;

    protected float m_CurrentAngleDeltaSinceDragBegin;
    protected float m_CurrentAngleDeltaSinceLastFrame;
    protected float m_CurrentAngleDeltaOnCurrentRotationType;

    protected Vector2 m_LastTouchPosition;
    protected Vector2 m_CenterScreenPosition;

    protected eRotationType m_CurrentRotationType;

    protected bool m_HasRotationTypeChangedOnThisFrame;
    protected float m_AngleDeltaInOppositeSide;

    protected void LateUpdate()
    {
        // The changed-this-frame flag stays true only until this component's LateUpdate clears it.
        m_HasRotationTypeChangedOnThisFrame = false;
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_InteractableComponent = interactiveObject.GetInteractiveComponent<InteractableComponent>();
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        m_IsTouched = true;

        TouchEvent touchEvent = m_InteractableComponent.CurrentTouchEvent;
        // The total restarts at zero for each drag. The last touch position is seeded so that the
        // first move is measured from where the finger went down.
        m_CurrentAngleDeltaSinceDragBegin = 0f;
        m_LastTouchPosition = touchEvent.position;
    }

    public override void OnDragMoved()
    {
        base.OnDragMoved();

        TouchEvent touchEvent = m_InteractableComponent.CurrentTouchEvent;
        ConvertCenterToScreenPosition();
        // The angle is measured from the new direction to the previous one. With
        // Vector2.SignedAngle, a finger moving clockwise on screen therefore gives a positive
        // delta. Normalizing means only direction matters, not distance from the center.
        m_CurrentAngleDeltaSinceLastFrame = Vector2.SignedAngle((touchEvent.position - m_CenterScreenPosition).normalized, (m_LastTouchPosition - m_CenterScreenPosition).normalized);
        m_LastTouchPosition = touchEvent.position;

        m_CurrentAngleDeltaSinceDragBegin += m_CurrentAngleDeltaSinceLastFrame;
        OnAngleDeltaChanged();

        // Moves of less than 0.5 degrees either way count as the finger having stopped while the
        // drag continues.
        if (m_CurrentAngleDeltaSinceLastFrame > -MOVEMENT_STOP_THRESHOLD && m_CurrentAngleDeltaSinceLastFrame < MOVEMENT_STOP_THRESHOLD)
        {
            OnMovementStopped(false);
        }
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();
        m_IsTouched = false;
        // OnMovementStopped(true) runs before the fields are reset, so overrides still see the
        // last values of this drag.
        OnMovementStopped(true);

        m_CurrentAngleDeltaSinceDragBegin = 0f;
        m_CurrentAngleDeltaSinceLastFrame = 0f;
        m_CurrentAngleDeltaOnCurrentRotationType = 0f;
        m_LastTouchPosition = Vector2.zero;
        m_CurrentRotationType = eRotationType.NONE;
        m_HasRotationTypeChangedOnThisFrame = false;
    }

    protected void ConvertCenterToScreenPosition()
    {
        m_CenterScreenPosition = CameraManager.Instance["GameSceneCamera"].WorldToScreenPoint(m_Center.position);
    }

    protected virtual void OnAngleDeltaChanged()
    {
        switch (m_CurrentRotationType)
        {
            case eRotationType.NONE:
                // Example: a move of 6 degrees sets CLOCKWISE, -6 sets ANTI_CLOCKWISE, and 3
                // leaves the direction unset.
                if (Mathf.Abs(m_CurrentAngleDeltaSinceLastFrame) >= MOVEMENT_START_THRESHOLD)
                {
                    m_CurrentRotationType = m_CurrentAngleDeltaSinceLastFrame > 0f ? eRotationType.CLOCKWISE : eRotationType.ANTI_CLOCKWISE;
                    m_HasRotationTypeChangedOnThisFrame = true;
                }
                break;

            case eRotationType.CLOCKWISE:
                if (m_CurrentAngleDeltaSinceLastFrame < 0)
                {
                    // Opposite movement adds up across moves. Any move in the current direction,
                    // or a zero move, clears it.
                    m_AngleDeltaInOppositeSide += Mathf.Abs(m_CurrentAngleDeltaSinceLastFrame);
                }
                else
                {
                    m_AngleDeltaInOppositeSide = 0f;
                }
                break;

            case eRotationType.ANTI_CLOCKWISE:
                if (m_CurrentAngleDeltaSinceLastFrame > 0)
                {
                    m_AngleDeltaInOppositeSide += Mathf.Abs(m_CurrentAngleDeltaSinceLastFrame);
                }
                else
                {
                    m_AngleDeltaInOppositeSide = 0f;
                }
                break;
        }

        // Example with the default threshold of 30: while turning clockwise, moves of -12, -10 and
        // -9 add up to 31. The direction then flips to ANTI_CLOCKWISE, and those 31 degrees become
        // the start of the new direction's total. While opposite movement sits between 0 and the
        // threshold, nothing is added to that total.
        if (m_CurrentRotationType != eRotationType.NONE)
        {
            if (m_AngleDeltaInOppositeSide == 0f)
            {
                m_CurrentAngleDeltaOnCurrentRotationType += Mathf.Abs(m_CurrentAngleDeltaSinceLastFrame);
            }
            else if (m_AngleDeltaInOppositeSide >= m_RotationTypeChangeThreshold)
            {
                m_CurrentAngleDeltaOnCurrentRotationType = m_AngleDeltaInOppositeSide;
                m_AngleDeltaInOppositeSide = 0f;
                m_HasRotationTypeChangedOnThisFrame = true;
                switch (m_CurrentRotationType)
                {
                    case eRotationType.CLOCKWISE:
                        m_CurrentRotationType = eRotationType.ANTI_CLOCKWISE;
                        break;

                    case eRotationType.ANTI_CLOCKWISE:
                        m_CurrentRotationType = eRotationType.CLOCKWISE;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Called with false for a near-still move during a drag, and with true on drag end; it does
    /// nothing here.
    /// </summary>
    protected virtual void OnMovementStopped(bool onDragEnd) { }
}
