using DG.Tweening;

using UnityEngine;



/// <summary>

/// Define a Food Printer Machine by extending from the ProcessorContext.cs

/// </summary>

public class FoodPrinterContext : ProcessorBaseContext

{

    // A seconds to open or close trays and doors

    private const float TRAY_RETRACT_ANIMATION_DURATION = 1.0f;

    /// <summary>
    /// Every door and tray move lasts 1 second.
    /// </summary>
    private const float DOORS_ANIMATION_DURATION = 1.0f;



    // Internal states

    private readonly Vector3 DOOR_CLOSED_ROTATION = Vector3.zero;

    /// <summary>
    /// The open door angle is a local Euler rotation around X.
    /// </summary>
    private readonly Vector3 DOOR_OPEN_ROTATION = new Vector3(87, 0, 0);





    // Editor - Serialized

    [SerializeField]

    protected StackableComponent m_StackableComponent;

    [SerializeField]

    protected Transform m_FoodPrinterDoor;

    [SerializeField]

    protected Transform m_FoodPrinterTray;

    [SerializeField]

    protected Transform m_FoodPrinterTrayOutAnchor;

    [SerializeField]

    protected Transform m_FoodPrinterTrayUpAnchor;



    // Members

    protected Tweener m_MoveTrayTweener = null;

    protected Tweener m_DoorTweener = null;

    private Vector3 m_DefaultTrayPosition;

    /// <summary>
    /// Starts as the first entry of the printable food list, so that list must not be empty.
    /// </summary>
    private string m_CurrentlyPreviewedItemId = ProgressionListHelper.PrintableFoodList[0];



    /// <summary>

    /// Instance for StackableComponent

    /// </summary>

    public StackableComponent StackableComponent

    {

        get { return this.m_StackableComponent; }

    }



    /// <summary>

    /// Directly access the front door transform

    /// </summary>

    public Transform FoodPrinterDoor

    {

        get { return this.m_FoodPrinterDoor; }

    }



    /// <summary>

    /// Directly access the tray transform

    /// </summary>

    public Transform FoodPrinterTray

    {

        get { return this.m_FoodPrinterTray; }

    }



    /// <summary>

    /// Direct access the food printer tray animation anchor

    /// </summary>

    public Transform FoodPrinterTrayOutAnchor

    {

        get { return this.m_FoodPrinterTrayOutAnchor; }

    }



    /// <summary>

    /// Defines the up anchor reference point for the printer preview

    /// </summary>

    public Transform FoodPrinterTrayUpAnchor

    {

        get { return this.m_FoodPrinterTrayUpAnchor; }

    }



    /// <summary>

    /// Gets the default tray position

    /// </summary>

    public Vector3 DefaultTrayPosition

    {

        get { return this.m_DefaultTrayPosition; }

    }



    /// <summary>

    /// Gets access to the currently playing tweener

    /// Creating it as a property to be able to kill it in
    /// any other state.

    /// </summary>

    public Tweener MoveTrayTweener

    {

        get { return m_MoveTrayTweener; }

        set { m_MoveTrayTweener = value; }

    }



    public string CurrentlyPreviewedItemId

    {

        get { return m_CurrentlyPreviewedItemId; }

        set { m_CurrentlyPreviewedItemId = value; }

    }



    /// <summary>

    /// Gets called when the object is going to be destroyed entirely

    /// </summary>

    protected override void OnDestroy()

    {

        base.OnDestroy();



        // Unregister any delegates

        this.m_StackableComponent.m_OnDetached = null;



        // Kill the Tweeners

        if (this.m_MoveTrayTweener != null)

        {

            // Kill(false) does not fire OnComplete, so OnTrayRetracted cannot run on a destroyed
            // object.
            this.m_MoveTrayTweener.Kill(false);

            this.m_MoveTrayTweener = null;

        }



        if (this.m_DoorTweener != null)

        {

            this.m_DoorTweener.Kill(false);

            this.m_DoorTweener = null;

        }

    }



    /// <summary>

    /// This Methos must be implemented with its base version our states won't start

    /// </summary>

    public override void Init()

