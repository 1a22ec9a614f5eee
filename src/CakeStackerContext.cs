/*
 * Holds the shared state of the cake machine: plate, nozzle, anchors, the list of stages, and the
 * style used for the current run of layers. Taps arrive at OnTap and are passed to the current
 * CakeLayerState; attach and detach callbacks on the plate's stack then move the plate and pick
 * the stage again from what is on it. Init must run before taps, because it records the plate's
 * rest position, computes the per-layer plate step that is shared with the stages, and registers
 * the callbacks. Layer styles are picked at random and change every MAX_CAKE_IN_A_ROW layers.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System.Linq;

public class CakeStackerContext : ProcessorBaseContext
{
    public class CakeLayer
    {
        public string m_LayerTypePrefix;
        public string m_CrownTypePrefix;

        public CakeLayer(string layerType, string crownType)
        {
            m_LayerTypePrefix = layerType;
            m_CrownTypePrefix = crownType;
        }
    }

    /// <summary>
    /// The number of layers the plate can hold; it sets the plate step and forces the final stage.
    /// </summary>
    private const int CAKE_MAX_STACK = 5;
    private const float PLATE_ANIMATION_DURATION = 0.3f;
    /// <summary>
    /// Box colliders on stacked cakes are multiplied by these factors while attached and divided by
    /// them on detach, so both pairs of steps must use the same values.
    /// </summary>
    private const float CAKE_COLLIDER_SCALE_UP_Y = 4f;
    private const float CAKE_COLLIDER_SCALE_UP = 2f;
    private const int MAX_CAKE_IN_A_ROW = 3;

    [SerializeField]
    protected Transform m_CakePlate;

    public Transform CakePlate
    {
        get { return m_CakePlate; }
    }

    [SerializeField]
    protected Transform m_CakeNozzle;

    public Transform CakeNozzle
    {
        get { return m_CakeNozzle; }
    }

    [SerializeField]
    protected Transform m_CakeBottomAnchor;

    [SerializeField]
    protected Transform m_CakeSpawnAnchor;

    public Transform CakeSpawnAnchor
    {
        get { return m_CakeSpawnAnchor; }
    }

    [SerializeField]
    protected StackableComponent m_PlateStackableComponent;

    public StackableComponent PlateStackableComponent
    {
        get { return m_PlateStackableComponent; }
    }

    [SerializeField]
    protected List<string> m_LayerTypePrefixList;

    [SerializeField]
    protected List<string> m_CrownTypePrefixList;

    private CakeLayer m_CurrentCakeLayer;

    private Tweener m_PlateTweener;

    public Tweener PlateTweener
    {
        get { return m_PlateTweener; }
        set { m_PlateTweener = value; }
    }

    private Vector3 m_DefaultPlatePosition;
    private Vector3 m_PlateOffset;
    /// <summary>
    /// Counts the layers printed with m_CurrentCakeLayer; GetLayerStyle resets it.
    /// </summary>
    private int m_LayerCount;
    /// <summary>
    /// The last picked prefixes, kept so the next style avoids them.
    /// </summary>
    private string m_LastLayer;
    private string m_LastCrown;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // need to unregister these due to auto serialize
        m_PlateStackableComponent.m_OnDetached = null;
        m_PlateStackableComponent.m_OnAttached = null;
    }

    public override void Init()
    {
        // The rest position is local, and UpdatePlatePosition moves the plate down from it.
        m_DefaultPlatePosition = m_CakePlate.localPosition;
        m_LayerCount = 0;
        SetPlateOffsets();

        // put on attached and detached callbacks
        SetupCallbacks(m_PlateStackableComponent, OnCakeAttached, OnCakeDetached);

        base.Init();
    }

    public void OnTap()
    {
        // From idle the machine first advances to the first print stage, so the same tap also
        // prints.
        if (CurrentState.StateId == eProcessorStateID.IDLE)
        {
            TriggerNextState();
        }

        (CurrentState as CakeLayerState).OnTap();
    }

    public void TriggerNextState()
    {
        if (m_CurrentState != null)
        {
            SetCurrentState(CurrentState.GetNextStateId());
        }
    }

    public void ResetLayerCount()
    {
        m_LayerCount = 0;
    }

    public CakeLayer GetLayerStyle()
    {
        // Checks if this is the first cake layer or this is third cake layer
        if (m_LayerCount == 0 || m_LayerCount >= MAX_CAKE_IN_A_ROW)
        {
            CreateLayerStyle();

            // reset count
            ResetLayerCount();
        }
        m_LayerCount++;

        return m_CurrentCakeLayer;
    }

    public Tweener UpdatePlatePosition()
    {
        int pileCount = GetCakeCount();

        // Example: with a step of (0, 0.2, 0) and 3 cakes, the plate moves to its rest position
        // minus (0, 0.6, 0) over 0.3 s.
        m_PlateTweener = m_CakePlate.DOLocalMove(m_DefaultPlatePosition - (m_PlateOffset * pileCount), PLATE_ANIMATION_DURATION);

        return m_PlateTweener;
    }

    private void CreateLayerStyle()
    {
        List<string> layerTypes = new List<string>(m_LayerTypePrefixList);
        List<string> crownTypes = new List<string>(m_CrownTypePrefixList);

        // Removing the previous pick from the copies keeps the next style from repeating it when
        // other entries remain.
        layerTypes.Remove(m_LastLayer);
        crownTypes.Remove(m_LastCrown);

        // The integer Random.Range excludes its upper bound, so the index stays inside the list.
        m_LastLayer = layerTypes[UnityEngine.Random.Range(0, layerTypes.Count)];
        m_LastCrown = crownTypes[UnityEngine.Random.Range(0, crownTypes.Count)];

        m_CurrentCakeLayer = new CakeLayer(m_LastLayer, m_LastCrown);

        layerTypes.Clear();
        crownTypes.Clear();
    }

    private void SetupCallbacks(StackableComponent stackable, Action<UnityEngine.Transform, InteractiveObject> OnAttach = null, Action<Transform, InteractiveObject> OnDetach = null)
    {
        // Calling with no delegates sets them all to null, which is how a detached subtree is
        // unhooked.
        stackable.m_OnAttached = OnAttach;
        stackable.m_OnDetached = OnDetach;

        // put on attached and detached callbacks
        foreach (StackableComponent stackable_ in stackable.GetAllChildrenStackable(true))
        {
            stackable_.m_OnAttached = OnAttach;
            stackable_.m_OnDetached = OnDetach;
        }
    }

    private void OnCakeDetached(Transform detachedTransform, InteractiveObject detachedInteractiveObject)
    {
        // update plate
        UpdatePlatePosition();

        // need to update stage of the context
        UpdateCurrentState();

        // scale down box colliders due to unstacking 
        StackableComponent stackable_ = detachedInteractiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackable_ != null)
        {
            foreach (StackableComponent stackable in stackable_.GetAllChildrenStackable(true))
            {
                // we need to revert box collider size for cakes
                BoxCollider boxCollider = (BoxCollider)stackable.InteractiveObject.Collider;
                // Reverses the attach scaling: for example (2, 2, 2) becomes (1, 0.5, 1).
                boxCollider.size = new Vector3(boxCollider.size.x / CAKE_COLLIDER_SCALE_UP, boxCollider.size.y / CAKE_COLLIDER_SCALE_UP_Y, boxCollider.size.z / CAKE_COLLIDER_SCALE_UP);
            }
        }

        // unregister these callbacks to-be-used objects in system
        SetupCallbacks(detachedInteractiveObject.GetInteractiveComponent<StackableComponent>());
    }

    private void OnCakeAttached(Transform attachedTransform, InteractiveObject attachedInteractiveObject)
    {
        // update plate
        UpdatePlatePosition();

        // need to update stage of the context
        UpdateCurrentState();

        // need to scale up box colliders due to stacking having box colliders half
        StackableComponent stackable_ = attachedInteractiveObject.GetInteractiveComponent<StackableComponent>();

        if (stackable_ != null)
        {
            foreach (StackableComponent stackable in stackable_.GetAllChildrenStackable(true))
            {
                // we need to scale up the box colliders which has half size for easy put-attach
                BoxCollider boxCollider = (BoxCollider)stackable.InteractiveObject.Collider;

                // Example: a collider of size (1, 0.5, 1) becomes (2, 2, 2). The cast assumes each
                // stacked item has a BoxCollider.
                boxCollider.size = new Vector3(boxCollider.size.x * CAKE_COLLIDER_SCALE_UP, boxCollider.size.y * CAKE_COLLIDER_SCALE_UP_Y, boxCollider.size.z * CAKE_COLLIDER_SCALE_UP);

            }
        }

        // register these callbacks to-be-used objects in system
        SetupCallbacks(attachedInteractiveObject.GetInteractiveComponent<StackableComponent>(), OnCakeAttached, OnCakeDetached);
    }


    private void UpdateCurrentState()
    {
        int cakeCount = GetCakeCount();

        // Plate is now empty
        if (cakeCount <= 0)
        {
            // An empty plate returns the machine to idle, so the next tap starts from the first
            // stage again.
            SetCurrentState(eProcessorStateID.IDLE);
        }

        // Gather the Last cake layer 
        else
        {
            // The top layer's name decides which stage comes next.
            StackableComponent topStackableComponent = m_PlateStackableComponent.GetAllItemsInStack(true).Last();
            CakeLayerState cakeLayerState = GetCakeLayerState(topStackableComponent);

            // Early out if null
            if (cakeLayerState == null)
            {
                return;
            }

            // Forcefully change to third state
            if (cakeCount >= CAKE_MAX_STACK || cakeLayerState is ThirdCakeLayerState)
            {
                // Make it finish size cake ready for next cycle
                ThirdCakeLayerState thirdCakeLayerState = m_States.Last() as ThirdCakeLayerState;
                SetCurrentState(thirdCakeLayerState.StateId);
                thirdCakeLayerState.CakeLayerSpawned = true;
            }

            // Normal cycle
            else
            {
                // Example: a top layer named with "_CakeLayer02" maps to the second stage, and the
                // machine moves to that stage's next state.
                SetCurrentState(cakeLayerState.NextStateID);
            }
        }
    }

    private int GetCakeCount()
    {
        //plate should always be counted
        return m_PlateStackableComponent.GetAllItemsInStack(false).Count - 1;
    }

    // Set the offsets based on our cake size
    private void SetPlateOffsets()
    {
        // Example: a plate 1.0 above the bottom anchor gives a step of 0.2 per layer.
        float gridUnitY = m_CakePlate.transform.position.y - m_CakeBottomAnchor.transform.position.y;
        gridUnitY /= CAKE_MAX_STACK;

        m_PlateOffset = new Vector3(0f, gridUnitY, 0f);

        for (int i = 0; i < m_States.Count; i++)
        {
            CakeLayerState state = m_States[i] as CakeLayerState;
            if (state != null)
            {
                state.PlateOffset = m_PlateOffset;
            }
        }
    }

    // This function returns the cake associated with the stackable component.
    private CakeLayerState GetCakeLayerState(StackableComponent topStackableComponent)
    {
        for (int i = 0; i < m_States.Count; i++)
        {
            CakeLayerState state = m_States[i] as CakeLayerState;
            if (state != null)
            {
                // Returns the first stage in m_States whose suffix appears in the object's name,
                // so the order of the list decides which stage matches.
                if (topStackableComponent.InteractiveObject.gameObject.name.Contains(state.GetLayerSuffix()))
                {
                    return state;
                }
            }
        }

        return null;
    }
}
