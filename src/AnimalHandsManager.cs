/*
 * Keeps the one object an animal character carries on its head, in its mouth or on its nose, and
 * reports it to the base manager as the both-hands object. Init moves three anchor containers onto
 * named body bones and then places any objects that LoadSaveData restored, so saved objects are
 * only attached once LoadSaveData has run before Init. SetBothHandsObject parents the object to
 * the anchor chosen by its AnimalHeadAttachType, rescales and offsets it, and plays the matching
 * hold animation. m_CurrentInteractiveObject is the shared state read by saving, clearing,
 * destroying and name listing. OnBothHandObjectRemoved, registered as the object's destroy
 * callback, drops the object into the current view and resets that field to null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimalHandsManager : CharacterHandsManager
{
    /// <summary>
    /// Init moves each container onto the bone named by the matching field below and snaps it to
    /// zero local position and rotation and unit scale.
    /// </summary>
    [SerializeField] protected Transform m_MouthAnchorContainer;
    [SerializeField] protected Transform m_HeadAnchorContainer;
    [SerializeField] protected Transform m_NoseAnchorContainer;

    /// <summary>
    /// Objects are parented to one of these, chosen by their AnimalHeadAttachType;
    /// CanReceiveObjects refuses every object while any of the three is unset.
    /// </summary>
    [SerializeField] protected Transform m_MouthAnchor;
    [SerializeField] protected Transform m_HeadAnchor;
    [SerializeField] protected Transform m_NoseAnchor;

    /// <summary>
    /// Keys into the bone dictionary passed to Init; an empty name or a missing key leaves the
    /// matching container where it is.
    /// </summary>
    [SerializeField] protected string m_MouthAnchorOnBodyName;
    [SerializeField] protected string m_HeadAnchorOnBodyName;
    [SerializeField] protected string m_NoseAnchorOnBodyName;

    /// <summary>
    /// Only its local x scale is read: attached objects have their local scale divided by it, and
    /// SimulateObjectRotationAndScaleToMouthAnchor multiplies the offset factor by it.
    /// </summary>
    [SerializeField] protected Transform m_ScaledVisualAnchor;

    /// <summary>
    /// The single held object, or null when nothing is held.
    /// </summary>
    protected InteractiveObject m_CurrentInteractiveObject = null;

    /// <summary>
    /// Filled by LoadSaveData and consumed by AssignItemsToHands; index 0 goes onto an anchor and
    /// each later entry is stacked onto the entry before it.
    /// </summary>
    protected List<InteractiveObject> m_InitialObjects = new List<InteractiveObject>();

    public InteractiveObject CurrentInteractiveObject { get { return m_CurrentInteractiveObject; } }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_CurrentInteractiveObject = null;

        if (m_InitialObjects != null)
        {
            m_InitialObjects.Clear();
            m_InitialObjects = null;
        }
    }

    /// <summary>
    /// Writes at most one entry into the shared table, which is cleared on each call; a held object
    /// carrying an OutOfTrayLimitComponent is left out and so is not restored on load.
    /// </summary>
    public override Hashtable GenerateSaveData()
    {
        m_SaveHashTable.Clear();

        if (m_CurrentInteractiveObject != null)
        {
            OutOfTrayLimitComponent outOfTrayLimitComponent = m_CurrentInteractiveObject.GetInteractiveComponent<OutOfTrayLimitComponent>();
            if (outOfTrayLimitComponent == null)
            {
                m_SaveHashTable.Add(SAVE_BOTH_HAND_ALL_ITEMS_KEY, GetSaveDataFromHeldItem(m_CurrentInteractiveObject));
            }
        }

        return m_SaveHashTable;
    }

    public override void LoadSaveData(Hashtable loadedData)
    {
        // Only fills m_InitialObjects; nothing is attached until Init calls AssignItemsToHands.
        if (loadedData.ContainsKey(SAVE_BOTH_HAND_ALL_ITEMS_KEY))
            PopulateInitialObjectsInHand(m_InitialObjects, loadedData, SAVE_BOTH_HAND_ALL_ITEMS_KEY);
    }

    public override void Init(Dictionary<string, Transform> boneDictionnary, List<Transform> onRemoveDropAnchors, CharacterComponent characterComponent)
    {
        m_CharacterComponent = characterComponent;

        if (!string.IsNullOrEmpty(m_MouthAnchorOnBodyName) && m_MouthAnchorContainer != null && boneDictionnary.ContainsKey(m_MouthAnchorOnBodyName))
        {
            // Parent first, then zero the local transform so the container sits exactly on the
            // bone's pivot and takes the bone's orientation.
            m_MouthAnchorContainer.transform.parent = boneDictionnary[m_MouthAnchorOnBodyName];
            m_MouthAnchorContainer.transform.localPosition = Vector3.zero;
            m_MouthAnchorContainer.transform.localEulerAngles = Vector3.zero;
            m_MouthAnchorContainer.transform.localScale = Vector3.one;
        }

        if (!string.IsNullOrEmpty(m_HeadAnchorOnBodyName) && m_HeadAnchorContainer != null && boneDictionnary.ContainsKey(m_HeadAnchorOnBodyName))
        {
            m_HeadAnchorContainer.transform.parent = boneDictionnary[m_HeadAnchorOnBodyName];
            m_HeadAnchorContainer.transform.localPosition = Vector3.zero;
            m_HeadAnchorContainer.transform.localEulerAngles = Vector3.zero;
            m_HeadAnchorContainer.transform.localScale = Vector3.one;
        }

        if (!string.IsNullOrEmpty(m_NoseAnchorOnBodyName) && m_NoseAnchorContainer != null && boneDictionnary.ContainsKey(m_NoseAnchorOnBodyName))
        {
            m_NoseAnchorContainer.transform.parent = boneDictionnary[m_NoseAnchorOnBodyName];
            m_NoseAnchorContainer.transform.localPosition = Vector3.zero;
            m_NoseAnchorContainer.transform.localEulerAngles = Vector3.zero;
            m_NoseAnchorContainer.transform.localScale = Vector3.one;
        }

        // Saved objects are placed only after the containers sit on their bones.
        if (m_InitialObjects.Count > 0)
            AssignItemsToHands(bothHands: true);

        // OnBothHandObjectRemoved moves removed objects to element 0, so this list needs at least
        // one entry whenever an object is removed while a view is current.
        m_OnRemoveDropAnchors = onRemoveDropAnchors;
    }

    /// <summary>
    /// True for any held object, whatever its attach type.
    /// </summary>
    public override bool ContainsObjectWithAnimation()
    {
        if (m_CurrentInteractiveObject != null) return true;
        return false;
    }

    /// <summary>
    /// The result depends only on the held object's attach type: true for HEAD, NOSE or MOUTH,
    /// false for any other value or when nothing is held.
    /// </summary>
    public virtual bool ContainsObjectOnAnchor(GameEnums.eOnAnimalHeadAttachType anchorType)
    {
        if (m_CurrentInteractiveObject == null) return false;

        bool containsObjectOnAnchor = false;

        InHandSpecificationsComponent inHandSpecificationsComponent = m_CurrentInteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        switch (inHandSpecificationsComponent.AnimalHeadAttachType)
        {
            case GameEnums.eOnAnimalHeadAttachType.HEAD:
                containsObjectOnAnchor = true;
                break;
            case GameEnums.eOnAnimalHeadAttachType.NOSE:
                containsObjectOnAnchor = true;
                break;
            case GameEnums.eOnAnimalHeadAttachType.MOUTH:
                containsObjectOnAnchor = true;
                break;
        }

        return containsObjectOnAnchor;
    }

    public override void ClearHands(Transform dropAnchor = null, bool updateObjectRoom = false)
    {
        // Clear Both Hand.
        InteractiveObject bothHandObject = m_CurrentInteractiveObject;
        // OnBothHandObjectRemoved nulls the field, so the local copy keeps the object for the drop
        // position, the simulated vertical drag end and the room list update; nothing happens when
        // nothing is held.
        if (bothHandObject != null)
        {
            OnBothHandObjectRemoved();

            // Overrides the position OnBothHandObjectRemoved set from the first drop anchor.
            if (dropAnchor != null)
                bothHandObject.transform.position = dropAnchor.position;

            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(bothHandObject);

            if (updateObjectRoom)
                GameServices.Instance.HouseService.UpdateObjectInRoomLists(bothHandObject);
        }
    }

    public override void DestroyObjectsInHands(bool returnToWinnable = true, bool isRestocking = false)
    {
        // The base call always gets true and false; returnToWinnable only reaches the held object,
        // set just before its destruction starts.
        base.DestroyObjectsInHands(true, false);

        if (m_CurrentInteractiveObject != null)
        {
            m_CurrentInteractiveObject.ReturnToWinnable = returnToWinnable;
            m_CurrentInteractiveObject.StartDestruction();
        }
    }

    public override void OnObjectRemovedFromHand(InteractiveObject interactiveObject)
    {
        // Any object other than the held one is ignored.
        if (interactiveObject != null && interactiveObject == m_CurrentInteractiveObject)
            OnBothHandObjectRemoved();
    }

    public override GameEnums.eCharacterHand GetHandHoldingObject(InteractiveObject interactiveObject)
    {
        // Any held object reports BOTH; with nothing held, a null argument also matches and
        // reports BOTH.
        if (m_CurrentInteractiveObject == interactiveObject) return GameEnums.eCharacterHand.BOTH;
        return GameEnums.eCharacterHand.NONE;
    }

    /// <summary>
    /// Returns null for an object that is not the held one or whose attach type is NONE.
    /// </summary>
    public override Transform GetHandAnchorHoldingObject(InteractiveObject interactiveObject)
    {
        Transform anchor = null;

        if (m_CurrentInteractiveObject == interactiveObject)
        {
            InHandSpecificationsComponent inHandSpecificationsComponent = m_CurrentInteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
            switch (inHandSpecificationsComponent.AnimalHeadAttachType)
            {
                case GameEnums.eOnAnimalHeadAttachType.HEAD:
                    anchor = m_HeadAnchor;
                    break;
                case GameEnums.eOnAnimalHeadAttachType.MOUTH:
                    anchor = m_MouthAnchor;
                    break;
                case GameEnums.eOnAnimalHeadAttachType.NOSE:
                    anchor = m_NoseAnchor;
                    break;
            }
        }

        return anchor;
    }

    /// <summary>
    /// Every drop on this character counts as a drop on the head.
    /// </summary>
    public override bool IsDroppedOnHead(InteractiveObject interactiveObject)
    {
        return true;
    }

    /// <summary>
    /// Replays only the hold animation for the held object's attach type; parenting is left
    /// unchanged.
    /// </summary>
    public override void ReassignObjectToHand()
    {
        // Reassigns Both Hands Objects.
        if (m_CurrentInteractiveObject != null)
            ReassignInteractiveObject(m_CurrentInteractiveObject);
    }

    public override void UnregisterFromObjectsInHand()
    {
        UnregisterBothHandObject();
    }

    public override bool ProcessInteraction(InteractiveObject interactiveObject, GameEnums.eActionType actionType)
    {
        if (interactiveObject != null)
        {
            StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
            // Refuses a mouth-carried object that has stacked children; every other case goes to
            // the base handling.
            if (stackableComponent != null && stackableComponent.ChildStackableComponents.Count > 0)
            {
                InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
                if (inHandSpecificationsComponent != null && inHandSpecificationsComponent.AnimalHeadAttachType == GameEnums.eOnAnimalHeadAttachType.MOUTH)
                    return false;
            }
        }

        return base.ProcessInteraction(interactiveObject, actionType);
    }

    /// <summary>
    /// Parents the object under the mouth anchor just long enough for RotateTo and ScaleByFactor to
    /// run there, then restores the original parent; position is not changed.
    /// </summary>
    public void SimulateObjectRotationAndScaleToMouthAnchor(InteractiveObject interactiveObject)
    {
        Transform realParent = interactiveObject.transform.parent;

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        interactiveObject.transform.parent = m_MouthAnchor;

        Transform onAnimalOffset = inHandSpecificationsComponent.GetOnAnimalOffset(m_CharacterComponent.CharacterName);
        if (onAnimalOffset != null)
        {
            interactiveObject.RotateTo(onAnimalOffset.localEulerAngles);
            // The factor folds in the scaled anchor, e.g. an offset x of 0.5 with an anchor x of 2
            // gives ScaleByFactor(1).
            interactiveObject.ScaleByFactor(onAnimalOffset.localScale.x * m_ScaledVisualAnchor.localScale.x, Vector3.one);
        }

        interactiveObject.transform.parent = realParent;
    }

    /// <summary>
    /// Same placement as the MOUTH case of SetBothHandsObject, but it does not release a previously
    /// held object, play the hold trigger or call ProcessAttachedHand.
    /// </summary>
    public void AttachObjectToMouth(InteractiveObject interactiveObject)
    {
        m_CurrentInteractiveObject = interactiveObject;

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        interactiveObject.AddOnObjectDestroyedAction(OnBothHandObjectRemoved);

        interactiveObject.SetParent(m_MouthAnchor);
        // Divides by the anchor's x scale, e.g. a local scale of 1 under an anchor x of 2 becomes
        // 0.5 before the offset factor is applied.
        interactiveObject.transform.localScale = interactiveObject.transform.localScale * (1.0f / m_ScaledVisualAnchor.localScale.x);

        Transform onAnimalOffset = inHandSpecificationsComponent.GetOnAnimalOffset(m_CharacterComponent.CharacterName);
        if (onAnimalOffset != null)
        {
            interactiveObject.transform.localPosition = onAnimalOffset.localPosition;

            interactiveObject.RotateTo(onAnimalOffset.localEulerAngles);
            interactiveObject.ScaleByFactor(onAnimalOffset.localScale.x, Vector3.one);
        }
    }

    public override string[] GenerateObjectsInHandNamesList()
    {
        // The temp list is cleared before and after use so it holds nothing between calls; with
        // nothing held the result is an empty array.
        m_TempObjectList.Clear();

        if (m_CurrentInteractiveObject != null)
            AddAllObjectsFromHandToList(m_TempObjectList, m_CurrentInteractiveObject);

        string[] objects = new string[m_TempObjectList.Count];
        for (int i = 0; i < m_TempObjectList.Count; i++)
            objects[i] = m_TempObjectList[i].CachedFormattedName;

        m_TempObjectList.Clear();

        return objects;
    }

    /// <summary>
    /// Accepts the drop only if the object may attach and no object is being consumed; only then
    /// does the object record this manager as its holder.
    /// </summary>
    protected override bool OnInteractiveObjectDropped(InteractiveObject interactiveObject, InHandSpecificationsComponent inHandSpecificationsComponent)
    {
        bool processedInteraction = false;

        // Accessory Check
        if (!CanReceiveObjects(interactiveObject) || inHandSpecificationsComponent.AnimalHeadAttachType == GameEnums.eOnAnimalHeadAttachType.NONE)
            return processedInteraction;

        // Eat Check
        if (m_CharacterAnimationController.CurrentlyBeingConsumeInteractiveObject == null)
        {
            // Releases any object already held before attaching this one.
            SetBothHandsObject(interactiveObject);

            processedInteraction = true;
        }

        if (processedInteraction)
            inHandSpecificationsComponent.SetCurrentCharacterHandsManager(this);

        return processedInteraction;
    }

    /// <summary>
    /// Same acceptance test as a drop, without the consume check.
    /// </summary>
    protected override bool OnInteractiveObjectDragOver(InteractiveObject interactiveObject, InHandSpecificationsComponent inHandSpecificationsComponent)
    {
        // Accessory Check
        if (!CanReceiveObjects(interactiveObject) || inHandSpecificationsComponent.AnimalHeadAttachType == GameEnums.eOnAnimalHeadAttachType.NONE)
            return false;

        return true;
    }

    /// <summary>
    /// Any old object has its callback removed, is dropped through OnBothHandObjectRemoved and gets
    /// a simulated vertical drag end. The new object is parented to its attach type's anchor and
    /// the matching hold trigger plays. For NONE it is not reparented and no trigger plays, but
    /// scaling and offset still apply.
    /// </summary>
    protected override void SetBothHandsObject(InteractiveObject interactiveObject, bool scaleObjectBasedOnInitialScale = true)
    {
        InteractiveObject oldObject = m_CurrentInteractiveObject;

        if (oldObject != null)
        {
            UnregisterBothHandObject();
            OnBothHandObjectRemoved();

            GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(oldObject);
        }

        m_CurrentInteractiveObject = interactiveObject;

        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        m_CurrentInteractiveObject.AddOnObjectDestroyedAction(OnBothHandObjectRemoved);

        switch (inHandSpecificationsComponent.AnimalHeadAttachType)
        {
            case GameEnums.eOnAnimalHeadAttachType.MOUTH:

                interactiveObject.SetParent(m_MouthAnchor);
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HOLD_OBJECT_IN_MOUTH);
                break;
            case GameEnums.eOnAnimalHeadAttachType.HEAD:

                interactiveObject.SetParent(m_HeadAnchor);
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HOLD_OBJECT_ON_HEAD);
                break;
            case GameEnums.eOnAnimalHeadAttachType.NOSE:

                interactiveObject.SetParent(m_NoseAnchor);
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HOLD_OBJECT_ON_NOSE);
                break;
        }

        // Divides by the anchor's x scale, e.g. a local scale of 1 under an anchor x of 2 becomes
        // 0.5.
        interactiveObject.transform.localScale = interactiveObject.transform.localScale * (1.0f / m_ScaledVisualAnchor.localScale.x);

        // Offsets are looked up per character name; without one, position and rotation stay as
        // SetParent left them.
        Transform onAnimalOffset = inHandSpecificationsComponent.GetOnAnimalOffset(m_CharacterComponent.CharacterName);
        if (onAnimalOffset != null)
        {
            interactiveObject.transform.localPosition = onAnimalOffset.localPosition;

            interactiveObject.RotateTo(onAnimalOffset.localEulerAngles);
            interactiveObject.ScaleByFactor(onAnimalOffset.localScale.x, Vector3.one, basedOnInitialScale: scaleObjectBasedOnInitialScale);
        }

        m_CurrentInteractiveObject.ProcessAttachedHand(m_CharacterComponent);
    }

    /// <summary>
    /// A head object is refused while the character wears a hat. Otherwise all three anchors must
    /// be set, the animation controller must accept objects or be playing a hold animation, and an
    /// attached animation anchor, if any, must allow in-hand objects. The controller must be an
    /// AnimalCharacterAnimationController, because the cast runs whenever CanReceiveObjects is
    /// false.
    /// </summary>
    protected override bool CanReceiveObjects(InteractiveObject interactiveObject)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        // Hat Check
        if (inHandSpecificationsComponent.AnimalHeadAttachType == GameEnums.eOnAnimalHeadAttachType.HEAD && m_CharacterComponent.CharacterCustomizations.IsCharacterWearingHat())
            return false;

        // Occupied Check  &  Animation Playing Check
        return (m_NoseAnchor != null && m_MouthAnchor != null && m_HeadAnchor != null && (m_CharacterAnimationController.CanReceiveObjects || ((AnimalCharacterAnimationController) m_CharacterAnimationController).IsHoldObjectPlaying) &&
                // GameNpc Custom Check
                (m_CharacterComponent.CharacterAnimationAnchorComponent == null || m_CharacterComponent.CharacterAnimationAnchorComponent.AttachedCharacterCanReceiveInHandObjects));
    }

    /// <summary>
    /// Plays only the hold trigger for the attach type; NONE plays nothing.
    /// </summary>
    protected override void ReassignInteractiveObject(InteractiveObject interactiveObject)
    {
        InHandSpecificationsComponent inHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();
        switch (inHandSpecificationsComponent.AnimalHeadAttachType)
        {
            case GameEnums.eOnAnimalHeadAttachType.MOUTH:
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HOLD_OBJECT_IN_MOUTH);
                break;
            case GameEnums.eOnAnimalHeadAttachType.HEAD:
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HOLD_OBJECT_ON_HEAD);
                break;
            case GameEnums.eOnAnimalHeadAttachType.NOSE:
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HOLD_OBJECT_ON_NOSE);
                break;
        }
    }

    /// <summary>
    /// Acts on the held object and ignores its argument. The order is: revert to idle, remove the
    /// destroy callback so it cannot fire again, clear the holder, move the object into the current
    /// view at the first drop anchor with reset rotation and scale, notify it, then null the field.
    /// </summary>
    protected override void OnBothHandObjectRemoved(InteractiveObject interactiveObject = null)
    {
        if (m_CurrentInteractiveObject != null)
        {
            InHandSpecificationsComponent inHandSpecificationsComponent = m_CurrentInteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

            // Revert Animation Back To Idle
            if (((AnimalCharacterAnimationController) m_CharacterAnimationController).IsHoldObjectPlaying)
                m_CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.IDLE);

            // Unregister
            UnregisterBothHandObject();

            // Reset Data
            inHandSpecificationsComponent.SetCurrentCharacterHandsManager(null);

            // Without a current view, reparenting and repositioning are skipped, but the object is
            // still released.
            if (!FlowManager.IsInstanceNull && FlowManager.Instance != null && FlowManager.Instance.CurrentView != null)
            {
                m_CurrentInteractiveObject.SetParent(FlowManager.Instance.CurrentView.transform, false);
                // Reads element 0, so m_OnRemoveDropAnchors must be set by Init and non-empty.
                m_CurrentInteractiveObject.transform.position = m_OnRemoveDropAnchors[0].position;
                m_CurrentInteractiveObject.ResetEulerAngles();
                m_CurrentInteractiveObject.ResetToInitialScale();
            }

            m_CurrentInteractiveObject.ProcessRemovedFromHand();

            m_CurrentInteractiveObject = null;
        }
    }

    /// <summary>
    /// Safe to call with nothing held; it only removes the destroy callback.
    /// </summary>
    protected void UnregisterBothHandObject()
    {
        if (m_CurrentInteractiveObject != null)
            m_CurrentInteractiveObject.RemoveOnObjectDestroyedAction(OnBothHandObjectRemoved);
    }

    /// <summary>
    /// Each entry i above 0 is stacked onto entry i-1, and entry 0, the root, is attached when
    /// bothHands is set and marked as held by this manager. For example, with [A, B, C], C goes
    /// onto B, B onto A, and then A is attached.
    /// </summary>
    protected override void AssignItemsToHands(bool leftHand = false, bool rightHand = false, bool bothHands = false)
    {
        // This code is reversed because stacking starts from the bottom and works its way up.
        for (int i = m_InitialObjects.Count - 1; i >= 0; i--)
        {
            if (i == 0) // Head object
            {
                InteractiveObject currentObject = m_InitialObjects[i];

                if (bothHands)
                    SetBothHandsObject(currentObject);

                currentObject.GetInteractiveComponent<InHandSpecificationsComponent>().SetCurrentCharacterHandsManager(this);
            }
            else
            {
                StackableComponent parentObject = m_InitialObjects[i - 1].GetInteractiveComponent<StackableComponent>();
                StackableComponent childObject = m_InitialObjects[i].GetInteractiveComponent<StackableComponent>();

                parentObject.StackChild(childObject, true);
            }
        }
    }
}
