/*
 * Models a sink that takes dirty items dropped on it, hides them in a pile, and washes them one at
 * a time on a timer, moving each washed item to a clean spot. It also fills liquid containers
 * while the faucet pours, and runs a separate timed hand wash. IsTransformationPossible decides
 * whether a drop is accepted and ProcessTransformation adds the items through AddDishPiece.
 * StartDishWashing then loops through WashNextObject and OnDishWashTimerDone until the pile is
 * empty. The dirty count picks one of three foam and particle tiers. Initialize must run before
 * washing: it wires the timer callbacks, caches the VFX and faucet components, and subscribes
 * ResetSink to restocking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class KitchenSinkComponent : TransformationComponent
{
    #region CONST_VAR
    
    /// <summary>
    /// Each dirty item holds the dish timer this long, so a full pile of 10 takes about 20 seconds
    /// of timer time.
    /// </summary>
    protected const float SINGLE_OBJECT_WASH_DURATION = 2f;
    /// <summary>
    /// A hand wash always runs this fixed length unless StopHandWashing ends it early.
    /// </summary>
    protected const float HAND_WASH_DURATION = 5f;
    
    /// <summary>
    /// Cap on hidden dirty items. IsTransformationPossible rejects drops that would push the pile
    /// past it.
    /// </summary>
    protected const int MAX_OBJECTS = 10;
    protected const float TWEEN_DURATION = 1f;
    
    /// <summary>
    /// These three values are both keys into m_VFXDict and thresholds in AdjustDirtyPileVisual:
    /// above 6 uses HIGH, above 2 MID, above 0 LOW. For example, 4 dirty items select MID.
    /// </summary>
    protected const int LOW_OBJECTS_VFX = 0;
    protected const int MID_OBJECTS_VFX = 2;
    protected const int HIGH_OBJECTS_VFX = 6;

    /// <summary>
    /// Settings for one tier: the target scale for m_SinkContent, plus start size multipliers for
    /// the steam and bubble particles.
    /// </summary>
    protected struct VFXStruct
    {
        public Vector3 m_FoamScale;
        public float m_SteamScale;
        public float m_BubblesScale;
        public VFXStruct(Vector3 foamScale, float steamScale, float bubblesScale)
        {
            m_FoamScale = foamScale;
            m_SteamScale = steamScale;
            m_BubblesScale = bubblesScale;
        }
    }
    
    #endregion
    
    #region VARIABLES

    [SerializeField]
    protected Transform m_SinkContent;
    [SerializeField]
    protected Transform m_CleanGlassesAnchor;
    [SerializeField]
    protected Transform m_CleanOthersAnchor;
    [SerializeField]
    protected ParticleSystem m_BubblesParticleSystem;
    [SerializeField]
    protected ParticleSystem m_SteamParticleSystem;
    [SerializeField]
    protected ParticleSystem m_WaterSplashParticleSystem;
    [SerializeField]
    protected Color m_FillGlassColor;
    /// <summary>
    /// Hidden dirty items in the order they were added. Washing takes from the end, so the last
    /// item added is washed first.
    /// </summary>
    protected List<InteractiveObject> m_DirtyInteractiveObjects;
    /// <summary>
    /// Holds the last stack that was queried. Both IsTransformationPossible and
    /// ProcessTransformation overwrite it.
    /// </summary>
    protected List<StackableComponent> m_AllItemsInStack;
    protected VFXComponent m_VFXComponent;
    protected FaucetLiquidPourerComponent m_LiquidPourerComponent;

    /// <summary>
    /// At most one resize tween is kept. KillTweens ends it before a new one replaces it.
    /// </summary>
    protected Tweener m_ResizeTween;

    protected Action m_OnDishWashingDone;
    /// <summary>
    /// Public field, called with the sink's position each time the next dish starts washing.
    /// </summary>
    public Action<Vector3> m_OnWashNextDish;
    protected Action m_OnHandWashDone;

    /// <summary>
    /// Set by StartDishWashing and cleared when the pile empties or washing stops. While it is set,
    /// every drop is refused.
    /// </summary>
    protected bool m_IsWashing;
    protected Timer m_DishWashTimer;
    protected Timer m_HandWashTimer;

    protected Dictionary<int, VFXStruct> m_VFXDict;

    #endregion
    
    #region FUNCTIONS

    public KitchenSinkComponent()
    {
        m_DirtyInteractiveObjects = new List<InteractiveObject>();
        m_DishWashTimer = new Timer(SINGLE_OBJECT_WASH_DURATION, false);
        m_HandWashTimer = new Timer(HAND_WASH_DURATION, false);

        // Builds the three tiers keyed by the tier constants, so SetVFX can only look up those
        // three keys.
        Dictionary<int, VFXStruct> updatedVFXDict = new Dictionary<int, VFXStruct>();
        updatedVFXDict.Add(LOW_OBJECTS_VFX, new VFXStruct(new Vector3(1f, 0.65f , 1f), 0.25f, 0.1f));
        updatedVFXDict.Add(MID_OBJECTS_VFX, new VFXStruct(new Vector3(1f, 0.75f, 1f), 0.50f, 0.25f));
        updatedVFXDict.Add(HIGH_OBJECTS_VFX, new VFXStruct(new Vector3(1f, 1f, 1f), 0.75f, 0.30f));

        m_VFXDict = updatedVFXDict;
    }
    
    public bool ContainsDirtyDishes
    {
        get { return m_DirtyInteractiveObjects.Count > 0; }
    }

    /// <summary>
    /// The timers only move forward when ticked here, so their completion callbacks fire from
    /// inside this Update.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        
        m_DishWashTimer.Update();
        m_HandWashTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnDishWashingDone = null;
        m_OnWashNextDish = null;

        m_DirtyInteractiveObjects.Clear();
        m_DirtyInteractiveObjects = null;

        // Unsubscribes under the same guard used for the subscription in Initialize.
        if (!GameServices.IsInstanceNull && GameServices.Instance.RestockingService != null)
        {
            GameServices.Instance.RestockingService.OnRestockingStarted -= ResetSink;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        
        // Content starts with zero height, which shows an empty sink.
        m_SinkContent.localScale = new Vector3(1f, 0f, 1f);

        m_DishWashTimer.IsHandlingPauseManager = true;
        // Dish timer completion drives the wash loop. Hand wash completion goes to its own
        // handler.
        m_DishWashTimer.m_OnDone = OnDishWashTimerDone;

        m_HandWashTimer.IsHandlingPauseManager = true;
        m_HandWashTimer.m_OnDone = OnHandWashTimerDone;

        m_VFXComponent = InteractiveObject.GetInteractiveComponent<VFXComponent>();
        // Both cached components are used directly by the washing and visual methods, with no null
        // check there.
        m_LiquidPourerComponent = InteractiveObject.GetInteractiveComponent<FaucetLiquidPourerComponent>();

        //Just to make sure that at the end of the day nothing is being washed in the sink and the content is empty.
        //So that at the start of the next day nothing bad happens.
        if (!GameServices.IsInstanceNull && GameServices.Instance.RestockingService != null)
        {
            GameServices.Instance.RestockingService.OnRestockingStarted += ResetSink;
        }            
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);
        
        if (!GameServices.IsInstanceNull && GameServices.Instance.RestockingService != null)
        {
            GameServices.Instance.RestockingService.OnRestockingStarted -= ResetSink;
        }

        // Every hidden dirty item is destroyed along with the sink, marked as started by the
        // player.
        for (int i = 0; i < m_DirtyInteractiveObjects.Count; i++)
        {
            InteractiveObject inter = m_DirtyInteractiveObjects[i];
            inter.DidPlayerInitiateDestruction = true;
            inter.StartDestruction(false);
        }
        
        m_DirtyInteractiveObjects.Clear();
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent,
        GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        if (base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck))
        {
            // While a dish wash is running, everything is refused, including faucet fills.
            if (m_IsWashing)
            {
                return false;
            }

            // A liquid container is accepted for filling while the faucet pours, with no pile size
            // check.
            if (otherTransformationComponent is LiquidContainerTransformationComponent)
            {
                FaucetLiquidPourerComponent faucetLiquidPourerComponent = InteractiveObject.GetInteractiveComponent<FaucetLiquidPourerComponent>();
                if (faucetLiquidPourerComponent != null && faucetLiquidPourerComponent.IsPouring)
                {
                    return true;
                }
            }
            
            bool checkTransformPossible = false;
            
            StackableComponent stackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
            if (stackableComponent != null)
            {
                checkTransformPossible = true;
                m_AllItemsInStack = stackableComponent.GetAllItemsInStack(false);
                
                // Stack size plus current pile must not exceed 10. For example, 7 dirty plus a
                // stack of 4 is 11 and is refused, while 6 plus 4 is 10 and goes on.
                if (m_AllItemsInStack.Count + m_DirtyInteractiveObjects.Count > MAX_OBJECTS)
                {
                    return false;
                }

                for (int i = 0; i < m_AllItemsInStack.Count; i++)
                {
                    StackableComponent stack = m_AllItemsInStack[i];
                    TransformationComponent transformationComponent = stack.InteractiveObject.GetInteractiveComponent<TransformationComponent>();

                    if (transformationComponent == null)
                    {
                        return false;
                    }
                    
                    // Each stacked item is checked with the base rules only, not this override. A
                    // single item the base refuses rejects the whole stack.
                    if (!base.IsTransformationPossible(transformationComponent, actionType, isReflectedCheck))
                    {
                        return false;
                    }
                }
            }
            else
            {
                checkTransformPossible = true;
            }

            if (checkTransformPossible)
            {
                // Last guard: the pile must have room for at least one more. After the stack check
                // above, 6 dirty with a stack of 4 still passes because 6 < 10.
                if (m_DirtyInteractiveObjects.Count < MAX_OBJECTS)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent,
        GameEnums.eActionType actionType, Transform outputAnchor = null)
    {
        // Action NONE is used only for filling from the faucet. It never adds anything to the
        // pile, even when nothing is poured.
        if (actionType == GameEnums.eActionType.NONE)
        {
            LiquidContainerTransformationComponent liquidContainerTransformationComponent = otherTransformationComponent as LiquidContainerTransformationComponent;
            if (liquidContainerTransformationComponent != null)
            {
                FaucetLiquidPourerComponent faucetLiquidPourerComponent = InteractiveObject.GetInteractiveComponent<FaucetLiquidPourerComponent>();
                if (faucetLiquidPourerComponent != null && faucetLiquidPourerComponent.IsPouring)
                {
                    liquidContainerTransformationComponent.Fill(m_FillGlassColor, false);
                    return; //dont want to wash this!
                }
            }
            return;
        }

        // For a stack, each item is added on its own, but only if it has transformation data for
        // this action. Items without it stay where they are.
        StackableComponent stackableComponent = otherTransformationComponent.InteractiveObject.GetInteractiveComponent<StackableComponent>();
        if (stackableComponent != null)
        {
            m_AllItemsInStack = stackableComponent.GetAllItemsInStack(false);
            for (int i = 0; i < m_AllItemsInStack.Count; i++)
            {
                TransformationComponent transformationComponent = m_AllItemsInStack[i].InteractiveObject.GetInteractiveComponent<TransformationComponent>();
                if (transformationComponent != null)
                {
                    TransformationData transformationData = GetTransformationData(transformationComponent, actionType, false, false);
                    if (transformationData != null)
                    {
                        AddDishPiece(m_AllItemsInStack[i].InteractiveObject);
                    }
                }
            }
        }
        else
        {
            TransformationData transformationData = GetTransformationData(otherTransformationComponent, actionType, false, false);
            if (transformationData != null)
            {
                AddDishPiece(otherTransformationComponent.InteractiveObject);
            }
        }
    }

    /// <summary>
    /// Hand washing is separate from dish washing: it leaves m_IsWashing untouched and uses its own
    /// timer.
    /// </summary>
    public void StartHandWashing()
    {
        m_LiquidPourerComponent.Pour();
        m_HandWashTimer.Start();
    }
    public void StopHandWashing()
    {
        m_LiquidPourerComponent.Stop();
        m_HandWashTimer.Stop();
    }
    /// <summary>
    /// The flag is set before WashNextObject. With an empty pile, that call clears it again at once
    /// and fires the done callback.
    /// </summary>
    public void StartDishWashing()
    {
        m_IsWashing = true;
        m_LiquidPourerComponent.Pour();
        WashNextObject();
    }
    /// <summary>
    /// Stopping the timer leaves the current dish in the list, so a later StartDishWashing washes
    /// it again from the start of its timer.
    /// </summary>
    public void StopDishWashing()
    {
        m_IsWashing = false;
        m_LiquidPourerComponent.Stop();
        m_DishWashTimer.Stop();
    }
    public void RegisterToOnDishWashingDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnDishWashingDone += action;
        }
    }
    public void UnregisterToOnDishWashingDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnDishWashingDone -= action;
        }
    }
    public void RegisterToOnHandWashingDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnHandWashDone += action;
        }
    }
    public void UnregisterToOnHandWashingDoneAction(Action action)
    {
        if (action != null)
        {
            m_OnHandWashDone -= action;
        }
    }

    /// <summary>
    /// Liquid and stains are removed as soon as the item goes in, so it is already clean when it
    /// reappears. The item is then hidden and parented under the sink.
    /// </summary>
    protected void AddDishPiece(InteractiveObject interactiveObject)
    {
        m_DirtyInteractiveObjects.Add(interactiveObject);

        LiquidContainerTransformationComponent liquidContainerTransformationComponent = interactiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();
        if (liquidContainerTransformationComponent != null)
        {
            liquidContainerTransformationComponent.ConsumeAll(0f);
        }

        StainGroupComponent stainGroupComponent = interactiveObject.GetInteractiveComponent<StainGroupComponent>();
        if (stainGroupComponent != null)
        {
            stainGroupComponent.RemoveAllStains();
        }
        
        interactiveObject.gameObject.SetActive(false);
        
        AdjustDirtyPileVisual();
        m_WaterSplashParticleSystem.Play();
        interactiveObject.transform.parent = transform;
    }
        
    /// <summary>
    /// Either starts the timer for the next dish and notifies listeners, or ends washing, stops the
    /// faucet and fires the done callback.
    /// </summary>
    protected void WashNextObject()
    {
        if (m_DirtyInteractiveObjects.Count > 0)
        {
            m_DishWashTimer.Start();
            if (m_OnWashNextDish != null)
            {
                m_OnWashNextDish(InteractiveObject.transform.position);
            }
        }
        else
        {
            m_IsWashing = false;
            m_LiquidPourerComponent.Stop();
            if (m_OnDishWashingDone != null)
            {
                m_OnDishWashingDone();
            }
        }
    }

    protected void OnHandWashTimerDone()
    {
        m_HandWashTimer.Stop();
        m_LiquidPourerComponent.Stop();
        if (m_OnHandWashDone != null)
        {
            m_OnHandWashDone();            
        }
    }

    protected void OnDishWashTimerDone()
    {
        // Takes the last-added item, removes it from the pile and moves it out before the visuals
        // are updated for the new count.
        if (m_DirtyInteractiveObjects.Count > 0 && m_DirtyInteractiveObjects[m_DirtyInteractiveObjects.Count - 1] != null)
        {
            InteractiveObject interactiveObject = m_DirtyInteractiveObjects[m_DirtyInteractiveObjects.Count - 1];
            m_DirtyInteractiveObjects.Remove(interactiveObject);
            MoveInteractiveObjectToCleanArea(interactiveObject);
        }
        
        AdjustDirtyPileVisual();
        WashNextObject();
    }

    protected void AdjustDirtyPileVisual()
    {
        int dirtyObjectsCount = m_DirtyInteractiveObjects.Count;
        // The VFX is started again on every update while the pile is not empty. The tier is then
        // picked by the count thresholds.
        if (dirtyObjectsCount > 0)
        {
            m_VFXComponent.PlayVFX();
        }
        if (dirtyObjectsCount > HIGH_OBJECTS_VFX)
        {
            SetVFX(HIGH_OBJECTS_VFX);
        }
        else if (dirtyObjectsCount > MID_OBJECTS_VFX)
        {
            SetVFX(MID_OBJECTS_VFX);
        }
        else if (dirtyObjectsCount > LOW_OBJECTS_VFX)
        {
            SetVFX(LOW_OBJECTS_VFX);
        }
        else
        {
            // With an empty pile, the content flattens back to zero height, effects and faucet
            // stop, and washing is marked as finished.
            KillTweens();
            m_ResizeTween = m_SinkContent.transform.DOScale(new Vector3(1f, 0f, 1f), TWEEN_DURATION);
            m_VFXComponent.StopVFX();
            m_LiquidPourerComponent.Stop();
            m_IsWashing = false;
        }
    }

    protected void SetVFX(int index)
    {
        KillTweens();
        m_ResizeTween = m_SinkContent.transform.DOScale(m_VFXDict[index].m_FoamScale, TWEEN_DURATION);
        
        // MainModule is a struct wrapper over the particle system, so setting its property changes
        // the system itself. The same local is reused for the bubble system.
        ParticleSystem.MainModule main = m_SteamParticleSystem.main;
        main.startSizeMultiplier = m_VFXDict[index].m_SteamScale;
        
        main = m_BubblesParticleSystem.main;
        main.startSizeMultiplier = m_VFXDict[index].m_BubblesScale;
    }

    protected void KillTweens()
    {
        if (m_ResizeTween != null)
        {
            // Kill(false) stops the tween without jumping to its end. The next tween then starts
            // from the current mid-way scale.
            m_ResizeTween.Kill(false);
            m_ResizeTween = null;
        }
    }
    
    protected void MoveInteractiveObjectToCleanArea(InteractiveObject interactiveObject)
    {
        // Plates go back onto the sink's own stack. Every other item is placed at a clean anchor.
        if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.PLATES))
        {
            interactiveObject.gameObject.SetActive(true);
            
            StackableComponent myStackable = InteractiveObject.GetInteractiveComponent<StackableComponent>();
            StackableComponent dirtyStackable = interactiveObject.GetInteractiveComponent<StackableComponent>();

            if (myStackable != null && dirtyStackable != null)
            {
                // The plate is first detached from any stack it was in, so it can be stacked
                // again.
                if (dirtyStackable.ParentStackableComponent != null)
                {
                    dirtyStackable.ParentStackableComponent.UnStackChild(dirtyStackable, false);
                }

                // The plate is stacked onto the last item that GetAllItemsInStack returns for the
                // sink's own stackable.
                myStackable.GetAllItemsInStack(false).Last().StackChild(dirtyStackable, true, 0f, -1, true);
            }
        }
        else
        {
            Transform anchor = GetCleanAnchor(interactiveObject);
            interactiveObject.gameObject.SetActive(true);
            
            interactiveObject.transform.position = anchor.position;
            
            // Non-plate items are handed to the interaction manager as a simulated drag end
            // restricted to vertical movement.
            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(interactiveObject);
        }
    }

    protected Transform GetCleanAnchor(InteractiveObject interactiveObject)
    {
        // Only items with the GLASSES attribute use the glasses anchor. Everything else uses the
        // other anchor.
        if (interactiveObject.Attributes.Contains(GameEnums.eAttributes.GLASSES))
        {
            return m_CleanGlassesAnchor;
        }
        else
        {
            return m_CleanOthersAnchor;
        }
    }

    /// <summary>
    /// Runs when restocking starts. It shows the hidden items again, clears both lists, empties the
    /// visuals and stops washing.
    /// </summary>
    protected void ResetSink()
    {
        if (m_DirtyInteractiveObjects != null)
        {
            for (int i = 0; i < m_DirtyInteractiveObjects.Count; i++)
            {
                if (m_DirtyInteractiveObjects[i] != null)
                {
                    m_DirtyInteractiveObjects[i].gameObject.SetActive(true);
                }
            }
            m_DirtyInteractiveObjects.Clear();            
        }

        if (m_AllItemsInStack != null)
        {
            m_AllItemsInStack.Clear();
        }

        AdjustDirtyPileVisual();
        StopDishWashing();
        // Done subscribers are notified even though the remaining items were not washed.
        m_OnDishWashingDone.SafeInvoke();
    }
    #endregion
}
