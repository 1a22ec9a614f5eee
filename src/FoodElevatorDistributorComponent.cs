using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using Newtonsoft.Json;

public class FoodElevatorDistributorComponent : DistributorComponent
{
    private const int MAX_ITEMS = 10;
    private const float SHELF_MOVEMENT_DURATION = 1.0f;
    private const string FOOD_ELEVATOR_SAVE_FILE_NAME = "FoodElevatorSaveFile";
    private const string FOOD_ELEVATOR_FLOOR_INDEX_KEY = "FoodElevatorOnIndexKey";
    private const string FOOD_ELEVATOR_SHELF_HIDDEN_KEY = "FoodElevatorShelfHiddenKey";

    #region Members -------------------------------------------------------------------------
    [Header("Food Elevator Specific")]
    [SerializeField]
    private FoodElevatorController m_Controller;

    private List<Tweener> m_ShakeTweeners = new List<Tweener>();
    private List<Hashtable> m_WaitingObjectData = new List<Hashtable>();

    private bool m_IsElevatorBetweenFloors;
    private int m_FloorIndexElevatorIsOn;

    #endregion -------------------------------------------------------------------------


    #region Public Methods ------------------------------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_ShakeTweeners != null)
        {
            for (int i = 0; i < m_ShakeTweeners.Count; i++)
            {
                if (m_ShakeTweeners[i] != null)
                {
                    m_ShakeTweeners[i].Kill();
                }
            }
            m_ShakeTweeners.Clear();
            m_ShakeTweeners = null;
        }

        if (m_Controller != null)
        {
            m_Controller.DirectionChanged -= OnDirectionChanged;
        }

