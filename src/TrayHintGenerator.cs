/*
 * Shows an animated hand that drags a copy of a visible tray item toward a point in the scene
 * after a period with no touches. Initialize builds a map from tray type to a hint routine, hooks
 * the screen touch handler and creates a timer whose completion calls TriggerHint.
 * TryStartHintTimer arms the timer, and every touch-down cancels the hint and rearms it.
 * TriggerHint plays the mapped routine and restarts the timer, so hints repeat until
 * StopHintTimer. Each routine picks visible tray items nearest m_SortPosition and scene objects in
 * the camera frustum that pass a predicate, converts the chosen world point into GUI-camera space
 * and builds one DOTween sequence in m_HintSequence. CancelHint finishes and kills that sequence
 * before any new hint starts. Initialize must run first, because the other methods use the map and
 * timer it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class TrayHintGenerator : MonoBehaviour
{
    /*************************************************************************
    * PUBLIC
    *************************************************************************/
    public float HintDelay
    {
        // Seconds the timer waits before a hint. It starts at FIRST_TIME_HINT_DELAY_TIMER (8) and
        // changes to 30 only through ResetHintDelay or this setter. A new value is used from the
        // next TryStartHintTimer or TriggerHint onward.
        get { return m_TimerDuration; }
        set { m_TimerDuration = value; }
    }

    public Vector3 FTUXTarget
    {
        // Only TryPlaySurfaceDecorationHint reads this value. Vector3.zero counts as unset; any
        // other value sends surface decoration hints to this world point instead of the chosen
        // surface.
        get { return m_FTUXTarget; }
        set { m_FTUXTarget = value; }
    }

    /*************************************************************************
    * PROTECTED CONSTS
    *************************************************************************/
    protected const float HINT_DELAY_TIMER = 30.0f;
    /// <summary>
    /// The delay before the first hints, which is shorter than the 30-second HINT_DELAY_TIMER that
    /// ResetHintDelay switches to.
    /// </summary>
    protected const float FIRST_TIME_HINT_DELAY_TIMER = 8.0f;


    /*************************************************************************
    * PRIVATE CONSTS
    *************************************************************************/
    private const float TRAY_ITEM_COPY_Z_OFFSET = -100.0f;
    /// <summary>
    /// The decoration, wallpaper and furniture target is the screen point (width / 3, height / 2).
    /// On a 1920x1080 screen that is (640, 540).
    /// </summary>
    private const float DEFAULT_TARGET_SCREEN_WIDTH_DIVIDER = 3.0f;
    private const float DEFAULT_TARGET_SCREEN_HEIGHT_DIVIDER = 2.0f;
    /// <summary>
    /// The character target is (width / 2, height / 3), which is (960, 360) on a 1920x1080 screen.
    /// </summary>
    private const float CHARACTER_TARGET_SCREEN_WIDTH_DIVIDER = 2.0f;
    private const float CHARACTER_TARGET_SCREEN_HEIGHT_DIVIDER = 3.0f;
    /// <summary>
    /// The z given to every hint destination converted into GUI space, except the wallpaper and
    /// furniture hints, which use -1.
    /// </summary>
    private const float WORLD_POSITION_TO_UI_Z_OFFSET = -50.0f;
    private const float HAND_HINT_START_TRANSPARENCY = 1.0f;
    private const float HAND_HINT_END_TRANSPARENCY = 0.0f;
    private const float HAND_HINT_TRANSPARENCY_DURATION = 0.5f;
    /// <summary>
    /// The tray copy grows to 1.2 times its scale over 0.25 s and then shrinks to zero over 0.25 s
    /// at the end of most sequences.
    /// </summary>
    private const float HINT_SCALE_UP = 1.2f;
    private const float HINT_SCALE_DOWN = 0.0f;
    private const float HINT_SCALE_DURATION = 0.25f;
    /// <summary>
    /// The character hint shrinks the copy to 0.75 of its scale during the move. Its OnComplete
    /// divides by the same factor to restore the scale.
    /// </summary>
    private const float CHARACTER_SCALE_DOWN = 0.75f;
    private const float HINT_SEQUENCE_SHORT_INTERVAL = 0.5f;
    private const float HINT_SEQUENCE_LONG_INTERVAL = 1.5f;
    /// <summary>
    /// The duration of a move across the full screen diagonal. Shorter moves scale down linearly in
    /// GetMovementDuration.
    /// </summary>
    private const float HINT_SEQUENCE_MAX_MOVEMENT_DURATION = 3.0f;
    /// <summary>
    /// Only the surface decoration hint places the hand this many units above the copy's visual.
    /// </summary>
    private const float SURFACE_DECORATION_HAND_HINT_OFFSET_Y = 20.0f;

    /*************************************************************************
    * PRIVATE STATIC
    *************************************************************************/
    private static readonly Predicate<InteractiveObject> VALID_SURFACES_X_Z_PREDICATE = (InteractiveObject i) => { return i.GetInteractiveComponent<SurfaceComponent>() != null && i.GridSpaceAxisType == GameEnums.eGridSpaceAxisType.X_Z; };
    /// <summary>
    /// Surfaces are split by grid axis: the X_Z ones (horizontal) receive ordinary decorations, and
    /// the X_Y or Y_Z ones receive WALL_ATTACHABLE items. Both must carry a SurfaceComponent.
    /// </summary>
    private static readonly Predicate<InteractiveObject> VALID_WALL_SURFACES_PREDICATE = (InteractiveObject i) => { return i.GetInteractiveComponent<SurfaceComponent>() != null && (i.GridSpaceAxisType == GameEnums.eGridSpaceAxisType.X_Y || i.GridSpaceAxisType == GameEnums.eGridSpaceAxisType.Y_Z); };
    /// <summary>
    /// The wallpaper hint targets objects with a PaintableComponent.
    /// </summary>
    private static readonly Predicate<InteractiveObject> VALID_PAINTABLES_PREDICATE = (InteractiveObject i) => { return i.GetInteractiveComponent<PaintableComponent>() != null; };
    /// <summary>
    /// The furniture hint targets objects with a FurnitureComponent.
    /// </summary>
    private static readonly Predicate<InteractiveObject> VALID_FURNITURES_PREDICATE = (InteractiveObject i) => { return i.GetInteractiveComponent<FurnitureComponent>() != null; };

    /*************************************************************************
    * PRIVATE
    *************************************************************************/
    private Dictionary<GameEnums.eTrayType, Func<bool>> m_ActionMapping;

    /// <summary>
    /// The hand is moved to the copy's position and tweened to the destination. The character hint
    /// reparents it under the copy for the length of the sequence.
    /// </summary>
    [SerializeField]
    protected Transform m_HintHandContainer = null;
    /// <summary>
    /// Only the color alpha of this object is tweened, fading in to 1 and out to 0.
    /// </summary>
    [SerializeField]
    protected AlriLix m_HintHand = null;
    /// <summary>
    /// Enabled while the timer is armed. Its touch-down delegate restarts the inactivity countdown.
    /// </summary>
    [SerializeField]
    protected UITouchHandler m_ScreenTouchHandler = null;
    protected float m_TimerDuration = FIRST_TIME_HINT_DELAY_TIMER;
    /// <summary>
    /// Advanced manually in Update. Its m_OnDone callback is TriggerHint.
    /// </summary>
    protected Timer m_HintTimer;
    /// <summary>
    /// Selects the routine in m_ActionMapping. StopHintTimer sets it to NONE, which has no entry in
    /// the map, so a later trigger does nothing.
    /// </summary>
    protected GameEnums.eTrayType m_TrayType;
    /// <summary>
    /// Tray items are ordered by distance from this point. TriggerHint resets it to zero after each
    /// hint, so a position passed to PlayHint affects only that one hint.
    /// </summary>
    protected Vector3 m_SortPosition = Vector3.zero;
    /// <summary>
    /// Holds the one active hint sequence. Every routine overwrites it, which is why CancelHint
    /// runs before a new hint.
    /// </summary>
    protected Sequence m_HintSequence;
    /// <summary>
    /// When set and accepted by a predicate, this object becomes the only candidate in
    /// GetValidInteractiveObjects. TryStartHintTimer clears it, so hints driven by the timer search
    /// the whole frustum.
    /// </summary>
    protected InteractiveObject m_InteractiveObjectTarget;
    /// <summary>
    /// A reused buffer returned by GetValidInteractiveObjects. Each call clears it, so a list from
    /// an earlier call is overwritten by the next one.
    /// </summary>
    protected List<InteractiveObject> m_ValidInteractiveObjects = new List<InteractiveObject>();
    /// <summary>
    /// A separate copy of the horizontal surfaces, so the wall-surface query that follows in
    /// PlayDecorationHint cannot clear them.
    /// </summary>
    protected List<InteractiveObject> m_SecondaryValidInteractiveObjects = new List<InteractiveObject>();
    protected Vector3 m_FTUXTarget = Vector3.zero;

    /*************************************************************************
    * PUBLIC
    *************************************************************************/
    protected void Update()
    {
        // The timer exists only after Initialize, so nothing ticks before then.
        if (m_HintTimer != null)
        {
            m_HintTimer.Update();
        }
    }

    protected void OnDestroy()
    {
        if (m_HintTimer != null)
        {
            // Detaching the callback stops any remaining reference to the timer from calling
            // TriggerHint on this destroyed component.
            m_HintTimer.m_OnDone = null;
            m_HintTimer = null;
        }

        if (m_HintSequence != null)
        {
            // Removes the per-frame callback, which calls back into this component's hint-moving
            // methods.
            m_HintSequence.OnUpdate(null);
        }

        m_InteractiveObjectTarget = null;

        if (m_ValidInteractiveObjects != null)
        {
            m_ValidInteractiveObjects.Clear();
        }

        if (m_SecondaryValidInteractiveObjects != null)
        {
            m_SecondaryValidInteractiveObjects.Clear();
        }
    }

    public virtual void Initialize()
    {
        // Tray types missing from this map make TryStartHintTimer a no-op and leave TriggerHint
        // only restarting the timer. The character tray uses the character hint, texture and color
        // trays use the wallpaper hint, and every other listed type uses the decoration hint.
        m_ActionMapping = new Dictionary<GameEnums.eTrayType, Func<bool>>
        {
            { GameEnums.eTrayType.CHARACTER_TRAY,       () => { return PlayCharacterHint();         } },
            { GameEnums.eTrayType.TEXTURE_TRAY,         () => { return PlayWallpaperHint();         } },
            { GameEnums.eTrayType.COLOR_TRAY,           () => { return PlayWallpaperHint();         } },
            { GameEnums.eTrayType.PRODUCE,              () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.PROTEIN,              () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.BAKERY,               () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.GARDEN_TOOLS,         () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.CROP_SEEDS,           () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.FLOWER_SEEDS,         () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.TREE_SEEDS,           () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.DECORATIONS,          () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.PET_TOYS,             () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.PROPS,                () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.FLOWERS_AND_VASES,    () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.INGREDIENTS,          () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.KITCHEN_TOOLS,        () => { return PlayDecorationHint();        } },
            { GameEnums.eTrayType.POOL,                 () => { return PlayDecorationHint();        } }
        };

        m_ScreenTouchHandler.Initialize();
        // Any touch-down on the screen handler cancels the current hint and restarts the countdown
        // through OnInactivityEnd.
        m_ScreenTouchHandler.m_ScreenTouchDownDelegate = OnInactivityEnd;
        m_ScreenTouchHandler.ActivateTouch();

        // The timer is created with zero duration because the real delay is passed on each Start
        // call.
        m_HintTimer = new Timer(0.0f);
        m_HintTimer.IsHandlingPauseManager = true;
        // When the countdown ends, TriggerHint plays a hint and starts the next countdown, which
        // makes the hints repeat.
        m_HintTimer.m_OnDone = TriggerHint;
    }

    public void TryStartHintTimer(GameEnums.eTrayType trayType)
    {
        // Unmapped types, NONE included, leave the tray type, target and timer unchanged.
        if (m_ActionMapping.ContainsKey(trayType) == true)
        {
            m_TrayType = trayType;
            // Clears a target left over from PlayHint, so hints driven by the timer search every
            // candidate in the frustum.
            m_InteractiveObjectTarget = null;
            m_HintTimer.Start(m_TimerDuration);
            // The touch handler has to be active for touches to reset the countdown.
            m_ScreenTouchHandler.gameObject.SetActive(true);
        }
    }

    public void StopHintTimer()
    {
        // NONE has no routine in the map, so a trigger that was already queued does nothing.
        m_TrayType = GameEnums.eTrayType.NONE;
        // A hint sequence that is already playing keeps running. Only the countdown and touch
        // tracking stop.
        m_ScreenTouchHandler.gameObject.SetActive(false);

        if (m_HintTimer != null)
        {
            m_HintTimer.Stop();
        }
    }

    public virtual void PlayHint(Vector3 sortPosition, GameEnums.eTrayType trayType, InteractiveObject target = null)
    {
        // Plays a hint at once without waiting for the delay. TriggerHint also restarts the timer
        // afterward and then clears sortPosition.
        m_SortPosition = sortPosition;
        m_TrayType = trayType;
        m_InteractiveObjectTarget = target;
        TriggerHint();
    }

    public virtual void CancelHint()
    {
        if (m_HintSequence != null)
        {
            // Completing before killing moves the tweens to their end state so the OnComplete
            // cleanup runs. That cleanup destroys the copies and reverts previews, and skipping it
            // would leave them in the scene.
            m_HintSequence.Complete();
            m_HintSequence.Kill();
        }
    }

    public void ResetHintDelay()
    {
        // Switches from the 8-second first-time delay to 30 seconds for later countdowns.
        m_TimerDuration = HINT_DELAY_TIMER;
    }

    public void PlayDraggedHint(ItemDataHolder trayItem, Vector3 destinationObject)
    {
        // Only one hint animates at a time, so the previous one is finished and cleaned up first.
        CancelHint();

        // The copy is animated instead of the real tray item. Its holder sprite and number are
        // hidden.
        ItemDataHolder trayItemCopy = GetTrayItemCopy(trayItem.RowItemInfo);
        Vector3 destination = GetUIPositionFromWorldPosition(destinationObject, WORLD_POSITION_TO_UI_Z_OFFSET);
        float movementDuration = GetMovementDuration(HINT_SEQUENCE_MAX_MOVEMENT_DURATION, trayItemCopy.VisualContainer.transform.position, destination);
        // The hand starts on the copy's root transform and travels alongside the copy's visual.
        m_HintHandContainer.position = trayItemCopy.transform.position;
        m_HintSequence = DOTween.Sequence();
        // Timeline: the hand fades in over 0.5 s, then the hand and the copy's visual move
        // together for the computed duration, then a 0.5 s pause overlaps the 0.5 s fade-out. For
        // a 1.5 s move the total is 2.5 s, after which the copy is destroyed.
        m_HintSequence
            .Append(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_START_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
            .Append(m_HintHandContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
            .Join(trayItemCopy.VisualContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
            .AppendInterval(HINT_SEQUENCE_SHORT_INTERVAL)
            .Join(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_END_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
            .OnComplete(() => Destroy(trayItemCopy.gameObject));
    }

    /*************************************************************************
    * PROTECTED
    *************************************************************************/
    protected virtual void TriggerHint()
    {
        // Finishes any running hint first, so its copy and preview are cleaned up before a new one
        // starts.
        CancelHint();
        if (m_ActionMapping.ContainsKey(m_TrayType) == true)
        {
            bool success = m_ActionMapping[m_TrayType]();
        }
        // From here on, until the next PlayHint, tray items are ordered by distance from the world
        // origin.
        m_SortPosition = Vector3.zero;
        // The countdown restarts whether or not a hint was found, so the search is retried every
        // m_TimerDuration seconds.
        m_HintTimer.Start(m_TimerDuration);
    }
    /*************************************************************************
    * PRIVATE
    *************************************************************************/
    protected void OnInactivityEnd(Vector2 touchPosition)
    {
        // The hint waits a full delay after the latest touch. The touch position itself is not
        // used.
        CancelHint();
        TryStartHintTimer(m_TrayType);
    }

    protected bool PlayDecorationHint()
    {
        // The result is copied because the wall-surface query below reuses and clears
        // m_ValidInteractiveObjects. TryPlaySurfaceDecorationHint also sorts the copy in place.
        List<InteractiveObject> surfaces = GetValidInteractiveObjects(VALID_SURFACES_X_Z_PREDICATE);
        m_SecondaryValidInteractiveObjects.Clear();
        m_SecondaryValidInteractiveObjects.AddRange(surfaces);
        surfaces = m_SecondaryValidInteractiveObjects;

        // This list stays in the shared buffer, and TryPlayWallDecorationHint sorts it in place.
        List<InteractiveObject> validWallSurfaces = GetValidInteractiveObjects(VALID_WALL_SURFACES_PREDICATE);

        Vector3 worldSpaceTarget = GetWorldSpaceTarget(DEFAULT_TARGET_SCREEN_WIDTH_DIVIDER, DEFAULT_TARGET_SCREEN_HEIGHT_DIVIDER);
        List<BDHScrollDataItem.RowItemInfo> trayItems = GetVisibleTrayDataItems();
        foreach (BDHScrollDataItem.RowItemInfo itemInfo in trayItems)
        {
            // Locked items and items the winnable-object service reports as not available in the
            // tray are skipped.
            if (itemInfo.IsLocked == false && ApplicationServices.Instance.WinnableObjectManagerService.IsObjectAvailableInTray(itemInfo.ItemID) == true)
            {
                // A temporary instance is loaded only to ask surfaces whether they accept it. Both
                // Try methods destroy it whatever the result.
                InteractiveObject hintInteractiveObject = HouseItemLoader.LoadInteractiveObject(itemInfo.ItemID, TrayData.GetTrayData(m_TrayType).GetPrefabPath(), false);
                if (hintInteractiveObject != null)
                {
                    hintInteractiveObject.transform.parent = this.transform;
                }
                if (hintInteractiveObject == null)
                {
                    continue;
                }
                bool succeededToSetPreview = false;
                // Wall-attachable items are matched against X_Y or Y_Z surfaces. Everything else
                // is matched against X_Z surfaces.
                if (hintInteractiveObject.Attributes.Contains(GameEnums.eAttributes.WALL_ATTACHABLE) == true)
                {
                    succeededToSetPreview = TryPlayWallDecorationHint(hintInteractiveObject, worldSpaceTarget, validWallSurfaces, itemInfo);
                }
                else
                {
                    succeededToSetPreview = TryPlaySurfaceDecorationHint(hintInteractiveObject, worldSpaceTarget, surfaces, itemInfo);
                }

                // The first item that finds an accepting surface plays the hint, and later items
                // are not tried. If no item succeeds, the method returns false and shows nothing.
                if (succeededToSetPreview == true)
                {
                    return true;
                }
            }
        }

        return false;
    }

    protected bool TryPlaySurfaceDecorationHint(InteractiveObject hintInteractiveObject, Vector3 worldSpaceTarget, List<InteractiveObject> validSurfaces, BDHScrollDataItem.RowItemInfo itemInfo)
    {
        // The size attributes decide whether floors are tried before or after the other surfaces.
        bool isSmallObject = hintInteractiveObject.Attributes.Contains(GameEnums.eAttributes.SMALL) ||
                            hintInteractiveObject.Attributes.Contains(GameEnums.eAttributes.VERY_SMALL) ||
                            hintInteractiveObject.Attributes.Contains(GameEnums.eAttributes.MEDIUM);
        // The sort key for floor surfaces. A small, very small or medium item gets int.MaxValue,
        // so floors go last after tables and shelves. A larger item gets int.MinValue, so floors
        // go first.
        int floorComparisonValue = isSmallObject ? int.MaxValue : int.MinValue;
        // When some surface is not a floor, each non-floor surface is keyed by its squared
        // distance to the target. For example, a vase with a table at squared distance 25 and a
        // floor tries the table first, while a sofa tries the floor first.
        if (validSurfaces.Exists(s => s.Attributes.Contains(GameEnums.eAttributes.FLOOR) == false) == true)
        {
            validSurfaces.Sort((s1, s2) => (!s1.Attributes.Contains(GameEnums.eAttributes.FLOOR) ? (s1.transform.position - worldSpaceTarget).sqrMagnitude : floorComparisonValue).CompareTo(!s2.Attributes.Contains(GameEnums.eAttributes.FLOOR) ? (s2.transform.position - worldSpaceTarget).sqrMagnitude : floorComparisonValue));
        }
        else
        {
            // When every surface is a floor, they are ordered by plain squared distance to the
            // target.
            validSurfaces.Sort((s1, s2) => (s1.transform.position - worldSpaceTarget).sqrMagnitude.CompareTo((s2.transform.position - worldSpaceTarget).sqrMagnitude));
        }

        foreach (InteractiveObject surface in validSurfaces)
        {
            SurfaceComponent surfaceComponent = surface.GetInteractiveComponent<SurfaceComponent>();
            // The nearest surface in that order that accepts the item is used, and the rest are
            // ignored.
            if (surfaceComponent.IsInteractiveObjectAcceptable(hintInteractiveObject) == true)
            {
                m_HintSequence = DOTween.Sequence();

                ItemDataHolder trayItemCopy = GetTrayItemCopy(itemInfo);

                Vector3 destination;
                // On a floor, the point nearest the screen target is used. On other surfaces, the
                // point nearest the surface's own position is used.
                if (surface.Attributes.Contains(GameEnums.eAttributes.FLOOR) == true)
                {
                    destination = surfaceComponent.GetAttachedDestination(worldSpaceTarget);
                }
                else
                {
                    destination = surfaceComponent.GetAttachedDestination(surfaceComponent.transform.position);
                }

                Vector3 tempDestination = Vector3.zero;
                // A non-zero FTUX target replaces the surface destination after conversion to GUI
                // space.
                if (m_FTUXTarget != Vector3.zero)
                {
                    tempDestination = GetUIPositionFromWorldPosition(m_FTUXTarget, WORLD_POSITION_TO_UI_Z_OFFSET);
                }
                destination = tempDestination == Vector3.zero ? GetUIPositionFromWorldPosition(destination, WORLD_POSITION_TO_UI_Z_OFFSET) : tempDestination;

                float movementDuration = GetMovementDuration(HINT_SEQUENCE_MAX_MOVEMENT_DURATION, trayItemCopy.VisualContainer.transform.position, destination);
                // The hand is placed 20 units above the copy's visual, unlike the other hints.
                m_HintHandContainer.position = new Vector3(trayItemCopy.VisualContainer.transform.position.x, trayItemCopy.VisualContainer.transform.position.y + SURFACE_DECORATION_HAND_HINT_OFFSET_Y, trayItemCopy.VisualContainer.transform.position.z);
                // Timeline: the hand fades in over 0.5 s, then the hand and the visual move
                // together, then a 0.5 s pause overlaps the fade-out, then the visual scales to
                // 1.2x and down to zero over 0.25 s each. The total is 1.5 s plus the move time.
                m_HintSequence
                    .Append(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_START_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                    .Append(m_HintHandContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                    .Join(trayItemCopy.VisualContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                    .AppendInterval(HINT_SEQUENCE_SHORT_INTERVAL)
                    .Join(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_END_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                    .Append(trayItemCopy.VisualContainer.transform.DOScale(trayItemCopy.VisualContainer.transform.localScale * HINT_SCALE_UP, HINT_SCALE_DURATION))
                    .Append(trayItemCopy.VisualContainer.transform.DOScale(HINT_SCALE_DOWN, HINT_SCALE_DURATION))
                    .OnComplete(() => Destroy(trayItemCopy.gameObject));
                // The sequence animates only the copy, so the probe instance is not needed once
                // acceptance has been checked.
                Destroy(hintInteractiveObject.gameObject);
                return true;
            }
        }

        // No surface accepted the item, so the probe is destroyed and the caller moves on to the
        // next tray item.
        Destroy(hintInteractiveObject.gameObject);
        return false;
    }

    protected bool TryPlayWallDecorationHint(InteractiveObject hintInteractiveObject, Vector3 worldSpaceTarget, List<InteractiveObject> validSurfaces, BDHScrollDataItem.RowItemInfo itemInfo)
    {
        // Sorts the shared buffer in place by squared distance to the target. No floor rule
        // applies to walls.
        validSurfaces.Sort((s1, s2) => (s1.transform.position - worldSpaceTarget).sqrMagnitude.CompareTo((s2.transform.position - worldSpaceTarget).sqrMagnitude));

        foreach (InteractiveObject surface in validSurfaces)
        {
            SurfaceComponent surfaceComponent = surface.GetInteractiveComponent<SurfaceComponent>();
            if (surfaceComponent.IsInteractiveObjectAcceptable(hintInteractiveObject) == true)
            {
                m_HintSequence = DOTween.Sequence();

                ItemDataHolder trayItemCopy = GetTrayItemCopy(itemInfo);
                // The attach point on the wall nearest the screen target.
                Vector3 destination = surfaceComponent.GetAttachedDestination(worldSpaceTarget);

                destination = GetUIPositionFromWorldPosition(destination, WORLD_POSITION_TO_UI_Z_OFFSET);
                float movementDuration = GetMovementDuration(HINT_SEQUENCE_MAX_MOVEMENT_DURATION, trayItemCopy.VisualContainer.transform.position, destination);
                // The hand starts on the copy's root position with no vertical offset.
                m_HintHandContainer.position = trayItemCopy.transform.position;
                m_HintSequence
                    .Append(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_START_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                    .Append(m_HintHandContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                    .Join(trayItemCopy.VisualContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                    .AppendInterval(HINT_SEQUENCE_SHORT_INTERVAL)
                    .Join(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_END_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                    .Append(trayItemCopy.VisualContainer.transform.DOScale(trayItemCopy.VisualContainer.transform.localScale * HINT_SCALE_UP, HINT_SCALE_DURATION))
                    .Append(trayItemCopy.VisualContainer.transform.DOScale(HINT_SCALE_DOWN, HINT_SCALE_DURATION))
                    .OnComplete(() => Destroy(trayItemCopy.gameObject));
                Destroy(hintInteractiveObject.gameObject);
                return true;
            }
        }

        Destroy(hintInteractiveObject.gameObject);
        return false;
    }

    protected bool PlayWallpaperHint()
    {
        // Paintable objects are the candidates, and no acceptance check is made against them.
        List<InteractiveObject> validSurfaces = GetValidInteractiveObjects(VALID_PAINTABLES_PREDICATE);
        Vector3 worldSpaceTarget = GetWorldSpaceTarget(DEFAULT_TARGET_SCREEN_WIDTH_DIVIDER, DEFAULT_TARGET_SCREEN_HEIGHT_DIVIDER);

        List<BDHScrollDataItem.RowItemInfo> trayItems = GetVisibleTrayDataItems();
        foreach (BDHScrollDataItem.RowItemInfo itemInfo in trayItems)
        {
            // Only locked items are skipped. Tray availability is not checked here.
            if (itemInfo.IsLocked == false)
            {
                // Creation through the tray data is tried first. Loading the prefab is the
                // fallback.
                InteractiveObject hintInteractiveObject = TrayData.GetTrayData(m_TrayType).CreateInteractiveObject(itemInfo.ItemID);

                if (hintInteractiveObject == null)
                {
                    hintInteractiveObject = HouseItemLoader.LoadInteractiveObject(itemInfo.ItemID, TrayData.GetTrayData(m_TrayType).GetPrefabPath(), false);
                    if (hintInteractiveObject != null)
                    {
                        hintInteractiveObject.transform.parent = this.transform;
                    }
                }
                if (hintInteractiveObject == null)
                {
                    continue;
                }
                // Reparented to the current view whether it was created or loaded. If both
                // creation and loading returned null, the item is skipped above.
                hintInteractiveObject.transform.parent = FlowManager.Instance.CurrentView.transform;

                // Floors get the key int.MaxValue and sort last. Other paintables are ordered by
                // squared distance to the target. The sort is repeated for each item and gives the
                // same order each time.
                validSurfaces.Sort((s1, s2) => (!s1.Attributes.Contains(GameEnums.eAttributes.FLOOR) ?
                                            (s1.transform.position - worldSpaceTarget).sqrMagnitude : int.MaxValue).CompareTo(!s2.Attributes.Contains(GameEnums.eAttributes.FLOOR) ?
                                            (s2.transform.position - worldSpaceTarget).sqrMagnitude : int.MaxValue));

                // The body returns on its first pass, so the nearest paintable is always the one
                // used. The loop only matters when the list is empty.
                foreach (InteractiveObject surface in validSurfaces)
                {
                    PaintableComponent paintableComponent = surface.GetInteractiveComponent<PaintableComponent>();
                    PainterComponent painterComponent = hintInteractiveObject.GetInteractiveComponent<PainterComponent>();
                    m_HintSequence = DOTween.Sequence();

                    // Passing false keeps the holder sprite visible. This hint also moves the
                    // copy's root transform instead of its visual container.
                    ItemDataHolder trayItemCopy = GetTrayItemCopy(itemInfo, false);
                    // The collider point closest to the screen target, converted to GUI space at
                    // depth -1.
                    Vector3 destination = paintableComponent.InteractiveObject.Collider.ClosestPoint(worldSpaceTarget);
                    destination = GetUIPositionFromWorldPosition(destination, -1.0f);
                    float movementDuration = GetMovementDuration(HINT_SEQUENCE_MAX_MOVEMENT_DURATION, trayItemCopy.VisualContainer.transform.position, destination);

                    m_HintHandContainer.position = trayItemCopy.transform.position;
                    m_HintSequence
                        .Append(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_START_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                        .Append(m_HintHandContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                        .Join(trayItemCopy.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic).OnComplete(() =>
                        {
                            paintableComponent.ProcessPainting(painterComponent, GameEnums.eActionType.DRAG_OVER);
                        }))
                        .AppendInterval(HINT_SEQUENCE_LONG_INTERVAL)
                        .Join(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_END_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                        .Append(trayItemCopy.transform.DOScale(trayItemCopy.transform.localScale * HINT_SCALE_UP, HINT_SCALE_DURATION))
                        .Append(trayItemCopy.transform.DOScale(HINT_SCALE_DOWN, HINT_SCALE_DURATION))
                        .OnUpdate(() => OnPaintableHintMoving(painterComponent, paintableComponent, trayItemCopy.gameObject, paintableComponent.InteractiveObject.Collider.bounds))
                        .OnComplete(() =>
                        {
                            // Reverting makes the paint a preview only. The probe is destroyed
                            // here and not earlier because its painter component is used by the
                            // callbacks until this point.
                            paintableComponent.RevertPainting();
                            Destroy(trayItemCopy.gameObject);
                            Destroy(hintInteractiveObject.gameObject);
                        });

                    return true;
                }

                // Reached only when there are no paintables. The next tray item would find the
                // same empty list.
                Destroy(hintInteractiveObject.gameObject);
            }
        }

        return false;
    }

    protected bool PlayFurnitureHint()
    {
        // Objects with a FurnitureComponent are the targets. The hint item is checked for
        // acceptance against each one.
        List<InteractiveObject> validSurfaces = GetValidInteractiveObjects(VALID_FURNITURES_PREDICATE);
        Vector3 worldSpaceTarget = GetWorldSpaceTarget(DEFAULT_TARGET_SCREEN_WIDTH_DIVIDER, DEFAULT_TARGET_SCREEN_HEIGHT_DIVIDER);

        List<BDHScrollDataItem.RowItemInfo> trayItems = GetVisibleTrayDataItems();
        foreach (BDHScrollDataItem.RowItemInfo itemInfo in trayItems)
        {
            if (itemInfo.IsLocked == false)
            {
                InteractiveObject hintInteractiveObject = HouseItemLoader.LoadInteractiveObject(itemInfo.ItemID, TrayData.GetTrayData(m_TrayType).GetPrefabPath(), false);
                if (hintInteractiveObject != null)
                {
                    hintInteractiveObject.transform.parent = this.transform;
                }
                if (hintInteractiveObject == null)
                {
                    continue;
                }

                // Candidates are tried nearest first, by squared distance to the screen target.
                validSurfaces.Sort((s1, s2) => (s1.transform.position - worldSpaceTarget).sqrMagnitude.CompareTo((s2.transform.position - worldSpaceTarget).sqrMagnitude));

                foreach (InteractiveObject surface in validSurfaces)
                {
                    FurnitureComponent furnitureComponent = surface.GetInteractiveComponent<FurnitureComponent>();
                    if (furnitureComponent != null && furnitureComponent.IsInteractiveObjectAcceptable(hintInteractiveObject) == true)
                    {
                        // The hint item's furniture component drives the preview on the target.
                        FurnitureComponent hintFurnitureComponent = hintInteractiveObject.GetInteractiveComponent<FurnitureComponent>();
                        m_HintSequence = DOTween.Sequence();

                        ItemDataHolder trayItemCopy = GetTrayItemCopy(itemInfo);

                        // The collider point closest to the screen target, converted to GUI space
                        // at depth -1.
                        Vector3 destination = furnitureComponent.InteractiveObject.Collider.ClosestPoint(worldSpaceTarget);
                        destination = GetUIPositionFromWorldPosition(destination, -1.0f);
                        float movementDuration = GetMovementDuration(HINT_SEQUENCE_MAX_MOVEMENT_DURATION, trayItemCopy.VisualContainer.transform.position, destination);
                        m_HintHandContainer.position = trayItemCopy.transform.position;

                        m_HintSequence
                            .Append(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_START_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                            .Append(m_HintHandContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                            .Join(trayItemCopy.VisualContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                            .AppendInterval(HINT_SEQUENCE_LONG_INTERVAL)
                            .Join(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_END_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                            .Append(trayItemCopy.VisualContainer.transform.DOScale(trayItemCopy.VisualContainer.transform.localScale * HINT_SCALE_UP, HINT_SCALE_DURATION))
                            .Append(trayItemCopy.VisualContainer.transform.DOScale(HINT_SCALE_DOWN, HINT_SCALE_DURATION))
                            .OnUpdate(() => OnFurnitureHintMoving(hintFurnitureComponent, furnitureComponent, trayItemCopy.VisualContainer.gameObject, furnitureComponent.InteractiveObject.Collider.bounds))
                            .OnComplete(() =>
                            {
                                // Stopping the color lerp and reverting the preview leaves the
                                // target as it was before the hint.
                                furnitureComponent.StopColorLerp();
                                furnitureComponent.RevertFurniturePreview(hintFurnitureComponent);
                                Destroy(trayItemCopy.gameObject);
                                Destroy(hintInteractiveObject.gameObject);
                            })
                            .InsertCallback(0f, () =>
                            {
                                furnitureComponent.StartColorLerp();
                            });

                        return true;
                    }
                }

                Destroy(hintInteractiveObject.gameObject);
            }
        }

        return false;
    }

    protected bool PlayCharacterHint()
    {
        // Uses the (width / 2, height / 3) target instead of the decoration target.
        Vector3 worldSpaceTarget = GetWorldSpaceTarget(CHARACTER_TARGET_SCREEN_WIDTH_DIVIDER, CHARACTER_TARGET_SCREEN_HEIGHT_DIVIDER);
        List<InteractiveObject> validSurfaces = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum();
        // The first floor with a SurfaceComponent in the frustum. Without one there is nowhere to
        // drop a character, so no hint plays.
        InteractiveObject floor = validSurfaces.Find(i => i.Attributes.Contains(GameEnums.eAttributes.FLOOR) && i.GetInteractiveComponent<SurfaceComponent>() != null);

        if (floor == null)
        {
            return false;
        }

        List<BDHScrollDataItem.RowItemInfo> trayItems = GetVisibleTrayDataItems();
        foreach (BDHScrollDataItem.RowItemInfo itemInfo in trayItems)
        {
            // The first unlocked visible item is used. No probe is loaded and no acceptance check
            // is made.
            if (itemInfo.IsLocked == false)
            {
                m_HintSequence = DOTween.Sequence();

                ItemDataHolder trayItemCopy = GetTrayItemCopy(itemInfo);

                Vector3 destination = floor.GetInteractiveComponent<SurfaceComponent>().GetAttachedDestination(worldSpaceTarget);
                destination = GetUIPositionFromWorldPosition(destination, WORLD_POSITION_TO_UI_Z_OFFSET);
                float movementDuration = GetMovementDuration(HINT_SEQUENCE_MAX_MOVEMENT_DURATION, trayItemCopy.VisualContainer.transform.position, destination);
                // The hand is parented to the copy's visual, so it rides along with no move tween
                // of its own.
                m_HintHandContainer.transform.parent = trayItemCopy.VisualContainer.transform;
                m_HintHandContainer.position = trayItemCopy.transform.position;
                // The fade-in, the move and the shrink to 0.75 all start together. The move and
                // shrink last the computed duration. A 0.5 s pause then overlaps the fade-out.
                m_HintSequence
                    .Append(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_START_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                    .Join(trayItemCopy.VisualContainer.transform.DOMove(destination, movementDuration).SetEase(Ease.OutCubic))
                    .Join(trayItemCopy.VisualContainer.transform.DOScale(trayItemCopy.VisualContainer.transform.localScale * CHARACTER_SCALE_DOWN, movementDuration).SetEase(Ease.InQuad))
                    .AppendInterval(HINT_SEQUENCE_SHORT_INTERVAL)
                    .Join(DOTween.ToAlpha(() => m_HintHand.color, x => m_HintHand.color = x, HAND_HINT_END_TRANSPARENCY, HAND_HINT_TRANSPARENCY_DURATION))
                    .OnComplete(() =>
                    {
                        // The scale is restored and the hand is parented back before the copy is
                        // destroyed. Destroying the copy would otherwise also destroy the hand
                        // container, which is its child.
                        trayItemCopy.VisualContainer.transform.localScale = trayItemCopy.VisualContainer.transform.localScale / CHARACTER_SCALE_DOWN;
                        m_HintHandContainer.transform.parent = this.transform;
                        Destroy(trayItemCopy.gameObject);
                    });

                return true;
            }
        }

        return false;
    }

    private List<BDHScrollDataItem.RowItemInfo> GetVisibleTrayDataItems()
    {
        List<BDHScrollDataItem.RowItemInfo> visibleDataItems = new List<BDHScrollDataItem.RowItemInfo>();

        // Without a current tray or scroll controller, the list stays empty and every routine
        // returns false.
        if (GameServices.Instance.UIService.TrayHandler.CurrentTray != null &&
            GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController != null)
        {
            var dataItems = GameServices.Instance.UIService.TrayHandler.CurrentTray.BDHScrollItemController.GetVisibleDataItems();
            for (int n = 0; n < dataItems.Count; ++n)
            {
                BDHScrollDataItem scrollDataItem = dataItems[n];
                for (int r = 0; r < scrollDataItem.RowItemInfoList.Count; ++r)
                {
                    BDHScrollDataItem.RowItemInfo itemInfo = scrollDataItem.RowItemInfoList[r];

                    // Only rows with an ItemDataHolder are kept, because sorting and copying both
                    // need its transform.
                    if (itemInfo.ItemDataHolder != null)
                    {
                        visibleDataItems.Add(itemInfo);
                    }
                }
            }

            // Nearest to m_SortPosition first, which decides which item each routine tries first.
            visibleDataItems.Sort((a, b) => (a.ItemDataHolder.transform.position - m_SortPosition).sqrMagnitude.CompareTo((b.ItemDataHolder.transform.position - m_SortPosition).sqrMagnitude));
        }

        return visibleDataItems;
    }

    private ItemDataHolder GetTrayItemCopy(BDHScrollDataItem.RowItemInfo itemInfo, bool hideHolderSprite = true)
    {
        ItemDataHolder trayItem = itemInfo.ItemDataHolder;
        // The copy is placed under the current view. The calling sequence's OnComplete is
        // responsible for destroying it.
        ItemDataHolder trayItemCopy = Instantiate<ItemDataHolder>(trayItem, FlowManager.Instance.CurrentView.transform);
        // The holder sprite is hidden unless the caller asks to keep it. The number sprite is
        // always hidden.
        if (hideHolderSprite == true && trayItemCopy.IconHolderSprite != null)
        {
            trayItemCopy.IconHolderSprite.gameObject.SetActive(false);
        }
        if (trayItemCopy.NumberedSprite != null)
        {
            trayItemCopy.NumberedSprite.gameObject.SetActive(false);
        }
        // The copy is offset by -100 on z from the original and otherwise matches its position.
        trayItemCopy.transform.position = new Vector3(trayItem.transform.position.x, trayItem.transform.position.y, trayItem.transform.position.z + TRAY_ITEM_COPY_Z_OFFSET);

        return trayItemCopy;
    }

    private Vector3 GetWorldSpaceTarget(float screenWidthDivider, float screenHeightDivider)
    {
        // For example, dividers 3 and 2 on a 1920x1080 screen give (640, 540).
        float screenXTarget = Screen.width / screenWidthDivider;
        float screenYTarget = Screen.height / screenHeightDivider;
        Vector3 worldSpaceTarget = Vector3.zero;

        // The method returns worldSpaceTarget, which starts at Vector3.zero, for either result of
        // the helper. Callers therefore always get a point, even when the helper reports no hit.
        if (PhysicsHelper.GetWorldPositionFromScreenPosition(ref worldSpaceTarget, screenXTarget, screenYTarget, LayerMask.NameToLayer("Interactable")) == true)
        {
            return worldSpaceTarget;
        }
        else
        {
            return worldSpaceTarget;
        }
    }

    private List<InteractiveObject> GetValidInteractiveObjects(Predicate<InteractiveObject> validationPredicate)
    {
        // Every call clears and refills the same list. Callers that need the result to survive
        // another query must copy it.
        m_ValidInteractiveObjects.Clear();

        // An explicit target that passes the predicate is the only candidate. A target that fails
        // the predicate falls back to the full frustum search.
        if (m_InteractiveObjectTarget != null && validationPredicate(m_InteractiveObjectTarget) == true)
        {
            m_ValidInteractiveObjects.Add(m_InteractiveObjectTarget);
            return m_ValidInteractiveObjects;
        }

        List<InteractiveObject> validSurfaces = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectsInCameraFrustrum();
        for (int n = 0; n < validSurfaces.Count; ++n)
        {
            InteractiveObject i = validSurfaces[n];
            if (validationPredicate(i) == true)
            {
                m_ValidInteractiveObjects.Add(i);
            }
        }

        return m_ValidInteractiveObjects;
    }

    private Vector3 GetUIPositionFromWorldPosition(Vector3 worldPosition, float depthZ)
    {
        Camera guiCamera = CameraManager.Instance.GUICamera;
        Camera gameSceneCamera = CameraManager.Instance["GameSceneCamera"];
        // Projects the world point to screen with the game camera, then unprojects that pixel with
        // the GUI camera. The screen z measured from the game camera is used as the GUI depth.
        Vector3 tempDestination = guiCamera.ScreenToWorldPoint(gameSceneCamera.WorldToScreenPoint(worldPosition));

        // The z from that conversion is replaced by the depth the caller passes in.
        return new Vector3(tempDestination.x, tempDestination.y, depthZ);
    }

    private void OnFurnitureHintMoving(FurnitureComponent hintFurnitureComponent, FurnitureComponent furnitureComponent, GameObject hintObject, Bounds targetBounds)
    {
        // The overlap test runs in screen space against the target's bounds.
        if (IsHintIntersectingWithTarget(hintObject, targetBounds) == true)
        {
            furnitureComponent.StopColorLerp();
            furnitureComponent.ProcessFurnitureInteraction(hintFurnitureComponent, GameEnums.eActionType.DRAG_OVER);
            // The copy's visual is hidden so only the preview on the target shows.
            hintObject.SetActive(false);
            // Removing the update callback makes the interaction run only once per sequence.
            m_HintSequence.OnUpdate(null);
        }
    }

    private void OnPaintableHintMoving(PainterComponent hintPainter, PaintableComponent paintableComponent, GameObject hintObject, Bounds targetBounds)
    {
        if (IsHintIntersectingWithTarget(hintObject, targetBounds) == true)
        {
            paintableComponent.ProcessPainting(hintPainter, GameEnums.eActionType.DRAG_OVER);
            // Removing the update callback makes the painting run only once from this path.
            m_HintSequence.OnUpdate(null);
        }
    }

    private bool IsHintIntersectingWithTarget(GameObject hintObject, Bounds targetBounds)
    {
        // The hint's GUI position goes back to a screen pixel, and a ray from the game camera
        // through that pixel is tested against the target's axis-aligned bounds. The test asks
        // whether the hint appears over the target, not whether the two overlap in 3D.
        Vector3 screenPosition = CameraManager.Instance.GUICamera.WorldToScreenPoint(hintObject.transform.position);
        Ray ray = CameraManager.Instance["GameSceneCamera"].ScreenPointToRay(screenPosition);

        return targetBounds.IntersectRay(ray);
    }

    private float GetMovementDuration(float maxDuration, Vector3 startPositionUI, Vector3 destinationUI)
    {
        // Both positions are GUI-space points. The z values WorldToScreenPoint returns are
        // included in the distance.
        Vector3 startPos = CameraManager.Instance.GUICamera.WorldToScreenPoint(startPositionUI);
        Vector3 endPos = CameraManager.Instance.GUICamera.WorldToScreenPoint(destinationUI);
        float distance = Vector3.Distance(startPos, endPos);
        // The screen diagonal, for example about 2203 pixels on 1920x1080.
        float maxDistance = Vector3.Distance(Vector3.zero, new Vector3(Screen.width, Screen.height, 0));

        // Duration is the fraction of the diagonal times the maximum: 1101 of 2203 pixels with a 3
        // s maximum gives about 1.5 s. Zero distance gives zero, and a distance longer than the
        // diagonal gives more than the maximum.
        return (distance / maxDistance) * maxDuration;
    }
}
