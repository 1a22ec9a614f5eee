/*
 * Collects touch, drag, tap, camera and spawn input in typed buffers held by m_BuffersHandler.
 * Once Init has run, it resolves them each LateUpdate by passing raycast results from
 * m_RaycastHandler to the solvers in m_SolversHandler, then moving or placing the affected
 * objects. Each frame swaps the buffers, applies queued clears, filters taps and character drags,
 * processes the buffers in a fixed order, notifies drag-status listeners and prunes the
 * touched-object map. m_DraggableObjectsTouched is the state these steps share: touch and drag
 * handlers add entries, end, tap and clear handlers remove them, and the camera step reads it to
 * decide whether the camera may move. Drag moves and drag ends try a horizontal solve first and
 * fall back to repeated vertical casts that restart from any blocker found, while spawned objects
 * are placed with a stationary sphere cast whose radius can be widened by re-registering.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does nothing until Init sets m_HasInitialized, and stops again after CleanUp. The serialized
/// handlers must be assigned in the inspector, because every step reaches them without a null
/// check.
/// </summary>
public class InteractionManagerService : MonoBehaviour
{
    //=======================================================================================================================================================================
    // Constants
    //=======================================================================================================================================================================
    private const float INTERACTIVE_OBJECT_MOVEMENT_SPEED = 0.15f;
    /// <summary>
    /// Default upper bound for the widening spawn sphere-cast radius, used when an entry carries no
    /// positive custom maximum of its own.
    /// </summary>
    private const float MAX_INTERACTIVE_OBJECT_SPAWN_RADIUS = 3.5f;

    //=======================================================================================================================================================================
    // SerializeFields
    //=======================================================================================================================================================================
    //IM - Components
    [SerializeField][Header("IM - Components")] private RaycastHandler m_RaycastHandler;
    /// <summary>
    /// Owns every interaction buffer. The private buffer properties and the Register/Unregister
    /// methods all read and write through it.
    /// </summary>
    [SerializeField] private InteractionBuffersHandler m_BuffersHandler;
    /// <summary>
    /// Receives every SolverInput built here and returns the SolverOutput that decides whether an
    /// object moves, is placed, or is reported as a placement failure.
    /// </summary>
    [SerializeField] private InteractionSolversHandler m_SolversHandler;

    //=======================================================================================================================================================================
    // Data
    //=======================================================================================================================================================================
    private Dictionary<InteractiveObject, TouchEvent> m_DraggableObjectsTouched = new Dictionary<InteractiveObject, TouchEvent>();
    /// <summary>
    /// Scratch dictionary that CleanUpDraggableObjectTouchedDictionary fills and then swaps with
    /// m_DraggableObjectsTouched, so the two instances trade roles each frame.
    /// </summary>
    private Dictionary<InteractiveObject, TouchEvent> m_TempDraggableObjectTouchedDictionary = new Dictionary<InteractiveObject, TouchEvent>();
    /// <summary>
    /// Reused list that ProcessCameraBuffer clears and refills each frame with the touch events of
    /// every touched object, then hands to the camera solver.
    /// </summary>
    private List<TouchEvent> m_CameraDraggedObjectTouchEvents = new List<TouchEvent>();
    /// <summary>
    /// Set in OnLateUpdateBegin and reset in OnLateUpdateEnd, so it is true only during a
    /// LateUpdate in which an object was already touched or a tap was buffered when the frame
    /// began.
    /// </summary>
    private bool m_DraggableObjectTouchedThisFrame;
    /// <summary>
    /// Guards both LateUpdate and Init. Init runs its body once until CleanUp clears this flag.
    /// </summary>
    private bool m_HasInitialized;

    /// <summary>
    /// Static, so every instance shares one value. It is recomputed each frame by
    /// UpdateCharacterTouchedOrDraggedFlag and reset by CleanUp.
    /// </summary>
    private static bool s_CharacterTouchedOrDragged = false;

    /// <summary>
    /// Filled only through RegisterUISolvableComponent and UnregisterUISolvableComponent. CleanUp
    /// leaves it untouched.
    /// </summary>
    private List<BaseUISolvableComponent> m_UISolvableComponents = new List<BaseUISolvableComponent>();

    //=======================================================================================================================================================================
    // Actions
    //=======================================================================================================================================================================
    private Action<List<InteractionData>, List<InteractionData>, List<InteractionData>, List<InteractionData>> m_OnDragBuffersProcessedNotifyAction;
    /// <summary>
    /// Buffer types queued by ClearBufferforFrame. They are emptied together at the start of the
    /// next preprocessing step, not at the moment they are queued.
    /// </summary>
    private List<GameEnums.eInteractionBufferType> m_BuffersToBeClearedThisFrame = new List<GameEnums.eInteractionBufferType>();

    //=======================================================================================================================================================================
    // Properties
    //=======================================================================================================================================================================
    private List<InteractionData> TouchBeginBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.TOUCH_BEGIN, false); } }
    /// <summary>
    /// Each buffer property asks m_BuffersHandler for the list on every access, always passing
    /// false as the second argument to GetBuffer.
    /// </summary>
    private List<InteractionData> DragBeginBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.DRAG_BEGIN, false); } }
    private List<InteractionData> DragMovedBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.DRAG_MOVED, false); } }
    private List<InteractionData> DragEndBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.DRAG_END, false); } }
    private List<InteractionData> TapBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.TAP, false); } }
    private List<InteractionData> TouchEndBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.TOUCH_END, false); } }
    private List<InteractionData> CameraBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.CAMERA, false); } }
    private List<InteractionData> SpawedObjectBuffer { get { return m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.SPAWN_OBJECT, false); } }
    /// <summary>
    /// Returns the live list itself, so callers that change it change the registrations.
    /// </summary>
    public List<BaseUISolvableComponent> UISolvableComponents { get { return m_UISolvableComponents; } }
    public static bool CharacterTouchedOrDragged { get { return s_CharacterTouchedOrDragged; } }

    //=======================================================================================================================================================================
    // UnityMethods
    //=======================================================================================================================================================================
    private void LateUpdate()
    {
        // Before Init, or after CleanUp, the whole frame is skipped, which keeps the null
        // collections left by CleanUp from being touched.
        if (m_HasInitialized)
        {
            // The swap comes first, so every later step in this frame reads the buffers in the
            // state the swap leaves them.
            m_BuffersHandler.SwapBuffer();

            // Runs before any filtering, so the touched-this-frame flag reflects the touched map
            // as carried over from last frame and the tap count before taps are filtered.
            OnLateUpdateBegin();

            // Queued clears, tap filtering and character filtering must finish before any buffer
            // is processed, so the process steps only see entries that survived them.
            PerformPreProcessingBuffersLogics();

            // Begins and moves are handled before ends, so an object that began and ended within
            // one frame is added to the touched map and then removed again.
            ProcessTouchBeginBuffer();
            ProcessDragBeginBuffer();
            ProcessDragMovedBuffer();
            ProcessDragEndBuffer();

            ProcessTapEndBuffer();
            ProcessTouchEndBuffer();
            // The camera runs after the touch and drag steps have updated
            // m_DraggableObjectsTouched, because that map decides whether the camera may move.
            ProcessCameraBuffer();

            // Spawned objects are placed after all user-driven buffers in the same frame.
            ProcessSpawnedObjectBuffer();

            // Listeners get the drag buffers after processing, so DRAG_END entries already hold
            // the selected object written back by ProcessDragEndBuffer.
            NotifyServicesAboutBuffersStatus();

            // Pruning runs last, so objects no longer physically touched drop out of the map
            // before the next frame's camera check.
            CleanUpDraggableObjectTouchedDictionary();

            OnLateUpdateEnd();
        }
    }

    //=======================================================================================================================================================================
    // Functionalities
    //=======================================================================================================================================================================
    public void Init()
    {
        // A second call while initialized does nothing, so the handlers are never initialized
        // twice in a row.
        if (m_HasInitialized == false)
        {
            m_HasInitialized = true;

            // CleanUp releases the touched maps and the pending-clear list, so an Init after it
            // makes them again.
            if (m_DraggableObjectsTouched == null)
            {
                m_DraggableObjectsTouched = new Dictionary<InteractiveObject, TouchEvent>();
                m_TempDraggableObjectTouchedDictionary = new Dictionary<InteractiveObject, TouchEvent>();
                m_BuffersToBeClearedThisFrame = new List<GameEnums.eInteractionBufferType>();
            }

            // Solvers are initialized before buffers. Keep this order if either handler depends on
            // the other being ready.
            m_SolversHandler.Initialize();
            m_BuffersHandler.Initialize();
        }
    }

    /// <summary>
    /// After CleanUp both touched-object dictionaries and the pending-clear list are null.
    /// LateUpdate stops at the flag, and calling Init again recreates them.
    /// </summary>
    public void CleanUp()
    {
        // Clearing the flag first means a LateUpdate that runs after this point returns at once
        // instead of reading the collections set to null below.
        m_HasInitialized = false;
        m_DraggableObjectsTouched.Clear();
        m_DraggableObjectsTouched = null;

        m_TempDraggableObjectTouchedDictionary.Clear();
        m_TempDraggableObjectTouchedDictionary = null;

        m_OnDragBuffersProcessedNotifyAction = null;

        // The flag is static, so it is reset here or it would keep reporting a character drag from
        // before the cleanup.
        s_CharacterTouchedOrDragged = false;

        // Only this list is null-checked, so a second CleanUp without an Init between them reaches
        // the Clear calls on the already-null dictionaries above.
        if (m_BuffersToBeClearedThisFrame != null)
        {
            m_BuffersToBeClearedThisFrame.Clear();
            m_BuffersToBeClearedThisFrame = null;
        }

        m_BuffersHandler.CleanUp();
        m_RaycastHandler.CleanUp();
        m_SolversHandler.CleanUp();
    }

    /// <summary>
    /// Adds the data to the named buffer as is. It is read at the earliest on the next LateUpdate,
    /// after the buffers are swapped.
    /// </summary>
    public void RegisterToBuffer(GameEnums.eInteractionBufferType bufferType, InteractionData interactionData)
    {
        m_BuffersHandler.AddToBuffer(bufferType, interactionData);
    }

    /// <summary>
    /// Drops the object from the touched map and from every buffer, so a destroyed or disabled
    /// object is not processed later this frame or the next.
    /// </summary>
    public void UnregisterInteractiveObjectFromBuffers(InteractiveObject interactiveObject)
    {
        RemoveFromDraggableObjectsTouched(interactiveObject);
        m_BuffersHandler.RemoveObjectFromAllBuffers(interactiveObject);
    }

    /// <summary>
    /// The two true arguments fill the slots that ProcessDragEndBuffer reads back as
    /// m_IsSimulatedData and m_VerticalCastOnly, with a default touch event and a zero simulated
    /// camera position. As simulated data, the drag-end step uses SimulateHorizontalRaycast instead
    /// of a real horizontal cast.
    /// </summary>
    public void RegisterSimulatedDragEndDataVerticalOnly(InteractiveObject interactiveObject)
    {
        InteractionData simulatedDragEndData = new InteractionData(interactiveObject, new TouchEvent(), GameEnums.eTouchState.NONE, true, true, Vector3.zero);
        m_BuffersHandler.AddToBuffer(GameEnums.eInteractionBufferType.DRAG_END, simulatedDragEndData);
    }

    /// <summary>
    /// The negative default radii act as "no custom value". ProcessSpawnedObjectBuffer widens the
    /// radius only when it is positive, and applies MAX_INTERACTIVE_OBJECT_SPAWN_RADIUS when the
    /// maximum is zero or below.
    /// </summary>
    public void RegisterToSpawnedObjectBuffer( InteractiveObject targetInteractiveObject
                                             , bool ignoreReceivingItems = false
                                             , float customOverlapSphereCastRadius = -1f
                                             , float customMaxOverlapSphereCastRadius = -1f)
    {
        // Unlike the buffer properties, this reads the spawn buffer with true as the second
        // argument.
        List<InteractionData> spawnedObjectBuffer = m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.SPAWN_OBJECT, true);

        int indexOut = -1;
        // Only one pending spawn entry per object is kept, so repeated registrations before
        // processing are ignored, including any new radii they carry.
        if (InteractionDataHelper.ContainsInteractiveObject(spawnedObjectBuffer, targetInteractiveObject, out indexOut))
        {
            // Don't re-add to the buffer if the object is already in
            return;
        }

        int insertPositionIndex = 0;

        //If we are registering a character, we should force it to be placed on the bottom of the spawn buffer
        if (targetInteractiveObject.GetInteractiveComponent<CharacterComponent>() != null)
        {
            insertPositionIndex = 0;    
        }
        else
        {
            //Move items from bottom of the list
            for (int i = spawnedObjectBuffer.Count - 1; i >= 0; i--)
            {
                if (targetInteractiveObject.transform.position.y < spawnedObjectBuffer[i].m_InteractiveObject.transform.position.y)
                {
                    insertPositionIndex = (i + 1);
                    break;
                }
            }
        }

        // The spawn-specific fields go in the trailing positional arguments:
        // ignore-receiving-items status and the two custom sphere-cast radii that
        // ProcessSpawnedObjectBuffer reads back.
        InteractionData newEntry = new InteractionData(targetInteractiveObject, new TouchEvent(), GameEnums.eTouchState.NONE, false, false, Vector3.zero, false, default(RaycastHit), false, null, ignoreReceivingItems, customOverlapSphereCastRadius, customMaxOverlapSphereCastRadius);
        spawnedObjectBuffer.Insert(insertPositionIndex, newEntry);
    }

    public void UnregisterFromSpawnObjectBuffer(InteractiveObject interactiveObject)
    {
        // Removes only the first matching entry, which is enough because
        // RegisterToSpawnedObjectBuffer refuses duplicates. A missing object is ignored.
        List<InteractionData> spawnedObjectBuffer = m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.SPAWN_OBJECT, true);

        InteractionData interactionDataToRemove = null;

        for (int i = 0; i < spawnedObjectBuffer.Count; i++)
        {
            InteractionData interactionData = spawnedObjectBuffer[i];
            if (interactionData != null && interactionData.ContainsInteractiveObject(interactiveObject))
            {
                interactionDataToRemove = interactionData;
                break;
            }
        }

        if (interactionDataToRemove != null)
        {
            spawnedObjectBuffer.Remove(interactionDataToRemove);
        }
    }

    public void RegisterUISolvableComponent(BaseUISolvableComponent component)
    {
        m_UISolvableComponents.Add(component);
    }

    public void UnregisterUISolvableComponent(BaseUISolvableComponent component)
    {
        m_UISolvableComponents.Remove(component);
    }

    /// <summary>
    /// Delegates directly to the solvers handler, so what comes back for an unknown type depends on
    /// its lookup.
    /// </summary>
    public T GetSolverByType<T>() where T : BaseInteractionSolver
    {
        return m_SolversHandler.GetSolverByType<T>();
    }

    /// <summary>
    /// Runs the same start-moving solver pass as a drag begin, but with pick set to false, buffer
    /// type NONE and no raycast data, and without touching the touched map.
    /// </summary>
    public void ReleaseObject(InteractionData interactionData)
    {
        bool pickInteractionSolver = false;

        SolverInput solverInput = new SolverInput(interactionData
                                                , customRaycastData: null
                                                , solverInputBufferType: GameEnums.eInteractionBufferType.NONE
                                                );

        m_SolversHandler.SolversProcessStartMovingInteractiveObject(solverInput, pickInteractionSolver);
    }


    /// <summary>
    /// Removing before adding keeps a delegate that registers twice from being invoked twice. A
    /// null action is ignored.
    /// </summary>
    public void RegisterToDragBufferStatusNotification(Action<List<InteractionData>, List<InteractionData>, List<InteractionData>, List<InteractionData>> action)
    {
        if (action != null)
        {
            m_OnDragBuffersProcessedNotifyAction -= action;
            m_OnDragBuffersProcessedNotifyAction += action;
        }
    }

    public void UnregisterToDragBufferStatusNotification(Action<List<InteractionData>, List<InteractionData>, List<InteractionData>, List<InteractionData>> action)
    {
        if (action != null)
        {
            m_OnDragBuffersProcessedNotifyAction -= action;
        }
    }

    /// <summary>
    /// Deferred rather than immediate: the buffer is cleared at the start of the next preprocessing
    /// step, after the swap. After CleanUp the list is null, so requests are dropped until Init
    /// runs again.
    /// </summary>
    public void ClearBufferforFrame(GameEnums.eInteractionBufferType bufferType)
    {
        if (m_BuffersToBeClearedThisFrame != null)
        {
            m_BuffersToBeClearedThisFrame.Add(bufferType);
        }
    }

    /// <summary>
    /// Before emptying the list, each listed object is taken out of the touched map, so a cleared
    /// drag does not keep the camera step treating it as touched.
    /// </summary>
    private void ClearBuffer(GameEnums.eInteractionBufferType bufferType)
    {
        List<InteractionData> currentBuffer = m_BuffersHandler.GetBuffer(bufferType, false);
        if (currentBuffer != null)
        {
            for (int i = 0; i < currentBuffer.Count; i++)
            {
                if (currentBuffer[i] != null)
                {
                    InteractiveObject interactiveObject = currentBuffer[i].m_InteractiveObject;
                    if (interactiveObject != null)
                    {
                        RemoveFromDraggableObjectsTouched(interactiveObject);
                    }
                }
            }

            currentBuffer.Clear();
        }
    }

    private void ClearBuffersOnPreProcessingBuffers()
    {
        // Duplicate requests for one type are harmless: the second ClearBuffer finds an empty
        // list.
        for (int i = 0; i < m_BuffersToBeClearedThisFrame.Count; i++)
        {
            ClearBuffer(m_BuffersToBeClearedThisFrame[i]);
        }

        m_BuffersToBeClearedThisFrame.Clear();
    }

    /// <summary>
    /// Remove redundant tap event, which is fired from the same tap that was used to pick up an object
    /// </summary>
    private void FilterTapBufferOnPreProcessingBuffers()
    {
        // The three passes run in order: all taps are dropped when any drag or spawn entry exists,
        // then taps on objects outside the current floor height are dropped, then only the first
        // remaining tap is kept. Each dropped object also leaves the touched map.
        List<InteractionData> tapBuffer = TapBuffer;

        //Clear Taps if there are any drag events happening
        if(this.TapBuffer.Count > 0)
        {
            if (DragBeginBuffer.Count > 0 || 
                DragMovedBuffer.Count > 0 ||
                DragEndBuffer.Count > 0 ||
                SpawedObjectBuffer.Count > 0)
            {
                for (int i = 0; i < tapBuffer.Count; i++)
                {
                    InteractiveObject interactiveObject = tapBuffer[i].m_InteractiveObject;
                    if (interactiveObject != null)
                    {
                        RemoveFromDraggableObjectsTouched(interactiveObject);
                    }
                }

                TapBuffer.Clear();
            }
        }

        //Remove Tap Events that happen outside the current floor height
        for (int i = tapBuffer.Count - 1; i >= 0; i--)
        {
            InteractiveObject interactiveObject = tapBuffer[i].m_InteractiveObject;

            if (interactiveObject != null)
            {
                if (m_RaycastHandler.IsPositionWithingCurrentFloorHeight(interactiveObject.transform.position) == false)
                {
                    RemoveFromDraggableObjectsTouched(interactiveObject);
                    tapBuffer.RemoveAt(i);
                }
            }
        }

        //Clear taps collided with more than 1 object
        if (tapBuffer.Count > 1)
        {
            for (int i = 1; i < tapBuffer.Count; i++)
            {
                InteractiveObject interactiveObject = tapBuffer[i].m_InteractiveObject;
                if (interactiveObject != null)
                {
                    RemoveFromDraggableObjectsTouched(interactiveObject);
                }
            }

            tapBuffer.RemoveRange(1, TapBuffer.Count - 1);
        }
    }

    /// <summary>
    /// Remove redundant drag events, when dragging characters. The original game only accepts a single character to be dragged.
    /// </summary>
    private void FilterDragBeginBufferForCharactersOnPreProcessingBuffers()
    {
        // Walks DRAG_BEGIN from the end, so among characters that pass the checks, the one nearest
        // the end of the list is accepted and every earlier character is cancelled.
        List<InteractionData> dragBeginBuffer = DragBeginBuffer;
        List<InteractionData> dragMovedBuffer = DragMovedBuffer;

        bool characterInteractionEnabled = false;

        for (int i = dragBeginBuffer.Count - 1; i >= 0; i--)
        {
            InteractionData interactionData = dragBeginBuffer[i];
            if (interactionData.m_InteractiveObject != null &&
                interactionData.m_InteractiveObject.GetInteractiveComponent<CharacterComponent>() != null)
            {
                CharacterComponent characterComponent = interactionData.m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();

                bool cancelTouch = false;

                // A character is cancelled when one is already accepted this frame. It is also
                // cancelled when a tray character is touched and this character's name differs
                // from the tray's. Otherwise it is cancelled when any DRAG_MOVED entry holds an
                // object whose CharacterComponent is not this one, which includes objects with no
                // CharacterComponent at all.
                if (characterInteractionEnabled)
                {
                    cancelTouch = true;
                }
                else if (CharacterTrayItemManager.CharacterTouchedOrDraggedInTray)
                {
                    cancelTouch = characterComponent.CharacterName != CharacterTrayItemManager.TrayTouchedOrDraggedCharacterType;
                }
                else
                {
                    //Check if any of the touches have touching drag moved
                    for (int j = 0; j < dragMovedBuffer.Count; j++)
                    {
                        if (dragMovedBuffer[j].m_InteractiveObject != null)
                        {
                            CharacterComponent dragMovedCharacterComponent = dragMovedBuffer[j].m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
                            if (dragMovedCharacterComponent != characterComponent)
                            {
                                cancelTouch = true;
                                break;
                            }
                        }
                    }
                }
                
                if (cancelTouch)
                {
                    //Invalidate touch
                    interactionData.m_InteractiveObject.CancelTouch();
                    dragBeginBuffer.Remove(interactionData);

                    InteractionDataHelper.TryRemoveDataContainingInteractiveObject(DragMovedBuffer, interactionData.m_InteractiveObject);
                    RemoveFromDraggableObjectsTouched(interactionData.m_InteractiveObject);
                }
                else
                {
                    characterInteractionEnabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Runs after the character filter, so it only counts character drags that survived. It is true
    /// when any DRAG_BEGIN or DRAG_MOVED entry has a CharacterComponent, with DRAG_MOVED checked
    /// only if DRAG_BEGIN found none.
    /// </summary>
    private void UpdateCharacterTouchedOrDraggedFlag()
    {
        List<InteractionData> dragBeginBuffer = DragBeginBuffer;
        List<InteractionData> dragMovedBuffer = DragMovedBuffer;

        bool isCharacterTouched = false;

        //Check if any of the touches have beginning drag
        for (int j = 0; j < dragBeginBuffer.Count; j++)
        {
            if (dragBeginBuffer[j].m_InteractiveObject != null)
            {
                CharacterComponent dragMovedCharacterComponent = dragBeginBuffer[j].m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
                if (dragMovedCharacterComponent != null)
                {
                    isCharacterTouched = true;
                    break;
                }
            }
        }

        //Check if any of the touches have touching drag moved
        if (!isCharacterTouched)
        {
            for (int j = 0; j < dragMovedBuffer.Count; j++)
            {
                if (dragMovedBuffer[j].m_InteractiveObject != null)
                {
                    CharacterComponent dragMovedCharacterComponent = dragMovedBuffer[j].m_InteractiveObject.GetInteractiveComponent<CharacterComponent>();
                    if (dragMovedCharacterComponent != null)
                    {
                        isCharacterTouched = true;
                        break;
                    }
                }
            }
        }

        s_CharacterTouchedOrDragged = isCharacterTouched;
    }

    /// <summary>
    /// ClearBuffersOnPreProcessingBuffers dereferences m_BuffersToBeClearedThisFrame without a null
    /// check, and that list is null only between CleanUp and Init, when LateUpdate does not reach
    /// this method.
    /// </summary>
    private void PerformPreProcessingBuffersLogics()
    {
        ClearBuffersOnPreProcessingBuffers();

        FilterTapBufferOnPreProcessingBuffers();

        FilterDragBeginBufferForCharactersOnPreProcessingBuffers();

        UpdateCharacterTouchedOrDraggedFlag();
    }

    /// <summary>
    /// Lets the solvers swap the touched object for another one to act on. When the output carries
    /// no updated target data, the touched object itself is returned, so callers always get a
    /// non-null object when given one.
    /// </summary>
    private InteractiveObject UpdateSelectedObjectReference(InteractiveObject touchedObject)
    {
        InteractionData inputData = new InteractionData(touchedObject);

        SolverInput solverInput = new SolverInput(inputData
                                                , customRaycastData: null
                                                , solverInputBufferType: GameEnums.eInteractionBufferType.NONE
                                                );

        SolverOutput solverOutput = m_SolversHandler.SolversUpdateSelectedObjectReference(solverInput);

        InteractiveObject selectedObject = solverOutput.m_UpdatedTargetInteractionData != null ? solverOutput.m_UpdatedTargetInteractionData.m_InteractiveObject : touchedObject;

        return selectedObject;
    }

    /// <summary>
    /// Only records each touched object with its touch event in the touched map. Solvers are not
    /// involved until a drag, tap or end arrives.
    /// </summary>
    private void ProcessTouchBeginBuffer()
    {
        for (int i = 0; i < TouchBeginBuffer.Count; i++)
        {
            if (InteractionDataNullRefCheck(TouchBeginBuffer[i], GameEnums.eInteractionBufferType.TOUCH_BEGIN) == false)
            {
                continue;
            }

            InteractiveObject interactiveObject = TouchBeginBuffer[i].m_InteractiveObject;
            TouchEvent touchEvent = TouchBeginBuffer[i].m_TouchEvent;

            AddToDraggableObjectsTouched(interactiveObject, touchEvent);
        }
    }

    private void ProcessDragBeginBuffer()
    {
        for (int i = 0; i < DragBeginBuffer.Count; i++)
        {
            if (InteractionDataNullRefCheck(DragBeginBuffer[i], GameEnums.eInteractionBufferType.DRAG_BEGIN) == false)
            {
                continue;
            }

            TouchEvent evt = DragBeginBuffer[i].m_TouchEvent;
            InteractiveObject interactiveObject = DragBeginBuffer[i].m_InteractiveObject;

            // Every later step uses the selected object, which the solvers may have swapped for
            // the touched one.
            InteractiveObject selectedObject = UpdateSelectedObjectReference(interactiveObject);

            selectedObject.CacheDragStartInfo();
            selectedObject.CallOnObjectDragBeginAction();

            InteractionData inputData = new InteractionData(selectedObject);

            SolverInput solverInput = new SolverInput(inputData
                , customRaycastData: null
                , solverInputBufferType: GameEnums.eInteractionBufferType.DRAG_BEGIN
                );

            // Passes pick as true, unlike ReleaseObject, with DRAG_BEGIN as the buffer type.
            m_SolversHandler.SolversProcessStartMovingInteractiveObject(solverInput, true);

            // Re-keys the touched map from the touched object to the selected one, keeping the
            // same touch event, so later drag-moved and drag-end frames find the object that is
            // actually moving.
            RemoveFromDraggableObjectsTouched(interactiveObject);
            AddToDraggableObjectsTouched(selectedObject, evt);

            // Every accepted drag begin hides the current tray. The two flags are passed to the
            // tray handler as is.
            GameServices.Instance.UIService.TrayHandler.HideCurrentTray(true, false);
        }
    }

    private void ProcessDragMovedBuffer()
    {
        for (int i = 0; i < DragMovedBuffer.Count; i++)
        {
            SolverOutput solverOutput = null;
            if (InteractionDataNullRefCheck(DragMovedBuffer[i], GameEnums.eInteractionBufferType.DRAG_MOVED) == false)
            {
                continue;
            }

            TouchEvent evt = DragMovedBuffer[i].m_TouchEvent;
            InteractiveObject interactiveObject = DragMovedBuffer[i].m_InteractiveObject;
            // The visual component is read from the touched object, not the selected one, so
            // invalid-interaction feedback and the drop-shadow change below apply to the object
            // under the finger.
            VisualBehaviourComponent visualBehaviourComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();

            InteractiveObject selectedObject = UpdateSelectedObjectReference(interactiveObject);

            // Called whether or not the selected object is draggable. Only draggable objects go on
            // to raycasts and movement.
            selectedObject.ProcessDragMovedBehaviour(true);

            if (selectedObject.IsDraggable)
            {
                InteractiveObject suggestedObjectAnchor = null;

                InteractionData inputData = new InteractionData(selectedObject, evt);
                InteractionData horizontalInterferingBlocker = null;
                // The horizontal pass also returns any blocker it hit. That blocker seeds the
                // first vertical cast below.
                SolverOutput horizontalSolverOutput = DoHorizontalRaycastForDragMovedObject(inputData, out horizontalInterferingBlocker);

                //Output is determined from the result of the horizontal cast solver
                bool outputDeterminedFromHorizontalCast = horizontalSolverOutput.m_HasSolverPerformedAction;
                if (outputDeterminedFromHorizontalCast)
                {
                    if (horizontalSolverOutput.m_SuggestedObjectMoveAnchorData != null)
                    {
                        suggestedObjectAnchor = horizontalSolverOutput.m_SuggestedObjectMoveAnchorData.m_InteractiveObject;
                    }

                    solverOutput = horizontalSolverOutput;
                }

                // Each vertical cast starts from the blocker found by the previous cast, and stops
                // at the first one a solver acts on or at the iteration limit. When the horizontal
                // pass found no blocker, no vertical cast runs and the loop only counts up to the
                // limit, leaving verticalOutputProduced false.
                if (!outputDeterminedFromHorizontalCast)
                {
                    InteractionData autoRaycastBlockerRaycastData = horizontalInterferingBlocker;
                    int retryCount = 0;

                    bool verticalOutputProduced = false;
                    while (!verticalOutputProduced && retryCount < GameConstants.Common.WHILE_LOOP_VERTICAL_CAST_ITERATION_LIMIT)
                    {
                        retryCount++;

                        if (autoRaycastBlockerRaycastData != null)
                        {
                            SolverOutput verticalSolverOutput = DoVerticalRaycastForDragMovedObject(inputData, autoRaycastBlockerRaycastData, out autoRaycastBlockerRaycastData);

                            verticalOutputProduced = verticalSolverOutput.m_HasSolverPerformedAction;
                            if (verticalOutputProduced)
                            {
                                if (verticalSolverOutput.m_SuggestedObjectMoveAnchorData != null)
                                {
                                    suggestedObjectAnchor = verticalSolverOutput.m_SuggestedObjectMoveAnchorData.m_InteractiveObject;
                                }

                                solverOutput = verticalSolverOutput;
                            }
                        }
                    }

                    // With no solver acting on either pass, the object still moves below, using
                    // the INTERACTION_MANAGER_MOVE path and any anchor, after the
                    // invalid-interaction feedback runs.
                    if (!verticalOutputProduced)
                    {
                        if (visualBehaviourComponent != null)
                        {
                            visualBehaviourComponent.OnInvalidInteraction();
                        }

                        interactiveObject.DeactivateDropShadow();
                    }
                }

                // Refreshes the stored touch event each move, so the camera step and later frames
                // see the latest position for this object.
                AddToDraggableObjectsTouched(selectedObject, evt);

                if (solverOutput != null)
                {
                    // A solver result decides the movement type and may supply its own
                    // destination. Without one, the raycast-driven default move is used.
                    MoveInteractiveObject(inputData, solverOutput.m_SolverOutputMovementType, suggestedObjectAnchor, solverOutput.m_SolverDeterminedMovePosition);
                }
                else
                {
                    MoveInteractiveObject(inputData, GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE, suggestedObjectAnchor);
                }
            }
        }
    }

    private void ProcessDragEndBuffer()
    {
        // Walks backwards, and the check below pulls the index back to the last entry when
        // callbacks during an earlier iteration shrank the buffer.
        for (int i = DragEndBuffer.Count - 1; i >= 0; i--)
        {
            if (i >= DragEndBuffer.Count)
            {
                i = DragEndBuffer.Count - 1;
            }
            if (InteractionDataNullRefCheck(DragEndBuffer[i], GameEnums.eInteractionBufferType.DRAG_END) == false)
            {
                continue;
            }

            InteractiveObject interactiveObject = DragEndBuffer[i].m_InteractiveObject;

            InteractiveObject selectedObject = UpdateSelectedObjectReference(interactiveObject);

            selectedObject.CallOnObjectDragEndAction();

            // Writes the selected object back into the buffer entry, so drag-status listeners
            // notified later this frame see the object that was actually placed.
            DragEndBuffer[i].m_InteractiveObject = selectedObject;

            TouchEvent evt = DragEndBuffer[i].m_TouchEvent;

            selectedObject.ProcessDragEndBehaviour(true);

            // Non-draggable objects get their drag-end callbacks but no placement and no removal
            // from the touched map. CleanUpDraggableObjectTouchedDictionary prunes them at frame
            // end if they are no longer physically touched.
            if (selectedObject.IsDraggable)
            {  
                //Check for horizontal solver outputs
                SolverOutput horizontalSolverOutput = DoHorizontalRaycastForDragEndObject(DragEndBuffer[i]);

                bool solversHorizontalOutputPerformed = horizontalSolverOutput.m_HasSolverPerformedAction;

                //No Actions have been taken on horizontal region, check for vertical
                if (!solversHorizontalOutputPerformed)
                {
                    // Starts null, so the first vertical cast begins at the object's own position.
                    // Each later cast begins at the position the previous cast's blocker gives.
                    InteractionData verticalSolverRaycastTouchedObjectData = null;

                    int retryCount = 0;

                    //Loop and determine a stack position for the current object
                    bool solversVerticalOutputPerformed = false;
                    while (!solversVerticalOutputPerformed && retryCount < GameConstants.Common.WHILE_LOOP_ITERATION_LIMIT)
                    {
                        retryCount++;

                        //Check for vertical solver outputs
                        InteractionData raycastData = new InteractionData( selectedObject
                                                                         , evt
                                                                         , GameEnums.eTouchState.NONE
                                                                         , DragEndBuffer[i].m_IsSimulatedData
                                                                         , DragEndBuffer[i].m_VerticalCastOnly
                                                                         , DragEndBuffer[i].m_SimulatedCameraPosition
                                                                         );

                        SolverOutput verticalSolverOutput = DoVerticalRaycastForDragEndObject(raycastData, verticalSolverRaycastTouchedObjectData, out verticalSolverRaycastTouchedObjectData);

                        solversVerticalOutputPerformed = verticalSolverOutput.m_HasSolverPerformedAction;
                    }

                    // When neither pass places the object, the reset-drag service is told the
                    // placement failed.
                    if (!solversVerticalOutputPerformed)
                    {
                        GameServices.Instance.ResetDragService.NotifyObjectPlacementFailure(selectedObject);
                    }
                }

                RemoveFromDraggableObjectsTouched(selectedObject);
            }
        }
    }

    private void ProcessTapEndBuffer()
    {
        // After FilterTapBufferOnPreProcessingBuffers this buffer holds at most one entry. Each
        // tap goes to the tap solver, and its object leaves the touched map.
        for (int i = 0; i < TapBuffer.Count; i++)
        {
            if (InteractionDataNullRefCheck(TapBuffer[i], GameEnums.eInteractionBufferType.TAP) == false)
            {
                continue;
            }

            InteractiveObject interactiveObject = TapBuffer[i].m_InteractiveObject;
            InteractionData inputData = new InteractionData(interactiveObject);

            SolverInput solverInput = new SolverInput(inputData
                , customRaycastData: null
                , solverInputBufferType: GameEnums.eInteractionBufferType.TAP
                );

            m_SolversHandler.SolversProcessObjectTapped(solverInput);

            RemoveFromDraggableObjectsTouched(interactiveObject);
        }
    }

    private void ProcessTouchEndBuffer()
    {
        for (int i = 0; i < TouchEndBuffer.Count; i++)
        {
            if (InteractionDataNullRefCheck(TouchEndBuffer[i], GameEnums.eInteractionBufferType.TOUCH_END) == false)
            {
                continue;
            }

            InteractiveObject interactiveObject = TouchEndBuffer[i].m_InteractiveObject;
            // Both the touched object and the object the solvers select are removed, since
            // ProcessDragBeginBuffer may have stored the selected one in the map instead.
            InteractiveObject selectedObject = UpdateSelectedObjectReference(interactiveObject);

            RemoveFromDraggableObjectsTouched(interactiveObject);
            RemoveFromDraggableObjectsTouched(selectedObject);
        }
    }

    private void ProcessCameraBuffer()
    {
        bool processCameraInteraction = true;

        // Any touched object that is touchable but not draggable blocks all camera interaction
        // this frame.
        foreach (KeyValuePair<InteractiveObject, TouchEvent> touchEntry in m_DraggableObjectsTouched)
        {
            if (touchEntry.Key.IsTouchable && !touchEntry.Key.IsDraggable)
            {
                processCameraInteraction = false;
                break;
            }
        }

        m_CameraDraggedObjectTouchEvents.Clear();
        if (processCameraInteraction)
        {
            //Be default, if the IM doesn't process any touched or dragged objects, handle the camera behaviour
            foreach (KeyValuePair<InteractiveObject, TouchEvent> touchEntry in m_DraggableObjectsTouched)
            {
                m_CameraDraggedObjectTouchEvents.Add(touchEntry.Value);
            }

            if (m_CameraDraggedObjectTouchEvents.Count > 0)
            {
                m_SolversHandler.SolversProcessCameraInteraction(m_CameraDraggedObjectTouchEvents);
            }
            else if (CameraBuffer.Count > 0 && !m_DraggableObjectTouchedThisFrame)
            {
                for (int i = 0; i < CameraBuffer.Count; i++)
                {
                    SolverInput solverInput = new SolverInput(CameraBuffer[i], solverInputBufferType: GameEnums.eInteractionBufferType.CAMERA);
                    m_SolversHandler.SolversProcessCameraInteraction(solverInput);
                }
            }
        }
    }

    private void ProcessSpawnedObjectBuffer()
    {
        // Walks from the last index down, removing each entry before processing it.
        // Re-registrations made while processing are therefore not blocked by
        // RegisterToSpawnedObjectBuffer's duplicate check.
        for (int i = SpawedObjectBuffer.Count - 1; i >= 0; i--)
        {
            InteractionData interactionData = SpawedObjectBuffer[i];
            InteractiveObject interactiveObject = interactionData.m_InteractiveObject;
            SpawedObjectBuffer.RemoveAt(i);

            if (InteractionDataNullRefCheck(interactionData, GameEnums.eInteractionBufferType.SPAWN_OBJECT) == false)
            {
                continue;
            }

            bool ignoreReceivingItems = interactionData.m_IgnoreRecevingItemStatus;

            // The remaining spawn buffer is passed to the sphere cast along with the object and
            // its custom radius.
            List<InteractionData> overlapSphereCastResults = m_RaycastHandler.StationarySphereCastOnSpawnedObject(interactiveObject, SpawedObjectBuffer, interactionData.m_CustomOverlapSphereCastRadius);

            // Each spawned object gets the same drag-end behaviour as a dropped one before the
            // touch-end solvers try to place it.
            interactiveObject.ProcessDragEndBehaviour(true);

            InteractionData inputData = new InteractionData(interactiveObject);
            SolverInput solverInput = new SolverInput(  inputData
                                                      , customRaycastDataList: overlapSphereCastResults
                                                      , ignoreIsReceivingItemStatus: ignoreReceivingItems
                                                      , solverInputBufferType: GameEnums.eInteractionBufferType.SPAWN_OBJECT
                                                      , isTargetObjectStaticSpawned: true
                                                      );

            SolverOutput solverOutput = m_SolversHandler.SolversProcessObjectTouchEnd(solverInput);

            if (solverOutput.m_HasSolverPerformedAction == false)
            {
                //If containing spawned object, reregister for a wider casting radius if necessary
                if (ignoreReceivingItems && interactionData.m_CustomOverlapSphereCastRadius > 0)
                {
                    float nextCustomCastRadius = interactionData.m_CustomOverlapSphereCastRadius * 1.5f;
                    float nextMaxCastRadius = interactionData.m_CustomMaxOverlapSphereCastRadius <= 0 ? MAX_INTERACTIVE_OBJECT_SPAWN_RADIUS : interactionData.m_CustomMaxOverlapSphereCastRadius;

                    if (nextCustomCastRadius <= nextMaxCastRadius)
                    {
                        // Passes the entry's original maximum, not nextMaxCastRadius, so a
                        // non-positive maximum is replaced by the default again on each retry.
                        RegisterToSpawnedObjectBuffer(interactiveObject, true, (interactionData.m_CustomOverlapSphereCastRadius * 1.5f), interactionData.m_CustomMaxOverlapSphereCastRadius);
                    }
                    else
                    {
                        interactiveObject.StartDestruction(false);
                    }
                }
                else
                {
                    GameServices.Instance.ResetDragService.NotifyObjectPlacementFailure(interactiveObject);
                }
            }
        }
    }

    private void NotifyServicesAboutBuffersStatus()
    {
        if (m_OnDragBuffersProcessedNotifyAction != null)
        {
            List<InteractionData> dragBeginBuffer = m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.DRAG_BEGIN, false);
            List<InteractionData> dragMovedBuffer = m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.DRAG_MOVED, false);
            List<InteractionData> dragEndBuffer = m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.DRAG_END, false);
            // The spawn buffer is read with true as the second argument, the other three with
            // false.
            List<InteractionData> spawnObjectBuffer = m_BuffersHandler.GetBuffer(GameEnums.eInteractionBufferType.SPAWN_OBJECT, true);

            m_OnDragBuffersProcessedNotifyAction.Invoke(dragBeginBuffer, dragMovedBuffer, dragEndBuffer, spawnObjectBuffer);
        }
    }

    //Raycast Solvers
    private SolverOutput DoHorizontalRaycastForDragMovedObject(InteractionData inputData, out InteractionData interferingBlockerData)
    {
        // The out blocker is extracted from the same results the solver sees.
        // ProcessDragMovedBuffer uses it as the starting point of its vertical fallback.
        List<InteractionData> horizontalRaycastResults = m_RaycastHandler.HorizontalRaycast(inputData, true, true);
        interferingBlockerData = InteractionDataHelper.ExtractBlockerDataFromList(horizontalRaycastResults);

        SolverInput horizontalRaycastSolverInput = new SolverInput( inputData
                                                                  , customRaycastDataList: horizontalRaycastResults
                                                                  , solverInputBufferType: GameEnums.eInteractionBufferType.DRAG_MOVED
                                                                  , interactionManagerRaycastType: GameEnums.eInteractionManagerRaycastType.HORIZONTAL
                                                                  );

        SolverOutput horizontalSolverOutput = m_SolversHandler.SolversProcessObjectDragged(horizontalRaycastSolverInput);

        return horizontalSolverOutput;
    }

    private SolverOutput DoVerticalRaycastForDragMovedObject(InteractionData inputData, InteractionData previousBlockerRaycastData, out InteractionData interferingBlockerData)
    {
        var interactiveObject = inputData.m_InteractiveObject;

        Vector3 beginVerticalRaycastPosition = interactiveObject.transform.position;

        // After a blocker, the cast restarts from the blocker's processed version of the previous
        // hit point, which lets successive casts move past stacked blockers. The object itself is
        // not moved here.
        if (previousBlockerRaycastData != null)
        {
            beginVerticalRaycastPosition = previousBlockerRaycastData.m_InteractionBlocker.GetProcessedPosition(previousBlockerRaycastData.m_RaycastHit.point);
        }

        List<InteractionData> verticalRaycastResults = m_RaycastHandler.VerticalRaycast(inputData, true, true, beginVerticalRaycastPosition);
        interferingBlockerData = InteractionDataHelper.ExtractBlockerDataFromList(verticalRaycastResults);

        // The solver gets a fresh InteractionData holding only the object, without the touch event
        // from inputData.
        InteractionData emptyInteractionData = new InteractionData(interactiveObject);
        SolverInput verticalRaycastSolverInput = new SolverInput( emptyInteractionData
                                                                , customRaycastDataList: verticalRaycastResults
                                                                , solverInputBufferType: GameEnums.eInteractionBufferType.DRAG_MOVED
                                                                , interactionManagerRaycastType: GameEnums.eInteractionManagerRaycastType.VERTICAL
                                                                );

        SolverOutput verticalSolverOutput = m_SolversHandler.SolversProcessObjectDragged(verticalRaycastSolverInput);

        return verticalSolverOutput;
    }

    private SolverOutput DoHorizontalRaycastForDragEndObject(InteractionData raycastData)
    {
        // The empty list is always replaced: simulated entries, such as those from
        // RegisterSimulatedDragEndDataVerticalOnly, use the simulated horizontal cast and all
        // others use a real one.
        List<InteractionData> horizontalRaycastResults = new List<InteractionData>();

        if (raycastData.m_IsSimulatedData)
        {
            horizontalRaycastResults = m_RaycastHandler.SimulateHorizontalRaycast(raycastData, true, false);
        }
        else
        {
            horizontalRaycastResults = m_RaycastHandler.HorizontalRaycast(raycastData, true, false);
        }

        SolverInput horizontalRaycastSolverInput = new SolverInput( raycastData
                                                                  , customRaycastDataList: horizontalRaycastResults
                                                                  , solverInputBufferType: GameEnums.eInteractionBufferType.DRAG_END
                                                                  , interactionManagerRaycastType: GameEnums.eInteractionManagerRaycastType.HORIZONTAL
                                                                  );

        SolverOutput horizontalSolverOutput = m_SolversHandler.SolversProcessObjectTouchEnd(horizontalRaycastSolverInput);

        return horizontalSolverOutput;
    }

    private SolverOutput DoVerticalRaycastForDragEndObject(InteractionData inputData, InteractionData previousBlockerRaycastData, out InteractionData interferingBlockerData)
    {
        var interactiveObject = inputData.m_InteractiveObject;
        
        Vector3 beginVerticalRaycastPosition = interactiveObject.transform.position;
        // Unlike the drag-moved version, the blocker processes the object's current position
        // rather than the previous hit point.
        if (previousBlockerRaycastData != null)
        {
            beginVerticalRaycastPosition = previousBlockerRaycastData.m_InteractionBlocker.GetProcessedPosition(interactiveObject.transform.position);
        }

        // The object is moved to the cast start before casting, so each retry in
        // ProcessDragEndBuffer begins from where the previous blocker placed it.
        interactiveObject.transform.position = beginVerticalRaycastPosition;
        List<InteractionData> verticalRaycastResults = m_RaycastHandler.VerticalRaycast(inputData, true, true, beginVerticalRaycastPosition);
        interferingBlockerData = InteractionDataHelper.ExtractBlockerDataFromList(verticalRaycastResults);

        InteractionData emptyInteractionData = new InteractionData( interactiveObject
                                                                  , new TouchEvent()
                                                                  , GameEnums.eTouchState.NONE
                                                                  , inputData.m_IsSimulatedData
                                                                  , inputData.m_VerticalCastOnly
                                                                  , inputData.m_SimulatedCameraPosition
                                                                  );

        SolverInput verticalRaycastSolverInput = new SolverInput( emptyInteractionData
                                                                , customRaycastDataList: verticalRaycastResults
                                                                , solverInputBufferType: GameEnums.eInteractionBufferType.DRAG_END
                                                                , interactionManagerRaycastType: GameEnums.eInteractionManagerRaycastType.VERTICAL
                                                                );

        SolverOutput verticalSolverOutput = m_SolversHandler.SolversProcessObjectTouchEnd(verticalRaycastSolverInput);

        return verticalSolverOutput;
    }

    //Movement
    /// <summary>
    /// Moves the dragged object according to the solver output movement type
    /// </summary>
    private void MoveInteractiveObject(InteractionData targetObjectData, GameEnums.eSolverOutputMovementType solverOutputMovementType, InteractiveObject suggestedAnchorObject = null, Vector3 solverDeterminedMovementAnchor = default(Vector3))
    {
        // The screen position is offset for the object before the ray is built, so all three
        // movement paths follow the same adjusted ray.
        var interactiveObject = targetObjectData.m_InteractiveObject;
        var evt = targetObjectData.m_TouchEvent;

        var offsettedScreenPosition = m_RaycastHandler.GetInteractiveObjectOffsettedScreenPosition(interactiveObject, evt.position);
        var cameraRay = CameraManager.Instance["GameSceneCamera"].ScreenPointToRay(offsettedScreenPosition);

        // Only three movement types are handled. Any other value leaves the object where it is
        // this frame.
        switch (solverOutputMovementType)
        {
            case GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE_TO_CUSTOM_ANCHOR:
                {
                    MoveInteractiveObjectToPredeterminedAnchor(interactiveObject, solverDeterminedMovementAnchor);
                    break;
                }
            case GameEnums.eSolverOutputMovementType.FIXED_Z:
                {
                    MoveObjectFixedZ(cameraRay, interactiveObject);
                    break;
                }
            case GameEnums.eSolverOutputMovementType.INTERACTION_MANAGER_MOVE:
                {
                    if (interactiveObject.DragMovementType == GameEnums.eDragMovementType.FIXED_Z)
                    {
                        MoveObjectFixedZ(cameraRay, interactiveObject);
                    }
                    else
                    {
                        MoveInteractiveObjectWithRaycast(interactiveObject, evt, cameraRay, suggestedAnchorObject);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Moves straight to the solver-chosen point at the fixed movement speed, ignoring the ray.
    /// </summary>
    private void MoveInteractiveObjectToPredeterminedAnchor(InteractiveObject interactiveObject, Vector3 moveDestination)
    {
        interactiveObject.MoveTo(moveDestination, INTERACTIVE_OBJECT_MOVEMENT_SPEED);
    }

    /// <summary>
    /// Picks one destination from the hits sorted by distance, in this order: the suggested
    /// anchor's hit point; else the nearest blocker that rejects the object; else the first hit on
    /// another interactive object that is not this object or its child; else the first hit with no
    /// interactive object. No move happens when nothing is chosen.
    /// </summary>
    private void MoveInteractiveObjectWithRaycast(InteractiveObject interactiveObject, TouchEvent evt, Ray cameraRay, InteractiveObject suggestedAnchorObject = null)
    {
        Vector3 moveDestination = GameConstants.Common.DEFAULT_VECTOR_3_VALUE;

        InteractionBlocker detectedInteractiveBlocker = null;
        Vector3 interactionBlockerPosition = GameConstants.Common.DEFAULT_VECTOR_3_VALUE;

        GameObject displayMessageInteractionColliderObject = null;

        //The interaction solver found no specific solutions for this object, let us move it forward at a fixed z distance from the camera
        if (interactiveObject.DragMovementType == GameEnums.eDragMovementType.FIXED_Z)
        {
            MoveObjectFixedZ(cameraRay, interactiveObject);

            return;
        }

        int raycastHitsCount = 0;
        RaycastHit[] raycastHits = m_RaycastHandler.GenericRayCast(cameraRay, GameConstants.LayerInfo.LayerMasks.INTERACTABLE_LAYERMASK, out raycastHitsCount);


        // A miss leaves the object where it is, since none of the destination steps run.
        if (raycastHitsCount > 0)
        {
            //Ensure the hits data are sorted based on distance
            PhysicsHelper.SortRaycastHitsBasedOnDistance(ref raycastHits, raycastHitsCount, cameraRay.origin);

            //Check to see if there is an Interaction Blocker
            for (int i = 0; i < raycastHitsCount; i++)
            {
                InteractionBlocker interactionBlocker = GameServices.Instance.InteractiveObjectManagerService.GetInteractionBlocker(raycastHits[i].collider);
                if (interactionBlocker != null)
                {
                    bool interactionBlockerBlocking = interactionBlocker.IsInteractiveObjectAcceptable(interactiveObject) == false;

                    if (interactionBlockerBlocking == true)
                    {

                        detectedInteractiveBlocker = interactionBlocker;
                        interactionBlockerPosition = detectedInteractiveBlocker.GetProcessedPosition(raycastHits[i].point);

                        // Truncating the hit count to the rejecting blocker means later searches
                        // only consider hits at or in front of it, so the object is never placed
                        // behind something that refuses it.
                        raycastHitsCount = i + 1;

                        break;
                    }
                }
            }

            //If found suggested anchor among raycasted objects, move the object to the a target position that is relative to that object
            if (suggestedAnchorObject != null)
            {
                // The anchor is honoured only when the ray hits it in front of any rejecting
                // blocker.
                for (int i = 0; i < raycastHitsCount; i++)
                {
                    InteractiveObject currentRaycastInteractiveObject = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(raycastHits[i].collider);
                    if (currentRaycastInteractiveObject != null && currentRaycastInteractiveObject == suggestedAnchorObject)
                    {
                        moveDestination = raycastHits[i].point;
                        displayMessageInteractionColliderObject = suggestedAnchorObject.gameObject;
                        break;
                    }
                }
            }

            //Since there is an Interaction Blocker, let's just move it to that position provided, since that position is the closest one
            if (detectedInteractiveBlocker != null && moveDestination == GameConstants.Common.DEFAULT_VECTOR_3_VALUE)
            {
                moveDestination = interactionBlockerPosition;
                displayMessageInteractionColliderObject = detectedInteractiveBlocker.gameObject;
            }

            //Find Move Destination outside Interaction Blockers
            if (moveDestination == GameConstants.Common.DEFAULT_VECTOR_3_VALUE)
            {
                // Hits on this object or its own children are skipped, so the dragged object never
                // lands on itself.
                for (int i = 0; i < raycastHitsCount; i++)
                {
                    InteractiveObject raycastedInteractiveObjectInfront = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveObjectFromCollider(raycastHits[i].collider);

                    //1) Check for interactive objects
                    if (raycastedInteractiveObjectInfront != null && raycastedInteractiveObjectInfront != interactiveObject && !raycastedInteractiveObjectInfront.transform.IsChildOf(interactiveObject.transform))
                    {
                        moveDestination = raycastHits[i].point;
                        displayMessageInteractionColliderObject = raycastedInteractiveObjectInfront.gameObject;
                        break;
                    }

                    //No Interactive component and no movement, thus go through the systems

                    if (raycastedInteractiveObjectInfront == null)
                    {
                        //2) Check for Interaction Blockers
                        var isDetectedObjectAInteractionBlocker = GameServices.Instance.InteractiveObjectManagerService.GetInteractionBlocker(raycastHits[i].collider);
                        if (isDetectedObjectAInteractionBlocker != null)
                        {
                            moveDestination = isDetectedObjectAInteractionBlocker.GetProcessedPosition(raycastHits[i].point);
                            displayMessageInteractionColliderObject = isDetectedObjectAInteractionBlocker.gameObject;
                        }
                        else
                        {
                            //3) Default movement
                            moveDestination = raycastHits[i].point;
                            displayMessageInteractionColliderObject = raycastHits[i].collider.gameObject;
                        }

                        break;
                    }
                }
            }

            if (displayMessageInteractionColliderObject != null)
            {
                DisplayMovementDebugMessage(interactiveObject, displayMessageInteractionColliderObject, suggestedAnchorObject);
            }

            if (moveDestination != GameConstants.Common.DEFAULT_VECTOR_3_VALUE)
            {
                interactiveObject.MoveTo(moveDestination, INTERACTIVE_OBJECT_MOVEMENT_SPEED);
            }
        }
    }

    /// <summary>
    /// Places the object 15 world units along the camera ray, so it tracks the finger at a fixed
    /// distance from the camera instead of resting on a surface.
    /// </summary>
    private void MoveObjectFixedZ(Ray cameraRay, InteractiveObject interactiveObject)
    {
        Vector3 moveDestination = cameraRay.GetPoint(15f);

        interactiveObject.MoveTo(moveDestination, INTERACTIVE_OBJECT_MOVEMENT_SPEED);
    }

    #region Helpers
    protected void OnLateUpdateBegin()
    {
        // Read before the buffers are processed, so a touch that begins this frame does not set
        // the flag until the next frame.
        if (m_DraggableObjectsTouched.Count > 0 || TapBuffer.Count > 0)
        {
            m_DraggableObjectTouchedThisFrame = true;
        }
    }

    protected void OnLateUpdateEnd()
    {
        m_DraggableObjectTouchedThisFrame = false;
    }

    /// <summary>
    /// Returns false when the entry's interactive object is null, and every process step then skips
    /// that entry.
    /// </summary>
    private bool InteractionDataNullRefCheck(InteractionData interactionData, GameEnums.eInteractionBufferType bufferType, bool printMessage = true)
    {
        if (interactionData.IsInteractiveObjectNull())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Inserts the object or overwrites its stored event, so each object holds only the most recent
    /// touch event.
    /// </summary>
    private void AddToDraggableObjectsTouched(InteractiveObject draggedObject, TouchEvent touchEvent)
    {
        if (m_DraggableObjectsTouched.ContainsKey(draggedObject))
        {
            m_DraggableObjectsTouched[draggedObject] = touchEvent;
        }
        else
        {
            m_DraggableObjectsTouched.Add(draggedObject, touchEvent);
        }
    }

    /// <summary>
    /// Absent objects are ignored, so end, tap and clear paths can call this without checking
    /// first.
    /// </summary>
    private void RemoveFromDraggableObjectsTouched(InteractiveObject draggedObject)
    {
        if (m_DraggableObjectsTouched.ContainsKey(draggedObject))
        {
            m_DraggableObjectsTouched.Remove(draggedObject);
        }
    }

    /// <summary>
    /// Clean up destroyed interactive objects in m_DraggableObjectsTouched dictionary.
    /// We can't remove it during enumeration, so add it in another dictionary. Then swap dictionaries.
    /// </summary>
    protected void CleanUpDraggableObjectTouchedDictionary()
    {
        // Keeps only entries whose object and game object still exist and are still physically
        // touched. A drag whose finger has lifted but whose end was not processed drops out here.
        m_TempDraggableObjectTouchedDictionary.Clear();
        foreach (KeyValuePair<InteractiveObject, TouchEvent> touchEntry in m_DraggableObjectsTouched)
        {
            if (touchEntry.Key != null && touchEntry.Key.gameObject != null && touchEntry.Key.IsBeingPhysicallyTouched)
            {
                m_TempDraggableObjectTouchedDictionary.Add(touchEntry.Key, touchEntry.Value);
            }
        }
        Dictionary<InteractiveObject, TouchEvent> tempReference = m_DraggableObjectsTouched;
        m_DraggableObjectsTouched = m_TempDraggableObjectTouchedDictionary;
        m_TempDraggableObjectTouchedDictionary = tempReference;
        // After the swap the former map is cleared and kept for reuse, so no new dictionary is
        // allocated each frame.
        m_TempDraggableObjectTouchedDictionary.Clear();
    }

    /// <summary>
    /// The empty body makes every call from MoveInteractiveObjectWithRaycast have no effect.
    /// </summary>
    private void DisplayMovementDebugMessage(InteractiveObject movingObject, GameObject blockedObject, InteractiveObject suggestedAnchor)
    {
    }
    #endregion
}