        if (m_WaitingObjectData != null)
        {
            m_WaitingObjectData.Clear();
            m_WaitingObjectData = null;
        }
    }

    /// <summary>
    ///  Initialize the FoodElevatorDistributorComponent details object, retrieves save data etc
    ///  This is the FoodElevatorDistributorComponent wrapper class
    /// for the specific food elevator details below.
    /// </summary>
    /// <param name="interactiveObject"></param>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        GameServices.Instance.ElevatorService.CurrentFoodElevator = this;
        if (ApplicationServices.Instance.LoadingScreenService.IsShowing == true)
        {
            ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone += PrepareToReceiveItemOnFadeComplete;
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += PrepareToReceiveItemOnFadeComplete;
        }
        else
        {
            PrepareToReceiveItem(true);
        }

        m_FloorIndexElevatorIsOn = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.FloorIndex;

        if (m_Controller != null)
        {
            m_Controller.DirectionChanged += OnDirectionChanged;
        }
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        if (GameServices.Instance.ElevatorService.CurrentFoodElevator != null && GameServices.Instance.ElevatorService.CurrentFoodElevator == this)
        {
            GameServices.Instance.ElevatorService.CurrentFoodElevator = null;
        }
    }

    public override void RestockDistributor()
    {
    }

    public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
    {
        bool isPossible = m_AttachedObjects.Count < MAX_ITEMS;
        isPossible &= base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
        isPossible &= (m_Controller != null && m_Controller.CanAcceptItems) || m_AttachedObjects.Count == 0;
        return isPossible;
    }

    public override void PlayDropppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        if (draggingTransformationComponent != null && draggingTransformationComponent.InteractiveObject != null)
        {
            VisualBehaviourComponent transformationVisual = draggingTransformationComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
            if (transformationVisual != null)
            {
                // If we have a stackable, that means we have multiple items to highlight
                StackableComponent stackableComponent = transformationVisual.InteractiveObject.GetInteractiveComponent<StackableComponent>();
                List<VisualBehaviourComponent> allVisuals = new List<VisualBehaviourComponent>();
                if (stackableComponent != null)
                {
                    allVisuals.AddRange((stackableComponent.GetAllItemsInStack().Select(stack =>
                    {
                        return stack.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
                    })).ToList());
                }
                else
                {
                    allVisuals.Add(transformationVisual);
                }

                // Add shake tweeners to all of our visual components
                for (int i = 0; i < allVisuals.Count; i++)
                {
                    VisualBehaviourComponent visualComponentToShake = allVisuals[i];
                    if (visualComponentToShake != null && visualComponentToShake.VisualContainer != null)
                    {
                        Tweener shakeTweener = visualComponentToShake.VisualContainer.DOShakeRotation(SHELF_MOVEMENT_DURATION, 5.0f, 15).SetLoops(-1).OnKill(
                            () => {
                                visualComponentToShake.VisualContainer.localEulerAngles = Vector3.zero;
                            });
                        m_ShakeTweeners.Add(shakeTweener);
                    }
                }
            }

            // Always play the current direction regardless of whether or not we're holding items in the AcceptStack mode
            if (m_Controller != null)
            {
                m_Controller.StartSendingParticles();
            }
        }
    }

    public override void StopDroppedOnTransformationHintAsReceiver(TransformationComponent draggingTransformationComponent)
    {
        if (m_ShakeTweeners != null)
        {
            for (int i = 0; i < m_ShakeTweeners.Count; i++)
            {
                if (m_ShakeTweeners[i] != null)
                {
                    m_ShakeTweeners[i].Kill();
                }
            }
            m_ShakeTweeners.Clear();
        }

        if (m_Controller != null)
        {
            m_Controller.StopSendingParticles();
        }
    }

    public override void ProcessTransformation(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, Transform outputAnchor)
    {
        // Action to do on grabbed
        Action onGrabbedAction = () => 
        {
            InteractiveObject otherInteractiveObject = otherTransformationComponent.InteractiveObject;

            if (m_AttachedObjects.Contains(otherInteractiveObject) == true)
            {
                m_AttachedObjects.Remove(otherInteractiveObject);
            }

            otherInteractiveObject.GetInteractiveComponent<TransformationComponent>().IsCurrentlyTransforming = true;
            m_AttachedObjects.Add(otherInteractiveObject);
            otherInteractiveObject.IsSavableByRoom = false;

            // If we have particles going, stop them
            if (m_Controller != null)
            {
                m_Controller.StopSendingParticles();
            }
        };
        
        if (m_Controller != null)
        {
            m_Controller.SendItem(otherTransformationComponent, onGrabbedAction);
        }
    }

    protected override void SaveContent()
    {
        base.SaveContent();

        int initialNumberOfObjectsToSave = m_AttachedObjects.Count;
        for (int i = 0; i < m_WaitingObjectData.Count; i++)
        {
            // Retrieve data for currently looped savable sack
            Hashtable data = m_WaitingObjectData[i];
            if (data != null)
            {
                int waitingObjectIndex = i + initialNumberOfObjectsToSave;
                m_SaveHashTable.Add(ATTACHED_OBJECT_SAVE_KEY + waitingObjectIndex, data);
            }
        }

        m_SaveHashTable.Add(FOOD_ELEVATOR_FLOOR_INDEX_KEY, m_FloorIndexElevatorIsOn);
        m_SaveHashTable.Add(FOOD_ELEVATOR_SHELF_HIDDEN_KEY, m_IsElevatorBetweenFloors);
    }

    protected override void LoadContent(Hashtable hashtable)
    {
        // If we don't have save data then set us to our default state
        if (!hashtable.ContainsKey(FOOD_ELEVATOR_FLOOR_INDEX_KEY))
        {
            SetDefaultState();
            return;
        }

        foreach (DictionaryEntry entry in hashtable)
        {
            Hashtable currentObjectData = entry.Value as Hashtable;
            if (currentObjectData != null 
                && currentObjectData.ContainsKey("PrefabPath"))
            {
                m_WaitingObjectData.Add(currentObjectData);
            }
        }
    }

    protected override void DetachObject(InteractiveObject detachingObject)
    {
        // Sometimes we get click events that we didn't ask for, so we check 
        // the object list to see if it contains this item first
        if (m_AttachedObjects.Contains(detachingObject) == true)
        {
            m_AttachedObjects.Remove(detachingObject);

            detachingObject.RemoveOnObjectDragBeginAction(DetachObject);
            detachingObject.IsSavableByRoom = true;
        }

        detachingObject.GetInteractiveComponent<TransformationComponent>().IsCurrentlyTransforming = false;
        Organize();
    }

    #endregion ------------------------------------------------------------

    #region Food Elevator Details Methods ---------------------------------

    private bool ManualLinkedComopnentsCheck()
    {
        if (m_Controller == null)
        {
            return false;
        }

        if (m_AttachedObjects == null)
        {
            return false;
        }

        if (m_WaitingObjectData == null)
        {
            return false;
        }

        return true;
    }

    private void PrepareToReceiveItem(bool force = false)
    {
        // Check for manually linked components
        if (ManualLinkedComopnentsCheck() == false)
        {
            return;
        }

        if (!m_Controller.IsInitialized)
        {
            m_Controller.Initialized += () => 
            {
                PrepareToReceiveItem(force);
            };
            return;
        }

        if (m_Controller.CanReceiveItem())
        {
            // Go ahead and prepare the sender it's sending direction
            if (m_Controller.CurrentDirection != m_Controller.SendingDirection || force)
            {
                // Only switch the direction, if we were already ready to send an item it's catching when we
                // send (which we will be doing after "PrepareToReceiveItem" is called).
                if (m_Controller.CurrentDirection == m_Controller.SendingDirection && force)
                {
                    m_Controller.ToggleDirection();
                }

                InteractiveObject objectToSend = null;
                // If we have already attached objects (i.e. holding items in general acceptance mode)
                // then send the last item on the control
                if (m_AttachedObjects.Count > 0)
                {
                    // Get the last transform added
                    InteractiveObject nextObject = m_AttachedObjects.Last();
                    m_AttachedObjects.RemoveAt(m_AttachedObjects.Count - 1);
                    objectToSend = nextObject;
                }
                else if (m_WaitingObjectData.Count > 0)
                {
                    Hashtable nextObjectData = m_WaitingObjectData.First();
                    if (nextObjectData != null)
                    {
                        InteractiveObject nextObject = LoadAndInitializeObject(nextObjectData);
                        // This came from a saved sack so it might contain other data
                        // if we're in AcceptStacks mode
                        if (m_AcceptStacks == true)
                        {
                            // Check for stack
                            if (nextObjectData.ContainsKey(STACKED_OBJECT_COUNT_SAVE_KEY) && nextObject != null && nextObject.GetInteractiveComponent<StackableComponent>() != null)
                            {
                                InteractiveObject lastItemInStack = nextObject;

                                int stackedObjectCount = int.Parse(nextObjectData[STACKED_OBJECT_COUNT_SAVE_KEY].ToString());
                                for (int i = 0; i < stackedObjectCount; i++)
                                {
                                    Hashtable currentSackData = nextObjectData[STACKED_OBJECT_SAVE_KEY + i] as Hashtable;
                                    InteractiveObject stackedSack = LoadAndInitializeObject(currentSackData);
                                    if (stackedSack != null && stackedSack.GetInteractiveComponent<StackableComponent>() != null)
                                    {
                                        lastItemInStack.GetInteractiveComponent<StackableComponent>().StackChild(stackedSack.GetInteractiveComponent<StackableComponent>(), true);
                                        lastItemInStack = stackedSack;
                                    }
                                }
                            }
                        }

                        m_WaitingObjectData.RemoveAt(0);
                        objectToSend = nextObject;
                    }
                }

                if (objectToSend != null)
                {
                    m_Controller.ReceiveItem(objectToSend, AttachObject, m_FirstItemAnchor, OnObjectDragged, DetachObject);
                }
            }
        }
    }

    private void OnDirectionChanged()
    {
        PrepareToReceiveItem();
    }

    private void AttachObject(InteractiveObject interactiveObject)
    {
        if (m_AttachedObjects.Contains(interactiveObject) == true)
        {
            m_AttachedObjects.Remove(interactiveObject);
        }

        TransformationComponent otherTransformationComponent = interactiveObject.GetInteractiveComponent<TransformationComponent>();
        if (otherTransformationComponent != null)
        {
            otherTransformationComponent.IsCurrentlyTransforming = true;
        }

        m_AttachedObjects.Add(interactiveObject);
        interactiveObject.IsSavableByRoom = false;

        interactiveObject.AddOnObjectDragBeginAction(DetachObject);
    }

    private void OnObjectDragged(InteractiveObject interactiveObject)
    {
        // A member of the elevator is being dragged, stop watching it and add to the gameplay layer
        interactiveObject.RemoveOnObjectDragBeginAction(OnObjectDragged);
        if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null)
        {

            interactiveObject.transform.parent = FlowManager.Instance.CurrentView.transform;
            interactiveObject.transform.localScale = Vector3.one;
        }
        else
        {
#if DEBUG_LOGS_ENABLED && UNITY_EDITOR
            Debug.LogError("Avoid invoking FlowManager.Instance in FoodElevatorDistributorComponent. Instance is null.");
#endif
        }

        PrepareToReceiveItem();
    }

    private void PrepareToReceiveItemOnFadeComplete()
    {
        ApplicationServices.Instance.LoadingScreenService.m_OnLoadingScreenOutroDone -= PrepareToReceiveItemOnFadeComplete;
        ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= PrepareToReceiveItemOnFadeComplete;
        PrepareToReceiveItem(true);
    }

    private void SetDefaultState()
    {
        m_IsElevatorBetweenFloors = false;
        m_FloorIndexElevatorIsOn = GameServices.Instance.CameraInteractiveObjectService.CurrentFloor.FloorIndex;
    }

    #endregion
}