    {

        // Do nested inits

        base.Init();



        // Get a default reference for the position

        // to be used in the states that just retract

        // without necessarily preview any food.

        this.m_DefaultTrayPosition = m_FoodPrinterTray.position;



        // Initialize any callbacks

        this.InitializeCallbacks();

    }



    /// <summary>

    /// State transitions may be delegated to an interactive object

    /// </summary>

    public void NotifyState(ProcessorBaseState notifiedState)

    {

        // An IDLE notification that arrives while already idle only swaps the icon. It requires
        // notifiedState to be a FoodPrinterIdleState.
        if (notifiedState.StateId == eProcessorStateID.IDLE &&

            m_CurrentState != null &&

            m_CurrentState.StateId == eProcessorStateID.IDLE)

        {

            this.ForceSwapIdleStateIcon(notifiedState);

        }

        else if (notifiedState.StateId == eProcessorStateID.BEGIN)

        {

            this.BeginProcess();

        }

    }



    /// <summary>
    /// Only an IDLE state may begin a process. Repeated begin calls in other states are ignored.
    /// </summary>
    public override void BeginProcess()

    {

        // Make sure the Processor is in an IDLE state otherwise

        // the Begin Process is triggered multiple times

        if (m_CurrentState != null && m_CurrentState.StateId == eProcessorStateID.IDLE)

        {

            base.BeginProcess();

        }

    }



    /// <summary>

    /// Start next state 

    /// </summary>

    public void TriggerNextState()

    {

        if (this.m_CurrentState != null)

        {

            // Does nothing if no state is active.
            this.SetCurrentState(this.CurrentState.GetNextStateId());

        }

    }



    /// <summary>

    /// Animates the food printing machine doors to open up

    /// </summary>

    public void OpenDoor()

    {

        // A new door tween replaces the reference to the old one without killing it. Only the
        // latest tween is killed in OnDestroy.
        this.m_DoorTweener = this.FoodPrinterDoor.DOLocalRotate(this.DOOR_OPEN_ROTATION, DOORS_ANIMATION_DURATION);

    }



    /// <summary>

    /// Animates the food printing machine doors to close

    /// </summary>

    public void CloseDoors()

    {

        this.m_DoorTweener = this.FoodPrinterDoor.DOLocalRotate(this.DOOR_CLOSED_ROTATION, DOORS_ANIMATION_DURATION);

    }



    /// <summary>

    /// Initializes any callbacks necessary for this context

    /// </summary>

    private void InitializeCallbacks()

    {

        // Reset food and reset machine

        this.StackableComponent.m_OnDetached = this.OnFoodDetached;

    }



    /// <summary>

    /// Fired off when our of the foods have been taken away

    /// </summary>

    private void OnFoodDetached(Transform detachedTransform, InteractiveObject detachedObject)

    {

        // Avoids re-entering END if the food is taken while already in that state.
        if (this.CurrentState.StateId != eProcessorStateID.END)

        {

            this.SetCurrentState(eProcessorStateID.END);

        }



        // The tray returns to the world position recorded in Init. The printer must not move after
        // Init, or the tray will go to the wrong place.
        this.RetractTray();

    }



    /// <summary>

    /// Animates the food printing machine tray

    /// </summary>

    private void RetractTray()

    {

        // Assigning through the MoveTrayTweener property lets other states kill this tween early,
        // and then OnTrayRetracted never fires.
        this.m_MoveTrayTweener = this.FoodPrinterTray.DOMove(this.DefaultTrayPosition, TRAY_RETRACT_ANIMATION_DURATION).OnComplete(this.OnTrayRetracted);

    }



    /// <summary>

    /// Invokes IDLE state after full food takeaway animation is done

    /// </summary>

    private void OnTrayRetracted()

    {

        // Set idle state

        this.CloseDoors();

        // The doors start closing and IDLE is set in the same frame, without waiting for the door
        // tween to finish.
        this.SetCurrentState(eProcessorStateID.IDLE);

    }



    /// <summary>

    /// Gets fired off by the parent EndState, it should force the Context to swap the current icon by the override one

    /// </summary>

    private void ForceSwapIdleStateIcon(ProcessorBaseState idleState)

    {

        (idleState as FoodPrinterIdleState).ForceSwapIcon();

    }

}
