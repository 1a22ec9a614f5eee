using UnityEngine;

/// <summary>
/// Visual that plays drag and placement animations through a separate animation component.
/// </summary>
public class AnimatedVisualBehaviorComponent : VisualBehaviourComponent
{
    #region Members

    [Header( "Animated Behaviors" )]
    [SerializeField]
    protected BaseVisualAnimationComponent m_VisualAnimationComponent = null;

    [SerializeField]
    protected bool m_HighlightThisOnDrag = false;

    /// <summary>
    /// Reference to the stackable that this items is attached to. It is passed null if the item is not attached to any stackable.
    /// </summary>
    protected StackableComponent m_AttachedTo = null;

    /// <summary>
    /// Flag to mark this if this visual component's interactive object has been dragged.
    /// </summary>
    protected bool m_IsDragging = false;

    /// <summary>
    /// Flag to mark this visual as a being added to a character hand.
    /// </summary>
    protected bool m_InCharacterHands = false;

    #endregion

    #region Unity Functions

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Requires the animation component to be assigned. There is no null check.
        m_VisualAnimationComponent.Initialize();
    }

    #endregion

    #region Functions

    public override void OnDragBegin()
    {
        // The flag is set before the base call so that highlighting done during the base drag
        // begin already sees the drag.
        m_IsDragging = true;
        base.OnDragBegin();

        // The drag animation is skipped while the item is held by a character or attached to a
        // stackable.
        if ( !m_InCharacterHands &&
             m_AttachedTo == null )
        {
            m_VisualAnimationComponent.Play( this );
        }
    }

    /// <summary>
    /// The base drag end is not called here. This only clears the flag and stops the animation.
    /// </summary>
    public override void OnDragEnd()
    {
        m_IsDragging = false;
        m_VisualAnimationComponent.Stop();
    }

    public override void MoveToSurface( SurfaceComponent surface )
    {
        m_InCharacterHands = false;
        base.MoveToSurface( surface );

        m_VisualAnimationComponent.PlayMoveToSurface( this );
    }

    public override void MovedToStackableAnchor( StackableComponent stackableComponent )
    {
        m_AttachedTo = stackableComponent;
        m_InCharacterHands = false;
        base.MovedToStackableAnchor( stackableComponent );

        m_VisualAnimationComponent.PlayMovedToStackableAnchor( this );

        // The stackable's detach event is subscribed each time the item is placed. The handler
        // removes it again only for this object.
        stackableComponent.m_OnDetached += Detached;
    }

    public override void MovedToCharacterHand( CharacterComponent characterComponent )
    {
        m_InCharacterHands = true;
        base.MovedToCharacterHand( characterComponent );

        // Moving into a hand reuses the stackable anchor animation.
        m_VisualAnimationComponent.PlayMovedToStackableAnchor( this );
    }

    public override void RemovedFromCharacterHand()
    {
        base.RemovedFromCharacterHand();
        m_InCharacterHands = false;
    }
    #endregion

    #region Overriding Functions

    /// <summary>
    /// Enable/Disable corresponding modifiers for inanimate objects but handle the case for highlighting when
    /// the object is being dragged.
    /// </summary>
    protected override void SetHighLightModeOnInanimateObject( bool isHighLight, GameEnums.eVisualHighlightType highlightType, InteractiveObjectHighlight.eHighlightType highlightVisualType = InteractiveObjectHighlight.eHighlightType.DEFAULT)
    {
        // Update render state for inanimate objects.
        if ( m_HighlightThisOnDrag ||
            ( !m_HighlightThisOnDrag && !m_IsDragging) )
        {
            // While dragging without drag highlight, only the flag and layer status are updated.
            // The base highlight rendering is skipped.
            base.SetHighLightModeOnInanimateObject( isHighLight, highlightType, highlightVisualType );
        }
        else
        {
            m_IsHighlighted = isHighLight;
            SetInanimateObjectHighlightLayerStatus( isHighLight, highlightType );
        }
    }

    /// <summary>
    /// Called when the item has been detached from a stackable.
    /// </summary>
    protected void Detached( Transform transform, InteractiveObject detachedObject )
    {
        // The event reports every detach from the stackable, so only this item's own detach clears
        // the link.
        if ( detachedObject != null &&
             detachedObject == m_InteractiveObject &&
             m_AttachedTo != null )
        {
            m_AttachedTo.m_OnDetached -= Detached;
            m_AttachedTo = null;
        }
    }
    #endregion
}
