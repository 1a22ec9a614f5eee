/*
 * Runs the cooking flow for one cooking tool and, when the static COOKING_UI_ENABLED flag is set,
 * an in-world panel that temporarily holds the tool's ingredients. With the flag off, stacking
 * onto the tool's anchor group calls StartCooking, which checks the heat source or BBQ burner,
 * locks the tool and plays the VFX; OnVFXAnimationDone then unlocks the tool and runs the cooking
 * transformation. With the flag on, a tap or a stack opens the panel: the ingredients move to the
 * panel's anchor group, the tool is hidden, and a timer closes the panel once it leaves the
 * camera; closing moves the ingredients back. LinkReferenceCookingTool must run before Initialize,
 * and UIService tracks which panel is the active one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Class to manage Cooking Interface
/// </summary>
public class CookingInterfaceComponent : BaseInteractiveComponent
{
    #region Constants
    /// <summary>
    /// Read by Initialize, InitializeDelegates, OnDestroy and the loader. It chooses both which
    /// handlers are subscribed and which are removed, so it must keep one value for an instance's
    /// whole lifetime.
    /// </summary>
    public static bool COOKING_UI_ENABLED = false;

    /// <summary>
    /// Factor in UpdateInterfaceVisualScale: scale = distance × 0.0025 × fieldOfView, so a distance
    /// of 4 with a field of view of 60 gives a uniform scale of 0.6.
    /// </summary>
    private const float FIXED_INTERFACE_UI_SIZE = 0.0025f;
    /// <summary>
    /// Seconds between camera-frustum checks while the panel is open.
    /// </summary>
    private const float COOKING_INTERFACE_IN_FRUSTRUM_CHECK_DURATION = 0.5f;
    /// <summary>
    /// Cap on drag-buffer notifications. Past it, HandleOnLoadingDone treats spawning as finished
    /// even if the spawn buffer never empties.
    /// </summary>
    private const int MAX_CALL_COUNTS = 30;
    #endregion

    #region Variables

    #region Cooking Interface Buttons
    /// <summary>
    /// Used without null checks in InitializeUIComponents and OnDestroy, so it must be assigned
    /// whenever the UI mode is on.
    /// </summary>
    [SerializeField]
    [Header("Cooking Interface Buttons")]
    protected UIButton m_CloseButton = null;

    /// <summary>
    /// TryToggleProcessButton shows at most one of this and the mixing button, and both fire
    /// OnProcessCookingButtonFired.
    /// </summary>
    [SerializeField]
    protected UIButton m_ProcessCookingButton = null;

    /// <summary>
    /// Shown instead of the cooking button for tools with the TOOL_NO_HEAT attribute.
    /// </summary>
    [SerializeField]
    protected UIButton m_ProcessMixingButton = null;

    /// <summary>
    /// InterfaceToolSpriteSetup activates the entries whose GameObject name matches the tool's
    /// mapped sprite name and deactivates the rest.
    /// </summary>
    [Header("Cooking Interface Sprite")]
    [SerializeField]
    protected List<GameObject> m_ToolSprites = null;
    #endregion

    /// <summary>
    /// Tool this panel serves, set by LinkReferenceCookingTool. InitializeSystemComponents reads
    /// components from it, so it has to be set first.
    /// </summary>
    protected InteractiveObject m_ReferenceCookingTool = null;

    protected CookingInterfaceLoaderComponent m_CookingInterfaceLoaderComponent = null;
    protected BaseTapComponent m_CookingToolTapComponent = null;
    protected VisualBehaviourComponent m_CookingToolVisualBehaviourComponent = null;
    protected StackableComponent m_CookingToolStackableComponent = null;
    protected InHandSpecificationsComponent m_CookingToolInHandSpecificationsComponent = null;
    protected CookingAnchorGroupStackableComponent m_CookingToolAnchorGroupStackableComponent = null;
    protected CookingVFXComponent m_CookingVFXComponent = null;
    /// <summary>
    /// Anchor group on the panel object itself, which holds the ingredients while the panel is
    /// open. It stays null in the non-UI mode.
    /// </summary>
    protected CookingAnchorGroupStackableComponent m_CookingInterfaceAnchorGroupStackableComponent = null;

    /// <summary>
    /// Stays UNDEFINED when the tier service is missing, and in that case no tool sprite is shown.
    /// </summary>
    private BDHTierSystemService.eFeatureStatus m_FeatureStatus = BDHTierSystemService.eFeatureStatus.UNDEFINED;
    /// <summary>
    /// Incremented on every drag-buffer notification and compared against MAX_CALL_COUNTS.
    /// </summary>
    private int m_CallCounter = 0;
    /// <summary>
    /// Gate for ToggleCookingInterface and TransferIngredientsToInterface; both do nothing until
    /// HandleOnLoadingDone sets it.
    /// </summary>
    private bool m_SpawnBufferDoneLoading = false;
    /// <summary>
    /// Backing delegates for the events below, invoked on open and close and cleared in OnDestroy.
    /// </summary>
    private Action m_OnInterfaceOpened = null;
    private Action m_OnInterfaceClosed = null;
    /// <summary>
    /// OnInFrustrumTimerDone restarts this timer on each expiry, turning it into a check that
    /// repeats every 0.5 seconds while the panel is open.
    /// </summary>
    private Timer m_InFrustrumCheckTimer = new Timer(COOKING_INTERFACE_IN_FRUSTRUM_CHECK_DURATION, false);
    private bool m_IsEnabled = false;
    /// <summary>
    /// Transformation run by TryCooking once the VFX animation finishes.
    /// </summary>
    private CookingTransformationComponent m_ActiveCookingTransformationComponent = null;
    /// <summary>
    /// With CookingProcessDone, forms a small state machine. When started is true and done is
    /// false, StartCooking refuses to run. When both are true, the next StartCooking resets both
    /// flags. Done is set only through its property, by callers.
    /// </summary>
    private bool m_CookingProcessStarted = false;
    private bool m_CookingProcessDone = false;
    /// <summary>
    /// Tool names, compared with CachedFormattedName, that UnlockCookingTool leaves non-draggable.
    /// </summary>
    private List<string> m_NonDraggableCookingTools = new List<string>() { "Mixer" };
    /// <summary>
    /// Scale from the last UpdateInterfaceVisualScale, computed on each open.
    /// </summary>
    private float m_InterfaceUpdatedVisualScale = 0f;
    /// <summary>
    /// BBQ links are made lazily by ToolIsBBQ, cleared by TryUnlinkBBQ, and tracked by
    /// m_BBQIsLinked so they are only subscribed once.
    /// </summary>
    private BBQBurnerContainerTransformationComponent m_BBQBurnerContainerTransformationComponent = null;
    private StackableComponent m_BBQStackableComponent = null;
    private bool m_BBQIsLinked = false;
    #endregion

    #region Properties
    public bool IsEnabled
    {
        get
        {
            return m_IsEnabled;
        }
    }

    public CookingAnchorGroupStackableComponent CookingToolAnchorGroupStackableComponent
    {
        get
        {
            return m_CookingToolAnchorGroupStackableComponent;
        }
    }

    public CookingAnchorGroupStackableComponent CookingInterfaceAnchorGroupStackableComponent
    {
        get
        {
            return m_CookingInterfaceAnchorGroupStackableComponent;
        }
    }

    public InteractiveObject ReferenceCookingTool
    {
        get
        {
            return m_ReferenceCookingTool;
        }
    }

    /// <summary>
    /// Each add first removes the handler, so a handler added twice is still invoked only once per
    /// open.
    /// </summary>
    public event Action OnInterfaceOpened
    {
        add
        {
            m_OnInterfaceOpened -= value;
            m_OnInterfaceOpened += value;
        }
        remove
        {
            m_OnInterfaceOpened -= value;
        }
    }

    /// <summary>
    /// Uses the same de-duplicating add as OnInterfaceOpened.
    /// </summary>
    public event Action OnInterfaceClosed
    {
        add
        {
            m_OnInterfaceClosed -= value;
            m_OnInterfaceClosed += value;
        }
        remove
        {
            m_OnInterfaceClosed -= value;
        }
    }

    public UIButton ProcessCookingButton
    {
        get
        {
            return m_ProcessCookingButton;
        }
    }

    public float InterfaceUpdatedVisualScale
    {
        get
        {
            return m_InterfaceUpdatedVisualScale;
        }
    }

    public bool CookingProcessStarted
    {
        get
        {
            return m_CookingProcessStarted;
        }
        set
        {
            m_CookingProcessStarted = value;
        }
    }

    public bool CookingProcessDone
    {
        get
        {
            return m_CookingProcessDone;
        }
        set
        {
            m_CookingProcessDone = value;
        }
    }
    #endregion

    #region Unity API
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        // Reads the performance tier once; without the services the status stays UNDEFINED.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
        {
            m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
        }
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        // Must tick every frame for the timer to reach its done callback and drive the frustum
        // check.
        m_InFrustrumCheckTimer.Update();
    }

    /// <summary>
    /// OnDestroy is called when the MonoBehaviour will be destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Undoes the tool and VFX subscriptions made in InitializeSystemComponents and
        // InitializeUIComponents.
        if (m_ReferenceCookingTool != null)
        {
            m_ReferenceCookingTool.OnPreDestruction -= OnCookingToolPreDestruction;
        }

        if (m_CookingVFXComponent != null)
        {
            m_CookingVFXComponent.OnAnimationDone -= OnVFXAnimationDone;
        }

        // Branches on the same flag as InitializeDelegates, so only the handler that was actually
        // added is removed.
        if (COOKING_UI_ENABLED)
        {
            if (m_CookingToolTapComponent != null)
            {
                m_CookingToolTapComponent.m_OnTapped -= OpenCookingInterface;
            }

            if (m_CookingToolAnchorGroupStackableComponent != null)
            {
                m_CookingToolAnchorGroupStackableComponent.OnStackChild -= OpenCookingInterface;
            }

            if (m_CookingInterfaceAnchorGroupStackableComponent != null)
            {
                m_CookingInterfaceAnchorGroupStackableComponent.m_OnStackablesChanged -= TryToggleProcessButton;
            }

            // Dereferenced without checks, as in InitializeUIComponents.
            m_CloseButton.ButtonFiredResponse -= CloseCookingInterface;

            m_ProcessCookingButton.ButtonFiredResponse -= OnProcessCookingButtonFired;
            m_ProcessMixingButton.ButtonFiredResponse -= OnProcessCookingButtonFired;

            m_InFrustrumCheckTimer.Stop();
            m_InFrustrumCheckTimer.m_OnDone = null;

            m_OnInterfaceOpened = null;
            m_OnInterfaceClosed = null;

            // Closes whichever panel UIService holds as active, which need not be this one, and
            // then empties that slot.
            if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
            {
                if (GameServices.Instance.UIService.CurrentActiveCookingInterface != null)
                {
                    GameServices.Instance.UIService.CurrentActiveCookingInterface.CloseCookingInterface();
                }

                GameServices.Instance.UIService.SetCurrentActiveCookingInterface(null);
            }
        }
        else
        {
            if (m_CookingToolAnchorGroupStackableComponent != null)
            {
                // In the non-UI mode StartCooking was the stacking handler.
                m_CookingToolAnchorGroupStackableComponent.OnStackChild -= StartCooking;
            }
        }
    }
    #endregion

    #region Custom API

    /// <summary>
    /// This function is used to initialize the interactive component.
    /// </summary>
    /// <param name="interactiveObject">Interactive object.</param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        // The order matters. System components need the linked tool, the delegates need the anchor
        // group found there, and the UI setup needs both.
        base.Initialize(interactiveObject);

        InitializeSystemComponents();
        InitializeDelegates();

        if (COOKING_UI_ENABLED)
        {
            InitializeUIComponents();
        }
    }

    /// <summary>
    /// Checks if can Process
    /// </summary>
    /// <returns></returns>
    public bool OnHeatSourceCheck()
    {
        // In UI mode a no-heat tool always reports false. StartCooking still passes such tools
        // through its own ToolNeedsNoHeat test.
        if (COOKING_UI_ENABLED && ToolNeedsNoHeat())
        {
            return false;
        }

        if (m_CookingToolStackableComponent != null)
        {
            // True only when the base of the stack the tool sits in carries HEAT_SOURCE, for
            // example a pan stacked on a stove whose object has that attribute.
            StackableComponent stackBase = m_CookingToolStackableComponent.GetStackBase(false);
            if (stackBase != null && InteractiveObjectHelper.HasAttribute(stackBase.InteractiveObject, GameEnums.eAttributes.HEAT_SOURCE))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// This function is used to link cooking tool to script.
    /// </summary>
    /// <param name="cookingTool">Interactive Object reference.</param>
    /// <param name="cookingTransformationComponent">Tranformation Component</param>
    public void LinkReferenceCookingTool(InteractiveObject cookingTool, CookingTransformationComponent cookingTransformationComponent)
    {
        m_ReferenceCookingTool = cookingTool;

        m_ActiveCookingTransformationComponent = cookingTransformationComponent;
    }

    /// <summary>
    /// This function is used to toggle the cooking interface on and off.
    /// </summary>
    public void ToggleCookingInterface()
    {
        // Ignored until spawning has settled, or while a character holds the tool.
        if (!m_SpawnBufferDoneLoading || InCharacterHandCheck())
        {
            return;
        }

        // Uses the value from before the flip. Opening (false) hides the tool's visuals, makes the
        // tool non-interactable and shows the panel object; closing reverses all three.
        if (m_CookingToolVisualBehaviourComponent != null)
        {
            m_CookingToolVisualBehaviourComponent.VisualContainer.gameObject.SetActive(m_IsEnabled);
        }

        if (m_ReferenceCookingTool != null)
        {
            m_ReferenceCookingTool.IsInteractable = m_IsEnabled;
        }

        m_InteractiveObject.gameObject.SetActive(!m_IsEnabled);

        m_IsEnabled = !m_IsEnabled;

        if (m_IsEnabled)
        {
            // Rescaled on every open, because the camera distance may have changed since the last
            // one.
            UpdateInterfaceVisualScale();

            TryToggleProcessButton();

            // The frustum check runs only while the panel is open; the closing branch stops it.
            m_InFrustrumCheckTimer.Start();

            if (m_OnInterfaceOpened != null)
            {
                m_OnInterfaceOpened();
            }

            // While the panel is open, dragging over a character or pressing the character or
            // global-access tray buttons closes it.
            RegisterToToggleInterfaceAction();

            // UIService is used here without the null checks made elsewhere.
            GameServices.Instance.UIService.ShowCookbookQuickAccessButton(true);
        }
        else
        {
            m_InFrustrumCheckTimer.Stop();

            if (m_OnInterfaceClosed != null)
            {
                m_OnInterfaceClosed();
            }

            UnregisterToToggleInterfaceActions();


            GameServices.Instance.UIService.ShowCookbookQuickAccessButton(false);
        }
    }

    /// <summary>
    /// Start Cooking Procedures
    /// </summary>
    public void StartCooking()
    {
        // Because && binds tighter than ||, this returns when a process is running and not yet
        // done, or when the stack base is a BBQ whose burner is off. ToolIsBBQ is only evaluated
        // when the first part is false, and it also links the burner, so turning the burner on
        // later re-enters through StartBBQCooking.
        if (m_CookingProcessStarted && !m_CookingProcessDone || (ToolIsBBQ() && !BBQIsTurnedOn()))
        {
            return;
        }

        // A finished process is cleared so that a new one can begin.
        if (m_CookingProcessStarted && m_CookingProcessDone)
        {
            m_CookingProcessStarted = false;
            m_CookingProcessDone = false;
        }

        // Double check to only start when the process did not start yet.
        if (!m_CookingProcessStarted)
        {
            // Needs either a heat source under the tool or a tool that needs no heat.
            if (OnHeatSourceCheck() || ToolNeedsNoHeat())
            {
                // At least one ingredient has to be stacked on the tool.
                if (m_CookingToolAnchorGroupStackableComponent.ChildStackableComponents.Count > 0)
                {
                    // Equivalent to the CookingToolAnchor being absent or having no child
                    // transforms.
                    if (m_CookingToolAnchorGroupStackableComponent.CookingToolAnchor == null || (m_CookingToolAnchorGroupStackableComponent.CookingToolAnchor != null
                        && m_CookingToolAnchorGroupStackableComponent.CookingToolAnchor.childCount == 0))
                    {
                        // Set before the VFX plays. It stays true after cooking until
                        // CookingProcessDone is set externally, and until then further calls are
                        // blocked.
                        m_CookingProcessStarted = true;

                        LockCookingTool();
                        PlayCookingVFXAnimation();
                    }
                }
            }
        }
    }

    #endregion

    #region Class Implementation
    /// <summary>
    /// Initialize System Components
    /// </summary>
    private void InitializeSystemComponents()
    {
        // Requires LinkReferenceCookingTool to have run, since every lookup is made on the
        // reference tool.
        m_CookingInterfaceLoaderComponent = m_ReferenceCookingTool.GetInteractiveComponent<CookingInterfaceLoaderComponent>();

        m_CookingVFXComponent = m_ReferenceCookingTool.GetInteractiveComponent<CookingVFXComponent>();

        m_CookingToolStackableComponent = m_ReferenceCookingTool.GetInteractiveComponent<StackableComponent>();

        m_CookingToolAnchorGroupStackableComponent = m_ReferenceCookingTool.GetInteractiveComponent<CookingAnchorGroupStackableComponent>();

        if (m_CookingVFXComponent != null)
        {
            // In both modes, the end of the VFX animation is what unlocks the tool and runs the
            // transformation.
            m_CookingVFXComponent.OnAnimationDone += OnVFXAnimationDone;
        }
    }

    /// <summary>
    /// Initialize UI Components
    /// </summary>
    private void InitializeUIComponents()
    {
        // Set Sprites in UI
        InterfaceToolSpriteSetup();

        // We deactivate everything by default
        m_InteractiveObject.gameObject.SetActive(false);

        // The panel's own group is linked back to this component, and its changes keep the process
        // buttons current.
        m_CookingInterfaceAnchorGroupStackableComponent = m_InteractiveObject.GetInteractiveComponent<CookingAnchorGroupStackableComponent>();

        if (m_CookingInterfaceAnchorGroupStackableComponent != null)
        {
            m_CookingInterfaceAnchorGroupStackableComponent.LinkCookingInterfaceToStackableComponent(this);

            m_CookingInterfaceAnchorGroupStackableComponent.m_OnStackablesChanged += TryToggleProcessButton;
        }

        if (m_ReferenceCookingTool != null)
        {
            m_CookingToolVisualBehaviourComponent = m_ReferenceCookingTool.GetInteractiveComponent<VisualBehaviourComponent>();

            // Tapping the tool opens the panel, in addition to stacking onto it.
            m_CookingToolTapComponent = m_ReferenceCookingTool.GetInteractiveComponent<BaseTapComponent>();

            m_CookingToolInHandSpecificationsComponent = m_ReferenceCookingTool.GetInteractiveComponent<InHandSpecificationsComponent>();

            if (m_CookingToolTapComponent != null)
            {
                m_CookingToolTapComponent.m_OnTapped += OpenCookingInterface;
            }

            // When the tool is destroyed, an open panel is closed first so its ingredients go back
            // to the tool.
            m_ReferenceCookingTool.OnPreDestruction += OnCookingToolPreDestruction;
        }

        m_CloseButton.ButtonFiredResponse += CloseCookingInterface;

        m_ProcessCookingButton.ButtonFiredResponse += OnProcessCookingButtonFired;
        m_ProcessMixingButton.ButtonFiredResponse += OnProcessCookingButtonFired;

        // Frustum checks start only when ToggleCookingInterface opens the panel.
        m_InFrustrumCheckTimer.m_OnDone += OnInFrustrumTimerDone;
        m_InFrustrumCheckTimer.IsHandlingPauseManager = true;

        if (!GameServices.IsInstanceNull)
        {            
            // HandleOnLoadingDone receives buffer status until it decides spawning is done, and
            // then unsubscribes itself.
            GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(HandleOnLoadingDone);
        }
    }

    /// <summary>
    /// Initialize delegate to launch event listener
    /// </summary>
    private void InitializeDelegates()
    {
        // Exactly one handler is subscribed to OnStackChild: OpenCookingInterface in UI mode, or
        // StartCooking otherwise.
        if (m_CookingToolAnchorGroupStackableComponent != null)
        {
            if(COOKING_UI_ENABLED)
            {
                m_CookingToolAnchorGroupStackableComponent.OnStackChild += OpenCookingInterface;
            }
            else
            {
                m_CookingToolAnchorGroupStackableComponent.OnStackChild += StartCooking;
            }
        }
    }

    /// <summary>
    /// Function that is called to verify if the interface is inside the frustrum
    /// </summary>
    private void OnInFrustrumTimerDone()
    {
        // Closes the panel once it is fully outside the camera frustum; otherwise it rearms the
        // timer for another 0.5 seconds.
        if (m_IsEnabled && !GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(m_InteractiveObject, 0f, 0f))
        {
            CloseCookingInterface();
        }
        else
        {
            m_InFrustrumCheckTimer.Restart();
        }
    }

    /// <summary>
    /// Transfert the Ingredients of the tool to the interface
    /// </summary>
    private void TransferIngredientsToInterface()
    {
        // Same guard as ToggleCookingInterface, so when OpenCookingInterface runs them back to
        // back, either both act or neither does.
        if (!m_SpawnBufferDoneLoading || InCharacterHandCheck())
        {
            return;
        }

        // The panel becomes interactable and the tool is locked while the ingredients sit on the
        // panel.
        m_InteractiveObject.IsInteractable = true;

        LockCookingTool();

        if (m_CookingToolAnchorGroupStackableComponent != null && m_CookingInterfaceAnchorGroupStackableComponent != null)
        {
            m_ReferenceCookingTool.IsIgnoringUpdateChildIsReceivingFlag = true;

            m_CookingToolAnchorGroupStackableComponent.TransferIngredientsTo(m_CookingInterfaceAnchorGroupStackableComponent);

            // Moved ingredients render on the "HighlightHint" layer; TransferIngredientsToTool
            // sets them back to "Default".
            ChangeVisualContainerLayer(m_CookingInterfaceAnchorGroupStackableComponent, "HighlightHint");
        }
    }

    /// <summary>
    /// Transfert the Ingredients of the interface to the tool
    /// </summary>
    private void TransferIngredientsToTool()
    {
        // Has no guard, so closing always hands the ingredients back and unlocks the tool.
        m_InteractiveObject.IsInteractable = false;

        UnlockCookingTool();

        if (m_CookingToolAnchorGroupStackableComponent != null && m_CookingInterfaceAnchorGroupStackableComponent != null)
        {
            m_ReferenceCookingTool.IsIgnoringUpdateChildIsReceivingFlag = false;

            m_CookingInterfaceAnchorGroupStackableComponent.TransferIngredientsTo(m_CookingToolAnchorGroupStackableComponent);

            ChangeVisualContainerLayer(m_CookingToolAnchorGroupStackableComponent, "Default");
        }
    }

    /// <summary>
    /// Trigger the transformation to cook the food
    /// </summary>
    private void TryCooking()
    {
        // Passes null as the first argument, the COOKING action type and this component's
        // transform.
        m_ActiveCookingTransformationComponent.ProcessTransformation(null, GameEnums.eActionType.COOKING, transform);

    }

    /// <summary>
    /// Change the visual container layer for its children object
    /// </summary>
    /// <param name="stackableComponent"></param>
    /// <param name="layer"></param>
    private void ChangeVisualContainerLayer(CookingAnchorGroupStackableComponent stackableComponent, string layer)
    {
        // Applies the layer to each child's visual container and all its descendants; children
        // without a VisualBehaviourComponent are skipped.
        List<StackableComponent> children = stackableComponent.ChildStackableComponents;

        for (int i = 0; i < children.Count; ++i)
        {
            VisualBehaviourComponent visualBehaviour = children[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

            if (visualBehaviour != null)
            {
                Transform visualContainer = visualBehaviour.VisualContainer;

                visualContainer.gameObject.ChangeLayersRecursively(layer);
            }
        }
    }

    /// <summary>
    /// Check if the Tool is held by a character
    /// </summary>
    /// <returns></returns>
    private bool InCharacterHandCheck()
    {
        bool inCharacterHand = false;

        // The in-hand component is only fetched in UI mode, so in the non-UI mode this check is
        // always false.
        if (m_CookingToolInHandSpecificationsComponent != null && m_CookingToolInHandSpecificationsComponent.CurrentCharacterHandsManager != null)
        {
            inCharacterHand = true;
        }

        return inCharacterHand;
    }

    #region Callback
    /// <summary>
    /// Close the interface if the tool is destroyed
    /// </summary>
    /// <param name="interactiveObject"></param>
    private void OnCookingToolPreDestruction(InteractiveObject interactiveObject)
    {
        // Closing before destruction returns the ingredients to the tool's anchor group.
        if(m_IsEnabled)
        {
            CloseCookingInterface();
        }
    }

    /// <summary>
    /// Callback to know when the game objects are all spawned and can initialize
    /// </summary>
    /// <param name="dragBeginBuffer"></param>
    /// <param name="dragMovedBuffer"></param>
    /// <param name="dragEndBuffer"></param>
    /// <param name="spawnBuffer"></param>
    private void HandleOnLoadingDone(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
    {
        // Spawning counts as done on the first call with an empty spawn buffer, or on the 31st
        // call (counter 31 > 30), whichever comes first.
        ++m_CallCounter;

        if (spawnBuffer.Count < 1 || m_CallCounter > MAX_CALL_COUNTS)
        {
            m_SpawnBufferDoneLoading = true;

            GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(HandleOnLoadingDone);
        }
    }

    /// <summary>
    /// Start the VFX when check has passed.
    /// </summary>
    private void PlayCookingVFXAnimation()
    {
        if (m_CookingVFXComponent != null)
        {
            m_CookingVFXComponent.PlayVFX();
        }
    }
    #endregion

    #region UI
    /// <summary>
    /// Open Cooking Interface
    /// </summary>
    private void OpenCookingInterface()
    {
        // Only one panel is open at a time. Any panel UIService holds is closed before this one
        // registers as the active panel.
        if(!m_IsEnabled)
        {
            if(!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
            {
                if(GameServices.Instance.UIService.CurrentActiveCookingInterface != null)
                {
                    GameServices.Instance.UIService.CurrentActiveCookingInterface.CloseCookingInterface();
                }

                GameServices.Instance.UIService.SetCurrentActiveCookingInterface(this);
            }

            // The ingredients move before the toggle, and both steps share the same loading and
            // in-hand guard.
            TransferIngredientsToInterface();

            ToggleCookingInterface();
        }
    }

    /// <summary>
    /// Close Cooking Interface
    /// </summary>
    private void CloseCookingInterface()
    {
        // This is the handler for the close button, the tray buttons, character drag-over, the
        // frustum check and tool destruction. The m_IsEnabled check makes repeated calls harmless.
        if(m_IsEnabled)
        {
            if(!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
            {
                GameServices.Instance.UIService.RemoveCurrentActiveCookingInterface();
            }

            TransferIngredientsToTool();

            ToggleCookingInterface();
        }
    }
        
    /// <summary>
    /// Lock Cooking Tool
    /// </summary>
    private void LockCookingTool()
    {
        if(m_ReferenceCookingTool != null)
        {
            // Blocks both interaction and dragging while the ingredients are on the panel or the
            // VFX is playing.
            m_ReferenceCookingTool.IsInteractable = false;
            m_ReferenceCookingTool.IsDraggable = false;
        }
    }

    /// <summary>
    /// Unlock Cooking Tool
    /// </summary>
    private void UnlockCookingTool()
    {
        if(m_ReferenceCookingTool != null)
        {
            m_ReferenceCookingTool.IsInteractable = true;

            // Interaction is always restored, but dragging is not for tools in
            // m_NonDraggableCookingTools; for example, a tool named "Mixer" stays non-draggable.
            if (!m_NonDraggableCookingTools.Contains(m_ReferenceCookingTool.CachedFormattedName))
            {
                m_ReferenceCookingTool.IsDraggable = true;
            }
        }
    }

    /// <summary>
    /// Callback called when process cooking button is fired
    /// </summary>
    private void OnProcessCookingButtonFired()
    {
        // Closing unlocks the tool through TransferIngredientsToTool, so the lock has to come
        // after it to keep the tool locked during the VFX.
        CloseCookingInterface();
        LockCookingTool();
        PlayCookingVFXAnimation();
    }

    /// <summary>
    /// Callback called when VFX animation is done
    /// </summary>
    private void OnVFXAnimationDone()
    {
        // Leaves m_CookingProcessStarted as it is; only CookingProcessDone, set externally, lets
        // StartCooking run again.
        UnlockCookingTool();
        TryCooking();
        ResetLegacyCookingFlag();
    }

    /// <summary>
    /// Update tool sprites
    /// </summary>
    private void InterfaceToolSpriteSetup()
    {
        // Sprites appear only on MID and HIGH tiers. On other tiers, or when the tool's name has
        // no entry in the sprite map, the sprite objects keep their current active state.
        bool displaySprites = m_FeatureStatus == BDHTierSystemService.eFeatureStatus.MID || m_FeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH;

        if (m_ToolSprites != null && displaySprites && GameConstants.CookingInterface.COOKING_INTERFACE_SPRITES.ContainsKey(m_ReferenceCookingTool.CachedFormattedName))
        {
            string toolSpriteName = GameConstants.CookingInterface.COOKING_INTERFACE_SPRITES[m_ReferenceCookingTool.CachedFormattedName];

            for (int i = 0; i < m_ToolSprites.Count; ++i)
            {
                // Uses a case-sensitive string.Compare, and every sprite object with an equal name
                // is activated.
                if (string.Compare(m_ToolSprites[i].name, toolSpriteName) == 0)
                {
                    m_ToolSprites[i].SetActive(true);
                }
                else
                {
                    m_ToolSprites[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Check if the tool needs no heat
    /// </summary>
    /// <returns></returns>
    private bool ToolNeedsNoHeat()
    {
        // True when the tool carries the TOOL_NO_HEAT attribute.
        return InteractiveObjectHelper.HasAttribute(m_ReferenceCookingTool, GameEnums.eAttributes.TOOL_NO_HEAT);
    }

    /// <summary>
    /// Check if the tool (stackbase) is the BBQ
    /// </summary>
    /// <returns></returns>
    private bool ToolIsBBQ()
    {
        // Checks the base of the stack the tool sits in, not the tool itself.
        InteractiveObject baseObject = GetBaseObject();

        if (InteractiveObjectHelper.HasAttribute(baseObject, GameEnums.eAttributes.BBQ_STOVE_TOP))
        {
            // Links the burner's callbacks once; the link lasts until the tool is detached from
            // the BBQ.
            if(!m_BBQIsLinked)
            {
                LinkToBBQ();
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Check if the heat source is on for the BBQ
    /// </summary>
    /// <returns></returns>
    private bool BBQIsTurnedOn()
    {
        // False while unlinked, so StartCooking on an unlinked BBQ returns early.
        if (m_BBQBurnerContainerTransformationComponent != null && m_BBQBurnerContainerTransformationComponent.IsOn)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Link call back and cache necessary components for the BBQBurnerContainerTransformationComponent check. 
    /// </summary>
    private void LinkToBBQ()
    {
        InteractiveObject baseObject = GetBaseObject();

        m_BBQBurnerContainerTransformationComponent = baseObject.GetInteractiveComponent<BBQBurnerContainerTransformationComponent>();
        m_BBQStackableComponent = baseObject.GetInteractiveComponent<StackableComponent>();

        if (m_BBQBurnerContainerTransformationComponent != null)
        {
            // Turning the burner on calls StartBBQCooking, which calls StartCooking.
            m_BBQBurnerContainerTransformationComponent.IsTurnOn += StartBBQCooking;
        }

        if (m_BBQStackableComponent != null)
        {
            // Detach events from the BBQ's stack are how TryUnlinkBBQ learns the tool has been
            // removed.
            m_BBQStackableComponent.m_OnDetached += TryUnlinkBBQ;
        }

        m_BBQIsLinked = true;
    }

    /// <summary>
    /// Try to unlink from BBQ when the cooking tool get unstack.
    /// </summary>
    /// <param name="targetTransform"></param>
    /// <param name="targetInteractiveObject"></param>
    private void TryUnlinkBBQ(Transform targetTransform, InteractiveObject targetInteractiveObject)
    {
        // Other objects detached from the BBQ leave the link in place; only this tool's own
        // detachment removes it.
        if (targetInteractiveObject == m_ReferenceCookingTool)
        {
            if (m_BBQBurnerContainerTransformationComponent != null)
            {
                m_BBQBurnerContainerTransformationComponent.IsTurnOn -= StartBBQCooking;
            }

            if (m_BBQStackableComponent != null)
            {
                m_BBQStackableComponent.m_OnDetached -= TryUnlinkBBQ;
            }

            m_BBQBurnerContainerTransformationComponent = null;
            m_BBQStackableComponent = null;
            m_BBQIsLinked = false;
        }
    }

    /// <summary>
    /// Callback from the on/off action from the BBQBurnerContainerTransformationComponent. Begin the cooking when the on/off is put to "ON". 
    /// </summary>
    /// <param name="isOn"></param>
    private void StartBBQCooking(bool isOn)
    {
        // Turning the burner off does nothing here.
        if (isOn)
        {
            StartCooking();
        }
    }

    /// <summary>
    /// Trigger the visibility of the UI button depending on the content of the Mix Bowl. 
    /// If nothing in the Mix Bowl, show nothing. If the content is a solid, show Cooking button. If content is liguid, show mixing button. 
    /// </summary>
    private void TryToggleProcessButton()
    {
        // Mixing is offered for no-heat tools and cooking for tools on a heat source, and each
        // needs at least one ingredient on the panel. Otherwise both buttons are hidden. Because
        // OnHeatSourceCheck is false for no-heat tools in UI mode, the first two branches cannot
        // both apply.
        if (ToolNeedsNoHeat() && m_CookingInterfaceAnchorGroupStackableComponent.ChildStackableComponents.Count > 0)
        {
            m_ProcessCookingButton.gameObject.SetActive(false);
            m_ProcessMixingButton.gameObject.SetActive(true);
        }
        else if (OnHeatSourceCheck() && m_CookingInterfaceAnchorGroupStackableComponent.ChildStackableComponents.Count > 0)
        {
            m_ProcessCookingButton.gameObject.SetActive(true);
            m_ProcessMixingButton.gameObject.SetActive(false);
        }
        else
        {
            m_ProcessCookingButton.gameObject.SetActive(false);
            m_ProcessMixingButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Update our visual scale
    /// </summary>
    private void UpdateInterfaceVisualScale()
    {
        // Set size of Interface
        if (!GameServices.IsInstanceNull && GameServices.Instance.CameraInteractiveObjectService != null)
        {
            Camera camera = GameServices.Instance.CameraInteractiveObjectService.Camera;

            // Scale grows linearly with camera distance, so the panel keeps a roughly steady size
            // on screen. For example, a distance of 2 with a field of view of 60 gives 2 × 0.0025
            // × 60 = 0.3.
            float distance = (camera.transform.position - m_InteractiveObject.transform.position).magnitude;

            m_InterfaceUpdatedVisualScale = distance * FIXED_INTERFACE_UI_SIZE * camera.fieldOfView;

            m_InteractiveObject.transform.localScale = Vector3.one * m_InterfaceUpdatedVisualScale;
        }
    }

    /// <summary>
    /// Register to be able to close all opened Cooking interface when Character Interface Mode or Global Access mode is pressed.
    /// </summary>
    protected void RegisterToToggleInterfaceAction()
    {
        if (!ApplicationServices.IsInstanceNull)
        {
            // Only characters on the current floor at open time are registered; the unregistering
            // step looks the floor up again.
            List<CharacterComponent> charactersInFloor = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();

            if (charactersInFloor != null)
            {
                for (int i = 0; i < charactersInFloor.Count; ++i)
                {
                    charactersInFloor[i].RegisterToOnItemDragOverAction(CloseCookingInterface);
                }
            }
        }

        if (!GameServices.IsInstanceNull)
        {
            // Added on every open and removed on every close, so subscriptions stay balanced as
            // long as the two calls alternate.
            GameServices.Instance.UIService.TrayHandler.CharacterTrayButton.ButtonFiredResponse += CloseCookingInterface;
            GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.ButtonFiredResponse += CloseCookingInterface;
        }
    }

    /// <summary>
    /// Unregister from everything to toggle interface
    /// </summary>
    protected void UnregisterToToggleInterfaceActions()
    {
        // Mirrors RegisterToToggleInterfaceAction.
        if (!ApplicationServices.IsInstanceNull)
        {
            List<CharacterComponent> charactersInFloor = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();

            if (charactersInFloor != null)
            {
                for (int i = 0; i < charactersInFloor.Count; ++i)
                {
                    charactersInFloor[i].UnregisterToOnItemDragOverAction(CloseCookingInterface);
                }
            }
        }

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.CharacterTrayButton.ButtonFiredResponse -= CloseCookingInterface;
            GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.ButtonFiredResponse -= CloseCookingInterface;
        }
    }

    /// <summary>
    /// Return the Interactive Object of the stackableComponent base
    /// </summary>
    /// <returns></returns>
    private InteractiveObject GetBaseObject()
    {
        // Base of the stack that contains the tool; ToolIsBBQ and LinkToBBQ read its attributes
        // and components.
        StackableComponent stackBase = m_CookingToolStackableComponent.GetStackBase(false);
        InteractiveObject baseObject = stackBase.InteractiveObject;

        return baseObject;
    }
#endregion // UI

    /// <summary>
    /// Reset the flag related to the legacy to cook (see IsLegacyCooking flag in Stackable Anchor Group
    /// </summary>
    private void ResetLegacyCookingFlag()
    {
        // Clears IsLegacyCooking on the tool's group and, in UI mode, on the panel's group, which
        // is null in the other mode.
        if (m_CookingToolAnchorGroupStackableComponent != null)
        {
            m_CookingToolAnchorGroupStackableComponent.IsLegacyCooking = false;
        }       

        if (m_CookingInterfaceAnchorGroupStackableComponent != null)
        {
            m_CookingInterfaceAnchorGroupStackableComponent.IsLegacyCooking = false;
        }
    }
    #endregion
}
