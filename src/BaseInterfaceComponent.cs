/*
 * Runs a pop-up interface tied to a reference object. Tapping that object or stacking a child onto
 * its anchor group opens the interface. The close button, the character tray buttons, an item
 * dragged over a character, the object's destruction or the interface leaving the camera view
 * close it. Opening moves the reference object's stacked items onto the interface's own anchor
 * group and locks the object; closing moves the items back and unlocks it. The UI service holds
 * one active interface, and opening another closes the current one first. Opening is refused until
 * the spawn buffer has loaded, or while the object is in a character's hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Provides basic interaction functionality for interface objects.
/// </summary>
public class BaseInterfaceComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Scale per unit of camera distance per degree of field of view, used by UpdateInterfaceSize.
    /// </summary>
    private const float FIXED_INTERFACE_UI_SIZE = 0.0025f;
    /// <summary>
    /// Upper bound on drag-buffer notifications before the spawn buffer is treated as loaded
    /// regardless of its contents.
    /// </summary>
    private const int MAX_CALL_COUNTS = 30;
    /// <summary>
    /// Seconds between checks that the open interface is still inside the camera frustum.
    /// </summary>
    private const float INTERFACE_IN_FRUSTRUM_CHECK_DURATION = 0.5f;

    [SerializeField, Header("Interface Buttons")] protected UIButton m_CloseButton;
    [SerializeField] protected UIButton m_ProcessButton;

    [SerializeField, Header("Interface Visual")] protected AlriLix m_VisualAlriLix;

    /// <summary>
    /// Handlers are removed before being added, so each is subscribed at most once.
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

    public BaseInterfaceAnchorGroupStackableComponent InterfaceAnchorGroupStackableComponent
    {
        get { return m_InterfaceAnchorGroupStackableComponent; }
    }

    public BaseInterfaceAnchorGroupStackableComponent InteractiveObjectAnchorGroupStackableComponent
    {
        get { return m_InteractiveObjectAnchorGroupStackableComponent; }
    }

    public InteractiveObject ReferenceInteractiveObject
    {
        get { return m_ReferenceInteractiveObject; }
    }

    public bool IsEnabled
    {
        get { return m_IsEnabled; }
    }

    protected InteractiveObject m_ReferenceInteractiveObject;
    protected BaseInterfaceAnchorGroupStackableComponent m_InterfaceAnchorGroupStackableComponent;
    protected BaseInterfaceAnchorGroupStackableComponent m_InteractiveObjectAnchorGroupStackableComponent;
    protected InHandSpecificationsComponent m_InHandSpecificationsComponent;
    protected StackableComponent m_StackableComponent;
    protected VisualBehaviourComponent m_VisualBehaviourComponent;
    protected BaseTapComponent m_TapComponent;

    /// <summary>
    /// True while the interface is open; EnableInterface reads its previous value before
    /// overwriting it.
    /// </summary>
    protected bool m_IsEnabled;
    protected Timer m_InFrustrumCheckTimer;

    protected Action m_OnInterfaceOpened;
    protected Action m_OnInterfaceClosed;

    private BDHTierSystemService.eFeatureStatus m_FeatureStatus;
    /// <summary>
    /// Set once by HandleOnLoadingDone; until then, opening, transferring to the interface and
    /// EnableInterface all return early.
    /// </summary>
    private bool m_SpawnBufferDoneLoading;
    private int m_CallCounter;
    private TransformationComponent m_ActiveTransformationComponent;

    //--------------------------------------------------------------------------------------------------
    private void Awake()
    {
        // Reads the feature status only when the application services and tier system exist;
        // otherwise the field keeps its default value.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
        {
            m_FeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_ReferenceInteractiveObject != null)
        {
            m_ReferenceInteractiveObject.OnPreDestruction -= OnPreDestruction;
        }

        if (m_TapComponent != null)
        {
            m_TapComponent.m_OnTapped -= OpenInterface;
        }

        if (InteractiveObjectAnchorGroupStackableComponent != null)
        {
            InteractiveObjectAnchorGroupStackableComponent.OnStackChild -= OpenInterface;
        }

        if (m_CloseButton != null)
        {
            m_CloseButton.ButtonFiredResponse -= OnCloseButtonFired;
        }

        if (m_ProcessButton != null)
        {
            m_ProcessButton.ButtonFiredResponse -= OnProcessButtonFired;
        }

        m_InFrustrumCheckTimer.Stop();
        m_InFrustrumCheckTimer.m_OnDone = null;
        m_OnInterfaceOpened = null;
        m_OnInterfaceClosed = null;

        // Closes whichever interface the UI service currently holds as active, then clears that
        // slot.
        if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
        {
            if (GameServices.Instance.UIService.CurrentActiveInterface != null)
            {
                GameServices.Instance.UIService.CurrentActiveInterface.OnCloseButtonFired();
            }
                
            GameServices.Instance.UIService.CurrentActiveInterface = null;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_InFrustrumCheckTimer != null)
        {
            m_InFrustrumCheckTimer.Update();
        }
    }

    //--------------------------------------------------------------------------------------------------

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // The check timer is created here and is restarted by OnInFrustrumTimerDone while the
        // interface stays visible.
        m_InFrustrumCheckTimer = new Timer(INTERFACE_IN_FRUSTRUM_CHECK_DURATION, false);
        // The interface object starts hidden; EnableInterface shows it on open.
        m_InteractiveObject.gameObject.SetActive(false);

        InterfaceVisualSetup();

        // The interface's own anchor group is told about this component so that its layer changes
        // can follow IsEnabled.
        m_InterfaceAnchorGroupStackableComponent = m_InteractiveObject.GetInteractiveComponent<BaseInterfaceAnchorGroupStackableComponent>();
        if (m_InterfaceAnchorGroupStackableComponent != null)
        {
            m_InterfaceAnchorGroupStackableComponent.LinkInterfaceToStackableComponent(this);
        }
        
        // Relies on LinkReferenceInteractiveObject having been called before Initialize. Without a
        // reference object, no tap, stack or destruction hooks are set up, and the related
        // component fields stay null.
        if (m_ReferenceInteractiveObject != null)
        {
            m_VisualBehaviourComponent = m_ReferenceInteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            m_StackableComponent = m_ReferenceInteractiveObject.GetInteractiveComponent<StackableComponent>();
            m_TapComponent = m_ReferenceInteractiveObject.GetInteractiveComponent<BaseTapComponent>();
            m_InHandSpecificationsComponent = m_ReferenceInteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
            m_InteractiveObjectAnchorGroupStackableComponent = m_ReferenceInteractiveObject.GetInteractiveComponent<BaseInterfaceAnchorGroupStackableComponent>();

            if (m_TapComponent != null)
            {
                m_TapComponent.m_OnTapped += OpenInterface;

            }

            if (m_InteractiveObjectAnchorGroupStackableComponent != null)
            {
                m_InteractiveObjectAnchorGroupStackableComponent.OnStackChild += OpenInterface;
            }

            m_ReferenceInteractiveObject.OnPreDestruction += OnPreDestruction;
        }
        
        if (m_CloseButton != null)
        {
            m_CloseButton.ButtonFiredResponse += OnCloseButtonFired;
        }

        if (m_ProcessButton != null)
        {
            m_ProcessButton.ButtonFiredResponse += OnProcessButtonFired;
        }

        m_InFrustrumCheckTimer.m_OnDone += OnInFrustrumTimerDone;
        m_InFrustrumCheckTimer.IsHandlingPauseManager = true;

        if (!GameServices.IsInstanceNull)
        {
            // Loading counts as done only after HandleOnLoadingDone sees an empty spawn buffer or
            // exceeds the call limit.
            GameServices.Instance.InteractionManagerService.RegisterToDragBufferStatusNotification(HandleOnLoadingDone);
        }
    }

    public void LinkReferenceInteractiveObject(InteractiveObject referenceObject, TransformationComponent transformationComponent)
    {
        m_ReferenceInteractiveObject = referenceObject;
        m_ActiveTransformationComponent = transformationComponent;
    }

    public virtual void EnableInterface(bool isEnabled)
    {
        // Does nothing before loading is done or while the reference object is in a character's
        // hand, so open and close requests are dropped in those states.
        if (m_SpawnBufferDoneLoading == false || InCharacterHandCheck() == true)
        {
            return;
        }

        // These three steps use m_IsEnabled from before the update. Opening from closed hides the
        // reference object's visuals, makes it non-interactable and shows the interface object;
        // closing from open reverses each step.
        if (m_VisualBehaviourComponent != null)
        {
            m_VisualBehaviourComponent.VisualContainer.gameObject.SetActive(m_IsEnabled);
        }

        if (m_ReferenceInteractiveObject != null)
        {
            m_ReferenceInteractiveObject.IsInteractable = m_IsEnabled;
        }

        m_InteractiveObject.gameObject.SetActive(!m_IsEnabled);
        m_IsEnabled = isEnabled;

        // Opening sizes the interface to the camera, starts the frustum check and hooks the close
        // triggers before raising OnInterfaceOpened; closing stops the check and unhooks them.
        if (m_IsEnabled)
        {
            UpdateInterfaceSize();
            m_InFrustrumCheckTimer.Start();
            RegisterInterfaceActions();
            if (m_OnInterfaceOpened != null)
            {
                m_OnInterfaceOpened();
            }
        }
        else
        {
            m_InFrustrumCheckTimer.Stop();
            UnregisterInterfaceActions();
            if (m_OnInterfaceClosed != null)
            {
                m_OnInterfaceClosed();
            }
        }
    }

    /// <summary>
    /// Clears the active slot first so the UI service no longer points at this interface. It then
    /// moves items back, hides the interface and lets the reference object's anchor group accept
    /// items again.
    /// </summary>
    public virtual void OnCloseButtonFired()
    {
        if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
        {
            GameServices.Instance.UIService.CurrentActiveInterface = null;
        }
        
        TransferObjectsToInteractiveObject();
        EnableInterface(false);

        if (m_InteractiveObjectAnchorGroupStackableComponent != null)
        {
            m_InteractiveObjectAnchorGroupStackableComponent.IsReceivingItems = true;
        }
    }

    protected virtual void TransferObjectsToInterface()
    {
        if (m_SpawnBufferDoneLoading == false || InCharacterHandCheck() == true)
        {
            return;
        }

        m_InteractiveObject.IsInteractable = true;
        // Locking the reference object stops it from being dragged or used while its items sit on
        // the interface.
        LockInteractiveObject();

        if (m_InteractiveObjectAnchorGroupStackableComponent != null && m_InterfaceAnchorGroupStackableComponent != null)
        {
            m_InteractiveObjectAnchorGroupStackableComponent.TransferObjectsTo(m_InterfaceAnchorGroupStackableComponent);
            // The HighlightHint layer marks items while they are shown on the interface; the
            // return transfer restores Default.
            ChangeVisualContainerLayer(m_InterfaceAnchorGroupStackableComponent, "HighlightHint");
        }
    }

    protected virtual void TransferObjectsToInteractiveObject()
    {
        m_InteractiveObject.IsInteractable = false;
        UnlockInteractiveObject();

        if (m_InteractiveObjectAnchorGroupStackableComponent != null && m_InterfaceAnchorGroupStackableComponent != null)
        {
            m_InterfaceAnchorGroupStackableComponent.TransferObjectsTo(m_InteractiveObjectAnchorGroupStackableComponent);
            ChangeVisualContainerLayer(m_InteractiveObjectAnchorGroupStackableComponent, "Default");
        }
    }

    /// <summary>
    /// Runs each time the timer finishes while the interface is open. If the interface object has
    /// left the camera frustum, the interface closes, clearing the active slot only if it still
    /// holds this interface; otherwise the timer restarts for the next check.
    /// </summary>
    protected virtual void OnInFrustrumTimerDone()
    {
        if (m_IsEnabled && GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(m_InteractiveObject, 0f, 0f) == false)
        {
            if (GameServices.Instance.UIService != null && GameServices.Instance.UIService.CurrentActiveInterface == this)
            {
                GameServices.Instance.UIService.CurrentActiveInterface = null;
            }

            TransferObjectsToInteractiveObject();
            EnableInterface(false);
        }
        else
        {
            m_InFrustrumCheckTimer.Restart();
        }
    }

    protected virtual void OpenInterface()
    {
        if (m_SpawnBufferDoneLoading == false || InCharacterHandCheck() == true)
        {
            return;
        }

        // Any interface already active is closed through its own OnCloseButtonFired before this
        // one takes the slot, so the UI service tracks a single open interface.
        if (!GameServices.IsInstanceNull && GameServices.Instance.UIService != null)
        {
            if (GameServices.Instance.UIService.CurrentActiveInterface != null)
            {
                GameServices.Instance.UIService.CurrentActiveInterface.OnCloseButtonFired();
            }

            GameServices.Instance.UIService.CurrentActiveInterface = this;
        }
        
        // Items are transferred before EnableInterface, so the interface already holds them when
        // OnInterfaceOpened fires; the reference object's anchor group then stops receiving items
        // while open.
        TransferObjectsToInterface();
        EnableInterface(true);

        if (m_InteractiveObjectAnchorGroupStackableComponent != null)
        {
            m_InteractiveObjectAnchorGroupStackableComponent.IsReceivingItems = false;
        }
    }

    protected virtual void OnProcessButtonFired()
    {
        // intentionally blank
    }

    protected virtual void LockInteractiveObject()
    {
        if (m_ReferenceInteractiveObject != null)
        {
            m_ReferenceInteractiveObject.IsInteractable = false;
            m_ReferenceInteractiveObject.IsDraggable = false;
        }
    }

    protected virtual void UnlockInteractiveObject()
    {
        if (m_ReferenceInteractiveObject != null)
        {
            m_ReferenceInteractiveObject.IsInteractable = true;
            m_ReferenceInteractiveObject.IsDraggable = true;
        }
    }

    protected virtual void InterfaceVisualSetup()
    {
        // intentionally blank
    }

    /// <summary>
    /// Returns the items to the reference object and closes the interface when that object starts
    /// being destroyed while the interface is open.
    /// </summary>
    protected virtual void OnPreDestruction(InteractiveObject interactiveObject)
    {
        if (m_IsEnabled)
        {
            TransferObjectsToInteractiveObject();
            EnableInterface(false);
        }
    }

    /// <summary>
    /// True only when the reference object has an in-hand component with a current hands manager;
    /// without that component it is always false.
    /// </summary>
    protected bool InCharacterHandCheck()
    {
        bool result = false;

        if (m_InHandSpecificationsComponent != null && m_InHandSpecificationsComponent.CurrentCharacterHandsManager != null)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Grows the interface with camera distance and field of view: at 4 units away with a 60 degree
    /// field of view, the scale is 4 × 0.0025 × 60 = 0.6.
    /// </summary>
    protected virtual void UpdateInterfaceSize()
    {
        if (!GameServices.IsInstanceNull && GameServices.Instance.CameraInteractiveObjectService != null)
        {
            var camera = GameServices.Instance.CameraInteractiveObjectService.Camera;
            var distance = (camera.transform.position - m_InteractiveObject.transform.position).magnitude;
            var scale = distance * FIXED_INTERFACE_UI_SIZE * camera.fieldOfView;
            m_InteractiveObject.transform.localScale = Vector3.one * scale;
        }
    }

    /// <summary>
    /// Applies the given layer to every child in the group, whether or not it sits on an anchor.
    /// </summary>
    protected void ChangeVisualContainerLayer(BaseInterfaceAnchorGroupStackableComponent stackableComponent, string layer)
    {
        var childStackableComponents = stackableComponent.ChildStackableComponents;
        for (int i = 0; i < childStackableComponents.Count; i++)
        {
            var visualBehaviourComponent = childStackableComponents[i].InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if (visualBehaviourComponent != null)
            {
                var visualContainer = visualBehaviourComponent.VisualContainer;
                visualContainer.gameObject.ChangeLayersRecursively(layer);
            }
        }
    }

    /// <summary>
    /// Counts notifications. The first one with an empty spawn buffer, or the 31st in any case,
    /// marks loading done and unsubscribes so the method is not called again.
    /// </summary>
    private void HandleOnLoadingDone(List<InteractionData> dragBeginBuffer, List<InteractionData> dragMovedBuffer, List<InteractionData> dragEndBuffer, List<InteractionData> spawnBuffer)
    {
        m_CallCounter++;

        if (spawnBuffer.Count < 1 || m_CallCounter > MAX_CALL_COUNTS)
        {
            m_SpawnBufferDoneLoading = true;
            GameServices.Instance.InteractionManagerService.UnregisterToDragBufferStatusNotification(HandleOnLoadingDone);
        }
    }

    /// <summary>
    /// Any character on the current floor reporting an item dragged over it, or either tray button
    /// firing, closes the interface; only characters on the floor at this moment are hooked.
    /// </summary>
    protected virtual void RegisterInterfaceActions()
    {
        if (!ApplicationServices.IsInstanceNull)
        {
            var charactersList = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();
            if (charactersList != null)
            {
                for (int i = 0; i < charactersList.Count; i++)
                {
                    charactersList[i].RegisterToOnItemDragOverAction(OnCloseButtonFired);
                }
            }
        }
       

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.CharacterTrayButton.ButtonFiredResponse += OnCloseButtonFired;
            GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.ButtonFiredResponse += OnCloseButtonFired;
        }
    }

    /// <summary>
    /// Removes the same close triggers that RegisterInterfaceActions added, for the characters on
    /// the current floor at this point.
    /// </summary>
    protected virtual void UnregisterInterfaceActions()
    {
        if (!ApplicationServices.IsInstanceNull)
        {
            var charactersList = ApplicationServices.Instance.CharactersService.GetCharactersOnCurrentFloor();
            if (charactersList != null)
            {
                for (int i = 0; i < charactersList.Count; i++)
                {
                    charactersList[i].UnregisterToOnItemDragOverAction(OnCloseButtonFired);
                }
            }
        }
        
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.CharacterTrayButton.ButtonFiredResponse -= OnCloseButtonFired;
            GameServices.Instance.UIService.TrayHandler.GlobalAccessTrayButton.ButtonFiredResponse -= OnCloseButtonFired;
        }
    }
}
