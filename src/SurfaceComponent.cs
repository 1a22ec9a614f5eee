/*
 * Lets interactive objects be placed on this object's surface colliders. Each placement fits the
 * object's visual grid space into the surface's own grid space, checks and applies a scale,
 * parents the object here and records it in m_AttachedObjects. Initialize caches the fit bounds;
 * before that it detects a rotated first collider, flattens it and records a pivot that the attach
 * and detach math then rotates positions around. InitializeDependencies builds the surface grid
 * space, which attach, detach and hint queries all rely on. Detaching frees the reserved cells and
 * hands the object back to the current view, and changes to the receiving-item status rescale
 * attached objects and refresh their interactability.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Serialization;
using TelraTia.Extensions;

public class SurfaceComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Invoked with this component's transform and the new object once placement and scaling are
    /// done, but before the object is moved onto the surface; OnDestroy clears it.
    /// </summary>
    public Action<UnityEngine.Transform, InteractiveObject> m_OnAttached;
    /// <summary>
    /// Invoked only when the detached object was actually in the attached list.
    /// </summary>
    public Action<UnityEngine.Transform, InteractiveObject> m_OnDetached;

    /// <summary>
    /// When left unassigned, SurfaceUpDirectionVector falls back to the up vector of the first
    /// surface collider's transform.
    /// </summary>
    [UnityEngine.Tooltip("Literally shows the UP direction.")]
    [UnityEngine.SerializeField]
    [FormerlySerializedAs("m_SurfaceUpPointer")]
    [UnityEngine.Header("Surface Component - Parameters")]
    protected UnityEngine.Transform m_SurfaceUpDirectionPointer;
    /// <summary>
    /// When set, Initialize registers this component with the restocking service under the room
    /// that contains the object's position, and StartPreDestruction unregisters it.
    /// </summary>
    [UnityEngine.SerializeField] protected bool m_IsRestockableComponent;
    /// <summary>
    /// Enables rescaling of attached objects when the receiving-item status changes; in the attach
    /// path for objects without a grid space, it also gates the refresh of child flags.
    /// </summary>
    [UnityEngine.SerializeField] [UnityEngine.Header("Surface Component - Container Parameters")] protected bool m_IsClosableContainer;
    /// <summary>
    /// Its position is added to the surface bounds to make the box used for fitting objects while
    /// receiving items; it also decides whether the receiving bounds factor is used at all.
    /// </summary>
    [UnityEngine.SerializeField] protected UnityEngine.Transform m_IsReceivingItemsHeightAnchor;
    /// <summary>
    /// Same as the receiving anchor but for the not-receiving state; without it, neither the
    /// not-receiving rescale nor the not-receiving scale factor applies.
    /// </summary>
    [UnityEngine.SerializeField] protected UnityEngine.Transform m_IsNotReceivingItemsHeightAnchor;
    /// <summary>
    /// Passed to grid space generation in ResetGridSpace.
    /// </summary>
    [UnityEngine.SerializeField] [UnityEngine.Header("Surface Component - Grid Space Parameters")] protected UnityEngine.Transform m_CustomGridSpaceAnchor;
    /// <summary>
    /// When both anchors are set, the grid space anchor is moved here only after the grid space is
    /// generated, so the grid is built at the anchor's original position.
    /// </summary>
    [UnityEngine.SerializeField]
    [UnityEngine.Header("Surface Component - Rotated Surface Parameters")]
    protected UnityEngine.Transform m_CustomGridSpaceMoveDestinationAnchor;
    /// <summary>
    /// At least one entry is required: index 0 supplies the fallback up vector, the rotation
    /// detection and the reference transform for the cached bounds, and CacheInitialSurfaceBounds
    /// throws on an empty list.
    /// </summary>
    [UnityEngine.Header("Surface Component - Components")] [UnityEngine.SerializeField] protected List<UnityEngine.Collider> m_SurfaceColliders = new List<UnityEngine.Collider>();
    /// <summary>
    /// Only read by GetDisabledGridSpaceBounds, which copies each collider's world bounds.
    /// </summary>
    [UnityEngine.SerializeField] protected List<UnityEngine.Collider> m_DisabledSurfaceColliders = new List<UnityEngine.Collider>();
    /// <summary>
    /// Only read by GetCustomHeightBounds, which copies each collider's world bounds.
    /// </summary>
    [UnityEngine.SerializeField] protected List<UnityEngine.Collider>   m_CustomHeightColliders = new List<UnityEngine.Collider>();
    /// <summary>
    /// Exposed read-only through AreShadowsOnObjects.
    /// </summary>
    [UnityEngine.SerializeField]
    [UnityEngine.Header("Object VFX")]
    protected bool m_EnableShadowsOnObjects = true;
    
    public UnityEngine.Vector3 SurfaceUpDirectionVector
    {
        get
        {
            if (m_SurfaceUpDirectionPointer != null)
            {
                return m_SurfaceUpDirectionPointer.up;
            }
            
            // Throws if no surface colliders are assigned.
            return m_SurfaceColliders[0].transform.up;
        }
    }

    /// <summary>
    /// Defaults to the up vector; overriding classes can return a different forward.
    /// </summary>
    public virtual UnityEngine.Vector3 SurfaceForwardDirectionVector
    {
        get
        {
            return SurfaceUpDirectionVector;
        }
    }

    /// <summary>
    /// Returns the component's own list rather than a copy, so callers that change it skip the grid
    /// cell bookkeeping done by attach and detach.
    /// </summary>
    public List<InteractiveObject> AttachedObjects
    {
        get
        {
            return m_AttachedObjects;
        }
    }

    public BaseTapOpenComponent BaseTapOpenComponent
    {
        get
        {
            return m_BaseTapOpenComponent;
        }
        set
        {
            m_BaseTapOpenComponent = value;
        }
    }

    public List<UnityEngine.Collider> SurfaceColliders
    {
        get
        {
            return m_SurfaceColliders;
        }
    }

    public bool AreShadowsOnObjects
    {
        get
        {
            return m_EnableShadowsOnObjects;
        }
    }

    public bool IsClosableContainer
    {
        get
        {
            return m_IsClosableContainer;
        }
    }

    /// <summary>
    /// The pivot follows the component by adding the offset captured when the rotation was
    /// detected. For example, a pivot captured at (2,1,0) with the transform at the origin gives
    /// offset (2,1,0); with the transform later at (5,0,0) the pivot is (7,1,0).
    /// </summary>
    private UnityEngine.Vector3 CurrentRotationPivotPosition
    {
        get
        {
            return transform.position + m_TransformToRotationPivotOffset;
        }
    }

    /// <summary>
    /// While true, AttachObject rejects every object; objects already attached are not affected.
    /// </summary>
    public bool DisableSurface
    {
        get
        {
            return m_DisableSurface;
        }
        set
        {
            m_DisableSurface = value;
        }
    }

    public List<UnityEngine.Collider> DisabledSurfaceColliders
    {
        get
        {
            return m_DisabledSurfaceColliders;
        }
        set
        {
            m_DisabledSurfaceColliders = value;
        }
    }

    public GridSpace GridSpace
    {
        get
        {
            return m_SurfaceGridSpace;
        }
    }

    /// <summary>
    /// Objects currently on this surface; attach adds to it, detach removes from it, and the
    /// reverse loops in Reset and UnloadObjectOnSurface depend on that removal.
    /// </summary>
    protected List<InteractiveObject> m_AttachedObjects = new List<InteractiveObject>();

    protected BaseTapOpenComponent m_BaseTapOpenComponent;

    /// <summary>
    /// Built in ResetGridSpace and set to null by CleanUpSurfaceGridSpace, so attach, detach and
    /// hint calls need it to be built first.
    /// </summary>
    protected GridSpace m_SurfaceGridSpace;

    /// <summary>
    /// Fit boxes cached by CacheInitialSurfaceBounds, one per receiving-item state, both taken
    /// relative to the first surface collider's transform.
    /// </summary>
    protected BoundsData m_InitialReceivingItemsBoundsData;
    protected BoundsData m_InitialNotReceivingItemsBoundsData;

    /// <summary>
    /// These four are set only by UpdateGridSpaceRotation; when the flag is false the rotation and
    /// offset stay zero and every rotation step is skipped.
    /// </summary>
    protected bool m_IsCustomRotatedSurface;
    protected UnityEngine.Vector3 m_CustomRotation = UnityEngine.Vector3.zero;
    protected UnityEngine.Vector3 m_CustomRotationPivotInitialPosition = UnityEngine.Vector3.zero;
    protected UnityEngine.Vector3 m_TransformToRotationPivotOffset = UnityEngine.Vector3.zero;

    protected bool m_DisableSurface;

    /// <summary>
    /// Callbacks are dropped so subscribers are not kept alive by a destroyed component.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnAttached = null;
        m_OnDetached = null;

        CleanUpSurfaceGridSpace();
    }

    /// <summary>
    /// Bounds are cached before restocking registration; caching also flattens a rotated first
    /// collider as a side effect.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        CacheInitialSurfaceBounds();

        TryRegisterToRestockingService();
    }

    public override void InitializeDependencies()
    {
        base.InitializeDependencies();

        // Each dependency initialization discards any existing grid space and builds a fresh,
        // empty one.
        ResetGridSpace();
    }

    public void ResetGridSpace()
    {
        // The old grid space is cleaned up first so its cells are released before it is replaced.
        CleanUpSurfaceGridSpace();

        m_SurfaceGridSpace = GridSpaceHelper.GenerateGridSpaceFromSurfaceComponent(m_InteractiveObject, true, m_CustomGridSpaceAnchor);
        if (m_CustomGridSpaceAnchor != null && m_CustomGridSpaceMoveDestinationAnchor != null)
        {
            m_CustomGridSpaceAnchor.transform.position = m_CustomGridSpaceMoveDestinationAnchor.transform.position;
        }

        m_SurfaceGridSpace.SetResetLockedStatus(true);
    }

    /// <summary>
    /// Attached objects are destroyed, not detached, before the grid space they occupy is cleaned
    /// up.
    /// </summary>
    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        UnloadObjectOnSurface();

        TryUnRegisterFromRestockingService();

        CleanUpSurfaceGridSpace();
    }

    /// <summary>
    /// Walks the list backwards because DetachObject removes each object from m_AttachedObjects.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        for (int i = m_AttachedObjects.Count - 1; i >= 0; i--)
        {
            InteractiveObject interactiveObject = m_AttachedObjects[i];
            DetachObject(interactiveObject);
        }
    }

    /// <summary>
    /// Unlike Reset, which detaches attached objects, this starts the destruction of each one.
    /// </summary>
    public void UnloadObjectOnSurface()
    {
        // The list is walked backwards because each destruction detaches its object from it.
        for (int i = m_AttachedObjects.Count - 1; i >= 0; i--)
        {
            m_AttachedObjects[i].StartDestruction(false);
        }
    }

    /// <summary>
    /// Returns the nearest point on the surface colliders without consulting the grid, so it does
    /// not check for free space.
    /// </summary>
    public UnityEngine.Vector3 GetAttachedDestination(UnityEngine.Vector3 targetPosition)
    {
        UnityEngine.Vector3 bestFitPosition = GetClosestPointOnSurfaceColliders(targetPosition);
        return bestFitPosition;
    }

    /// <summary>
    /// Reports where an object would fit, using the caller's search ranges, without reserving cells
    /// or moving anything. It returns false and a zero position when the object has no visual grid
    /// space or no cell fits. Pooled grid spaces are returned to the pool either way.
    /// </summary>
    public bool GetHintPosition(InteractiveObject attachingObject, float customMinSeachRange, float customMaxSearchRange, out UnityEngine.Vector3 hintPosition)
    {
        GridSpace attachingObjectGridSpace = GridSpaceHelper.GetVisualGridSpaceFromInteractiveObject(attachingObject, m_InteractiveObject.GridSpaceAxisType);
        if (attachingObjectGridSpace != null)
        {
            Cell bestFitCell = m_SurfaceGridSpace.TryToFitGridSpace(attachingObjectGridSpace, customMinSeachRange, customMaxSearchRange);

            if (attachingObjectGridSpace.IsFromPool)
            {
                attachingObjectGridSpace.ReturnToPool();
            }

            if (bestFitCell != null)
            {
                hintPosition = bestFitCell.GetCenterWorldSpacePosition(true, true);
                return true;
            }
        }

        hintPosition = UnityEngine.Vector3.zero;
        return false;
    }

    public virtual bool AttachObject(InteractiveObject attachingObject, bool snap = false)
    {
        UnityEngine.Vector3 attachPosition;
        // Delegates to the overload with the out position and discards that position.
        bool attachResult = AttachObject(attachingObject, out attachPosition, snap);
        return attachResult;
    }

    /// <summary>
    /// Objects with a visual grid space must fit into free cells and pass the scale check. Objects
    /// without one are always accepted and placed at the nearest collider point.
    /// </summary>
    public virtual bool AttachObject(InteractiveObject attachingObject, out UnityEngine.Vector3 attachPosition, bool snap = false)
    {
        attachPosition = UnityEngine.Vector3.zero;

        // Duplicates and a disabled surface are rejected before any position or grid change.
        if (m_AttachedObjects.Contains(attachingObject) || m_DisableSurface)
        {
            return false;
        }

        GridSpace attachingObjectGridSpace = GridSpaceHelper.GetVisualGridSpaceFromInteractiveObject(attachingObject, m_InteractiveObject.GridSpaceAxisType);
        if (attachingObjectGridSpace != null)
        {
            // If this surface has a custom rotation, we will transform objects position to their respective surface rotation
            if (m_IsCustomRotatedSurface)
            {
                // Moves the object by the inverse custom rotation into the flattened frame the
                // surface grid uses; the failure branch applies the forward rotation to undo this.
                UnityEngine.Vector3 adjustedObjectPosition = GridSpaceHelper.RotatePointAroundPivot(attachingObject.transform.position, CurrentRotationPivotPosition, -m_CustomRotation);
                attachingObject.transform.position = adjustedObjectPosition;
            }

            // The fit always uses the fixed search ranges 35 and 75, unlike GetHintPosition, which
            // takes them from the caller.
            Cell testCenterCell = m_SurfaceGridSpace.TryToFitGridSpace(attachingObjectGridSpace, 35f, 75f);
            // -1 marks rejection; CalculateAttachingObjectScale also returns -1 when the object
            // would have to shrink below its threshold.
            float adjustedScale = testCenterCell != null ? CalculateAttachingObjectScale(attachingObject, attachingObjectGridSpace, testCenterCell) : -1f;

            if (testCenterCell != null && adjustedScale >= 0)
            {
                // Reserves the cells, adds the object to the list, parents it here and returns the
                // position it should move to.
                attachPosition = AttachGridSpaceToSurface(attachingObject, attachingObjectGridSpace, testCenterCell, snap);

                ScaleAttachingObject(attachingObject, adjustedScale);
                
                // Refreshes every attached object, including the new one, so it matches the
                // current receiving-item status.
                UpdateChildStackablesVisibility();
                UpdateChildIsReceivingItemFlag();
                
                // A tap-open component whose attached objects are hidden also hides objects that
                // arrive later.
                if (this.m_BaseTapOpenComponent != null && this.m_BaseTapOpenComponent.AreAttachedObjectHidden)
                {
                    attachingObject.HideAllVisuals();
                }

                if (attachingObjectGridSpace.IsFromPool)
                {
                    attachingObjectGridSpace.ReturnToPool();
                }

                if (m_OnAttached != null)
                {
                    m_OnAttached(transform, attachingObject);
                }

                attachingObject.MoveToSurface(attachPosition, this, 0f);

                // A destruction started during the callbacks or the move suppresses the added
                // notification.
                if (!attachingObject.HasStartedDestruction)
                {
                    NotifyOnObjectAttached(attachingObject);
                }
                return true;
            }
            else
            {
                // The pooled grid space is returned on failure as well, so none leaks whichever
                // branch runs.
                if (attachingObjectGridSpace.IsFromPool)
                {
                    attachingObjectGridSpace.ReturnToPool();
                }

                // If this surface has a custom rotation, we will transform objects position to their respective surface rotation
                // If the Surface cannot attach the object, we readjust it's rotation position and resume the operation.
                if (m_IsCustomRotatedSurface)
                {
                    // Reverses the inverse rotation applied above so a rejected object goes back
                    // to where it was.
                    UnityEngine.Vector3 adjustedObjectPosition = GridSpaceHelper.RotatePointAroundPivot(attachingObject.transform.position, CurrentRotationPivotPosition, m_CustomRotation);
                    attachingObject.transform.position = adjustedObjectPosition;
                }
                return false;
            }
        }
        else
        {
            // This path reserves no grid cells, so later detaches go through ForceDetachObject.
            attachingObject.transform.parent = transform;
            attachingObject.SurfaceAnchor = this;
            m_AttachedObjects.Add(attachingObject);

            UnityEngine.Vector3 bestFitPosition = GetClosestPointOnSurfaceColliders(attachingObject.transform.position);
            attachingObject.MoveToSurface(bestFitPosition, this, 0f);

            // Here the child flags are refreshed only for closable containers, whereas the grid
            // path refreshes them for every surface.
            if (m_IsClosableContainer)
            {
                UpdateChildStackablesVisibility();
                UpdateChildIsReceivingItemFlag();
            }

            if (m_OnAttached != null)
            {
                m_OnAttached(transform, attachingObject);
            }

            NotifyOnObjectAttached(attachingObject);

            attachPosition = bestFitPosition;
            return true;
        }
    }

    /// <summary>
    /// Frees the object's cells, hands it back to the current view and clears its anchor; the
    /// removed notification is sent whether or not the object was attached.
    /// </summary>
    public virtual void DetachObject(InteractiveObject detachingObject)
    {
        if (m_AttachedObjects.Contains(detachingObject))
        {
            // The cells to free are found again from the object's current grid space: its center
            // is mapped to the nearest surface cell, so the object should not have moved since
            // attaching.
            GridSpace attachingObjectGridSpace = GridSpaceHelper.GetVisualGridSpaceFromInteractiveObject(detachingObject, m_InteractiveObject.GridSpaceAxisType);
            if (attachingObjectGridSpace != null)
            {
                // We have to find the closest cell to the center cell of the object GridSpace
                UnityEngine.Vector3 centerCellPosition = attachingObjectGridSpace.CenterCell.GetCenterWorldSpacePosition(true, true);
                if (m_IsCustomRotatedSurface)
                {
                    // Uses the same inverse rotation as attaching so the lookup happens in the
                    // grid's flattened frame.
                    centerCellPosition = GridSpaceHelper.RotatePointAroundPivot(centerCellPosition, CurrentRotationPivotPosition, -m_CustomRotation);
                }
                Cell testCenterCell = m_SurfaceGridSpace.FindClosestCellToPoint(centerCellPosition);
                // False releases the cells that attaching with true reserved.
                m_SurfaceGridSpace.SetAttachGridSpaceAtCell(attachingObjectGridSpace, testCenterCell, false);

                if (attachingObjectGridSpace.IsFromPool)
                {
                    attachingObjectGridSpace.ReturnToPool();
                }
            }
            else
            {
                // Objects that have no grid space are removed from the grid without a cell lookup.
                m_SurfaceGridSpace.ForceDetachObject(detachingObject);
            }

            // We don't want to parent the objects to the surface here, we need to leave them on the view
            // They could be detached from that same view so we can't count on them being in the same hierarchy
            if (FlowManager.Instance.CurrentView != null)
            {
                detachingObject.SetParent(FlowManager.Instance.CurrentView.transform, false, false, false);
            }
            // The anchor and the list entry are cleared even when no current view exists to
            // reparent to.
            detachingObject.SurfaceAnchor = null;
            m_AttachedObjects.Remove(detachingObject);

            if (m_OnDetached != null)
            {
                m_OnDetached(transform, detachingObject);
            }
        }

        // NotifyOnObjectDetached skips the notification when the notifier, the object or the game
        // services are missing.
        NotifyOnObjectDetached(detachingObject);
    }

    /// <summary>
    /// Returns one of the two boxes cached by CacheInitialSurfaceBounds, picked by receiving-item
    /// state.
    /// </summary>
    public UnityEngine.Bounds GetInitialSurfaceBounds(bool getIsReceivingItemBounds)
    {
        UnityEngine.Bounds bounds = getIsReceivingItemBounds ? m_InitialReceivingItemsBoundsData.GetBounds(true, false, false) : m_InitialNotReceivingItemsBoundsData.GetBounds(true, false, false);
        return bounds;
    }

    public List<UnityEngine.Bounds> GetDisabledGridSpaceBounds()
    {
        List<UnityEngine.Bounds> bounds = new List<UnityEngine.Bounds>();

        for (int i = 0; i < m_DisabledSurfaceColliders.Count; i++)
        {
            UnityEngine.Bounds collidderBounds = new UnityEngine.Bounds(m_DisabledSurfaceColliders[i].bounds.center, m_DisabledSurfaceColliders[i].bounds.size);
            bounds.Add(collidderBounds);
        }

        return bounds;
    }

    public List<UnityEngine.Bounds> GetCustomHeightBounds()
    {
        List<UnityEngine.Bounds> bounds = new List<UnityEngine.Bounds>();

        for (int i = 0; i < m_CustomHeightColliders.Count; i++)
        {
            UnityEngine.Bounds collidderBounds = new UnityEngine.Bounds(m_CustomHeightColliders[i].bounds.center, m_CustomHeightColliders[i].bounds.size);
            bounds.Add(collidderBounds);
        }

        return bounds;
    }

    /// <summary>
    /// Re-fits an attached object by detaching and reattaching it; if the reattach fails the object
    /// stays detached under the current view.
    /// </summary>
    public bool UpdateAttachedObjectSurfaceGridSpace(InteractiveObject targetObject)
    {
        if (!m_AttachedObjects.Contains(targetObject))
        {
            return false;
        }

        DetachObject(targetObject);
        bool attachResult = AttachObject(targetObject, false);
        return attachResult;
    }

    public void HideAllAttachedObjects()
    {
        for (int i = 0; i < m_AttachedObjects.Count; i++)
        {
            InteractiveObject attachedObject = m_AttachedObjects[i];
            attachedObject.HideAllVisuals();
        }
    }

    public void ShowAllAttachedObjects()
    {
        for (int i = 0; i < m_AttachedObjects.Count; i++)
        {
            InteractiveObject attachedObject = m_AttachedObjects[i];
            attachedObject.ShowAllVisuals();
        }
    }

    /// <summary>
    /// Keeps the nearest of each collider's closest points, comparing plain distances. A point of
    /// exactly zero counts as no result yet, and an empty list returns zero. For target (0,0,5), a
    /// collider with closest point (0,0,3) at distance 2 loses to one with (0,0,4) at distance 1.
    /// </summary>
    protected UnityEngine.Vector3 GetClosestPointOnSurfaceColliders(UnityEngine.Vector3 targetPosition)
    {
        UnityEngine.Vector3 bestFitPosition = UnityEngine.Vector3.zero;
        for (int i = 0; i < m_SurfaceColliders.Count; i++)
        {
            if (bestFitPosition == UnityEngine.Vector3.zero)
            {
                bestFitPosition = m_SurfaceColliders[i].ClosestPoint(targetPosition);
            }
            else
            {
                float currentSquaredDistance = UnityEngine.Vector3.Distance(bestFitPosition, targetPosition);
                UnityEngine.Vector3 currentColliderPosition = m_SurfaceColliders[i].ClosestPoint(targetPosition);
                float newSquaredDistance = UnityEngine.Vector3.Distance(currentColliderPosition, targetPosition);

                if (newSquaredDistance < currentSquaredDistance)
                {
                    bestFitPosition = currentColliderPosition;
                }
            }
        }
        return bestFitPosition;
    }

    protected override void OnReceivingItemStatusChanged()
    {
        base.OnReceivingItemStatusChanged();

        // Only if we have the Closable Container.
        if (m_IsClosableContainer)
        {
            bool shouldUpdateSizes = false;
            UnityEngine.Bounds targetBounds = new UnityEngine.Bounds();
            float customAdjustmentScaler = -1;

            // The receiving rescale needs only the cached data, while the not-receiving branch
            // also requires its height anchor.
            if (m_IsReceivingItem && m_InitialReceivingItemsBoundsData != null)
            {
                shouldUpdateSizes = true;
                targetBounds = m_InitialReceivingItemsBoundsData.GetBounds(true, false, false);

            }
            else if (!m_IsReceivingItem && m_IsNotReceivingItemsHeightAnchor != null && m_InitialNotReceivingItemsBoundsData != null)
            {
                shouldUpdateSizes = true;
                targetBounds = m_InitialNotReceivingItemsBoundsData.GetBounds(true, false, false);

                // We need to readjust a little the scale since always we send the item down the player can see the stackable items
                customAdjustmentScaler = 0.2f;
            }

            if (shouldUpdateSizes)
            {
                // Iterate all the children to update their scales
                for (int i = 0; i < m_AttachedObjects.Count; i++)
                {
                    InteractiveObject currentStackableChildObject = m_AttachedObjects[i];

                    UnityEngine.Bounds stackableInitialBounds = BoundsHelper.GetInitialVisualBoundsFromInteractiveObject(currentStackableChildObject);
                    // Each child is fitted from its initial visual bounds, so repeated status
                    // changes do not compound earlier scaling.
                    float newScaleFactor = BoundsHelper.GetScaleFactorToFitIntoBounds(targetBounds, stackableInitialBounds, -1f);

                    // Only the up axis is scaled; the not-receiving state passes 0.2 as the extra
                    // adjustment value, while the receiving state passes -1.
                    currentStackableChildObject.ScaleByFactor(newScaleFactor, UnityEngine.Vector3.up, customAdjustmentScaler, true, false);
                }
            }
        }
        
        // The child flags are refreshed on every status change, including for surfaces that are
        // not closable containers.
        UpdateChildStackablesVisibility();
        UpdateChildIsReceivingItemFlag();
    }

    /// <summary>
    /// Sets interactability rather than visuals: attached objects are interactable only while the
    /// surface receives items, and objects with the CHARACTER attribute are left unchanged.
    /// </summary>
    protected void UpdateChildStackablesVisibility()
    {
        for (int i = 0; i < m_AttachedObjects.Count; i++)
        {
            if (!m_AttachedObjects[i].Attributes.Contains(GameEnums.eAttributes.CHARACTER))
            {
                m_AttachedObjects[i].IsInteractable = m_IsReceivingItem;
            }
        }
    }
    
    /// <summary>
    /// Passes the surface's receiving-item status down to each attached object's components.
    /// </summary>
    protected void UpdateChildIsReceivingItemFlag()
    {
        for (int i = 0; i < m_AttachedObjects.Count; i++)
        {
            m_AttachedObjects[i].SetComponentIsReceivingItemFlag(m_IsReceivingItem);
        }
    }
    
    /// <summary>
    /// Shifts the best cell's center by the offset between the object's grid center and its pivot.
    /// For example, cell center (4,0,2), grid center (1,0,1) and object at the origin give offset
    /// (1,0,1) and target (3,0,1). The rotated copy is then turned back into the real surface
    /// orientation.
    /// </summary>
    protected virtual UnityEngine.Vector3 AttachGridSpaceToSurface(InteractiveObject attachingObject, GridSpace attachingGridSpace, Cell bestFitCell, bool snap = false)
    {
        // This is our current prediction to translate the object into the GridSpace
        // which should result in an exact fitting alignment of both our current GridSpace and the object's SurfaceComponent GridSpace.
        UnityEngine.Vector3 bestFitCellPosition = bestFitCell.GetCenterWorldSpacePosition(true, true);
        UnityEngine.Vector3 offsetToVisualGridSpace = attachingGridSpace.CenterCell.GetCenterWorldSpacePosition(true, true) - attachingObject.transform.position;
        bestFitCellPosition -= offsetToVisualGridSpace;
        UnityEngine.Vector3 adjustedBestFitCellPosition = bestFitCellPosition;

        // If the Surface is rotated, we have to set the Normal position back to the original rotation to be able to properly drop it
        // onto the parent surface.
        if (m_IsCustomRotatedSurface)
        {
            adjustedBestFitCellPosition = GridSpaceHelper.RotatePointAroundPivot(adjustedBestFitCellPosition, CurrentRotationPivotPosition, m_CustomRotation);
        }

        // True reserves the cells that DetachObject later releases with false.
        m_SurfaceGridSpace.SetAttachGridSpaceAtCell(attachingGridSpace, bestFitCell, true);
        m_AttachedObjects.Add(attachingObject);
        attachingObject.transform.parent = transform;
        attachingObject.SurfaceAnchor = this;

        // Alignment comes after parenting, so the up vector is set on the object as it now sits in
        // this hierarchy.
        AlignAttachingObject(attachingObject);

        // Projecting onto the colliders puts the target at the collider surface height.
        bestFitCellPosition = GetClosestPointOnSurfaceColliders(bestFitCellPosition);

        // If the Surface is rotated, we need to adjust our position to match the new surface position
        // The y coordinate should be kept from the Colliders Closes position as we need to make sure it always fits with the collider height.
        if (m_IsCustomRotatedSurface)
        {
            // x and z come from the rotated position and y from the collider projection, keeping
            // the object at collider height on a tilted surface.
            adjustedBestFitCellPosition = new UnityEngine.Vector3(adjustedBestFitCellPosition.x, bestFitCellPosition.y, adjustedBestFitCellPosition.z);
            bestFitCellPosition = adjustedBestFitCellPosition;

            // Gives the object the surface's tilt, which was removed from the collider when the
            // rotation was cached.
            attachingObject.transform.eulerAngles = m_CustomRotation;
        }

        // Without snapping an unrotated object is left where it is, and the caller moves it with
        // MoveToSurface using the returned position.
        if (snap)
        {
            attachingObject.SnapTo(bestFitCellPosition);
        }
        else
        {
            // We still need to move the position if the surface is rotated so that the object is never out of position.
            if (m_IsCustomRotatedSurface)
            {
                attachingObject.transform.position = new UnityEngine.Vector3(adjustedBestFitCellPosition.x, attachingObject.transform.position.y, adjustedBestFitCellPosition.z);
            }
        }

        return bestFitCellPosition;
    }

    protected virtual void AlignAttachingObject(InteractiveObject attachingObject)
    {
        // Points the object's up axis along the surface normal, overriding its previous
        // orientation.
        attachingObject.transform.up = SurfaceUpDirectionVector;
    }

    /// <summary>
    /// Receiving surfaces scale objects on all axes; otherwise only the height is scaled, squashing
    /// the object to fit the lower box.
    /// </summary>
    protected virtual void ScaleAttachingObject(InteractiveObject attachingObject, float newScale)
    {
        if (m_IsReceivingItem)
        {
            attachingObject.ScaleByFactor(newScale, UnityEngine.Vector3.one, -1f, true, false);
        }
        else
        {
            attachingObject.ScaleByFactor(newScale, UnityEngine.Vector3.up, -1f, true, false);
        }
    }

    /// <summary>
    /// Unites the world bounds of all surface colliders and stretches a copy toward each height
    /// anchor. For instance, a box centered at (0,0.5,0) of size (2,1,2) with an anchor at (0,3,0)
    /// becomes centered at (0,1.5,0) with size (2,3,2).
    /// </summary>
    protected void CacheInitialSurfaceBounds()
    {
        // Must run first because it zeroes the first collider's rotation, so the bounds read below
        // describe the flattened box.
        UpdateGridSpaceRotation();

        UnityEngine.Bounds totalColliderBounds = new UnityEngine.Bounds(m_SurfaceColliders[0].bounds.center, m_SurfaceColliders[0].bounds.size);
        if (m_SurfaceColliders.Count > 1)
        {
            for (int i = 0; i < m_SurfaceColliders.Count; i++)
            {
                totalColliderBounds.Encapsulate(m_SurfaceColliders[i].bounds);
            }
        }

        UnityEngine.Bounds in_receiving_item_colliderBounds = new UnityEngine.Bounds(totalColliderBounds.center, totalColliderBounds.size);
        if (m_IsReceivingItemsHeightAnchor != null)
        {
            in_receiving_item_colliderBounds.Encapsulate(m_IsReceivingItemsHeightAnchor.position);
        }
        m_InitialReceivingItemsBoundsData = new BoundsData(in_receiving_item_colliderBounds, m_SurfaceColliders[0].transform);

        UnityEngine.Bounds not_receiving_item_colliderBounds = new UnityEngine.Bounds(totalColliderBounds.center, totalColliderBounds.size);
        if (m_IsNotReceivingItemsHeightAnchor != null)
        {
            not_receiving_item_colliderBounds.Encapsulate(m_IsNotReceivingItemsHeightAnchor.position);
        }
        m_InitialNotReceivingItemsBoundsData = new BoundsData(not_receiving_item_colliderBounds, m_SurfaceColliders[0].transform);
    }

    /// <summary>
    /// Only the first collider is examined, and only if it sits on a transform other than the
    /// interactive object's own. Its tilt is stored and removed, and the center of its flattened
    /// bounds becomes the rotation pivot.
    /// </summary>
    protected virtual void UpdateGridSpaceRotation()
    {
        if (m_SurfaceColliders.Count > 0)
        {
            UnityEngine.Collider firstSurface = m_SurfaceColliders[0];
            if (firstSurface != null && firstSurface.transform != InteractiveObject.transform && IsSurfaceColliderRotated(firstSurface))
            {
                m_IsCustomRotatedSurface = true;

                m_CustomRotation = firstSurface.transform.eulerAngles;
                // Clearing the tilt lets the grid and the cached bounds be computed as if the
                // surface were flat.
                firstSurface.transform.eulerAngles = UnityEngine.Vector3.zero;

                m_CustomRotationPivotInitialPosition = firstSurface.bounds.center;
                // The pivot is stored relative to the transform so CurrentRotationPivotPosition
                // follows the object when it moves.
                m_TransformToRotationPivotOffset = m_CustomRotationPivotInitialPosition - transform.position;
            }
        }

        // Multiple surface in a same surface component should not be rotated
        if (m_IsCustomRotatedSurface && m_SurfaceColliders.Count > 1)
        {
            UnityEngine.Debug.LogError("Surface Component : " + this.gameObject.name + " from " + InteractiveObject.CachedName + " has custom rotations and more than 1 surface collider, rotated surfaces should have only one surface collider");
        }
    }

    /// <summary>
    /// A collider counts as rotated when any Euler angle, truncated to an integer, is not a
    /// multiple of 90. For example (0,45,0) is rotated, while (0,270,0) and (0,90.4,0) are not.
    /// </summary>
    protected bool IsSurfaceColliderRotated(UnityEngine.Collider collider)
    {
        bool xAxisDegreeFixed = (collider.transform.eulerAngles == UnityEngine.Vector3.zero) ||
            ((int)collider.transform.eulerAngles.x % 90 == 0 && (int)collider.transform.eulerAngles.y % 90 == 0 && (int)collider.transform.eulerAngles.z % 90 == 0);
        return !xAxisDegreeFixed;
    }

    /// <summary>
    /// The bounds factor applies only when the matching height anchor exists and defaults to 1. The
    /// grid factor caps it, so 0.8 and 0.6 give 0.6; if the grid finds no factor, the result is 1
    /// regardless of the bounds factor.
    /// </summary>
    protected float CalculateObjectScaleBasedOnReceivingItemStatus(InteractiveObject attachingObject, GridSpace attachingGridSpace, Cell testCenterCell, bool isReceivingItemStatus)
    {
        float fromInitialBoundsAdjustedScale = 1.0f;
        float fromGridSpaceAdjustedScale = 1.0f;
        float newAdjustedScale = 1.0f;

        if (isReceivingItemStatus && m_IsReceivingItemsHeightAnchor != null)
        {
            UnityEngine.Bounds initialSurfaceBounds = GetInitialSurfaceBounds(true);
            UnityEngine.Bounds objectInitialVisualBounds = BoundsHelper.GetInitialVisualBoundsFromInteractiveObject(attachingObject);
            fromInitialBoundsAdjustedScale = BoundsHelper.GetScaleFactorToFitIntoBounds(initialSurfaceBounds, objectInitialVisualBounds, -1f);
        }
        else if (!isReceivingItemStatus && m_IsNotReceivingItemsHeightAnchor != null)
        {
            UnityEngine.Bounds initialSurfaceBounds = GetInitialSurfaceBounds(false);
            UnityEngine.Bounds objectInitialVisualBounds = BoundsHelper.GetInitialVisualBoundsFromInteractiveObject(attachingObject);
            fromInitialBoundsAdjustedScale = BoundsHelper.GetScaleFactorToFitIntoBounds(initialSurfaceBounds, objectInitialVisualBounds, -1f);
        }

        bool gridSpaceFactorFoundResult = m_SurfaceGridSpace.GetScaleFactorForCorrespondingGridSpace(attachingGridSpace, testCenterCell, out fromGridSpaceAdjustedScale);
        if (gridSpaceFactorFoundResult)
        {
            newAdjustedScale = UnityEngine.Mathf.Min(fromInitialBoundsAdjustedScale, fromGridSpaceAdjustedScale);
        }

        return newAdjustedScale;
    }

    /// <summary>
    /// Acceptance always depends on the receiving-state scale: it must be at least 0.75, or pass
    /// the extension's approximate comparison with 0.75 at 0.1, otherwise -1 rejects the object.
    /// </summary>
    protected float CalculateAttachingObjectScale(InteractiveObject attachingObject, GridSpace attachingGridSpace, Cell testCenterCell)
    {
        float receivingAdjustedScale = 1.0f;
        float notReceivingAdjustedScale = 1.0f;
        float newAdjustedScale = 1.0f;

        receivingAdjustedScale = CalculateObjectScaleBasedOnReceivingItemStatus(attachingObject, attachingGridSpace, testCenterCell, true);
        notReceivingAdjustedScale = CalculateObjectScaleBasedOnReceivingItemStatus(attachingObject, attachingGridSpace, testCenterCell, false);

        // We add a magic value scaler that goes from 0 to 1, and represents the min scale factor we need to have to being able to attach the object
        if (receivingAdjustedScale >= 0.75f || receivingAdjustedScale.ApproximatelyEqualsTo(0.75f, 0.1f))
        {
            newAdjustedScale = receivingAdjustedScale;
            // When the surface is not receiving items and has the lower anchor, the applied scale
            // switches to the not-receiving factor after the receiving check passed.
            if (!m_IsReceivingItem && m_IsNotReceivingItemsHeightAnchor != null)
            {
                newAdjustedScale = notReceivingAdjustedScale;
            }

            return newAdjustedScale;
        }
        else
        {
            return -1.0f;
        }
    }

    protected void NotifyOnObjectAttached(InteractiveObject attachedObject)
    {
        // Announces the new object to other components under the key CommonObjectAdded.
        m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CommonObjectAdded", attachedObject));
    }

    /// <summary>
    /// Unlike the attached notification, this one is guarded, since it can run during teardown when
    /// the notifier or the game services are already gone.
    /// </summary>
    protected void NotifyOnObjectDetached(InteractiveObject detachedObject)
    {
        if (m_ComponentNotifier != null && detachedObject != null && !GameServices.IsInstanceNull)
        {
            m_ComponentNotifier.Notify(new KeyValuePair<string, object>("CommonObjectRemoved", detachedObject));
        }
    }

    protected void TryRegisterToRestockingService()
    {
        if (m_IsRestockableComponent)
        {
            // The room is looked up from the object's current position, so the later unregister
            // needs the object in the same room.
            Room inRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(m_InteractiveObject.transform.position);
            GameServices.Instance.RestockingService.RegisterRestockableReceiverComponent(this, inRoom.RoomData.RoomId);
        }
    }

    protected void TryUnRegisterFromRestockingService()
    {
        if (m_IsRestockableComponent && !GameServices.IsInstanceNull)
        {
            Room inRoom = GameServices.Instance.HouseService.GetRoomContainingPosition(m_InteractiveObject.transform.position);
            GameServices.Instance.RestockingService.UnRegisterRestockableReceiverComponent(this, inRoom.RoomData.RoomId);
        }
    }

    protected void CleanUpSurfaceGridSpace()
    {
        // Cleans up and drops the grid space; calling it again is harmless because of the null
        // check.
        if (m_SurfaceGridSpace != null)
        {
            m_SurfaceGridSpace.CleanUp();
            m_SurfaceGridSpace = null;
        }
    }

    /// <summary>
    /// Logs an error when the collider list is empty or holds a null entry; it does not stop
    /// initialization.
    /// </summary>
    public override void InitializationIntegrityCheck(bool isExecutingOffline)
    {
        base.InitializationIntegrityCheck(isExecutingOffline);

        bool hasAnyNullSurfaceColliderReferences = false;
        if (m_SurfaceColliders.Count <= 0)
        {
            hasAnyNullSurfaceColliderReferences = true;
        }
        else
        {
            for (int i = 0; i < m_SurfaceColliders.Count; i++)
            {
                if (m_SurfaceColliders[i] == null)
                {
                    hasAnyNullSurfaceColliderReferences = true;
                    break;
                }
            }
        }

        if (hasAnyNullSurfaceColliderReferences)
        {
            UnityEngine.Debug.LogErrorFormat("[Surface Error] The surface component {0} from {1} has a null surface collider link.", name, GetDebugParentName());
        }
    }
}
