/*
 * A stocking-style container that swallows dropped items and spits them back out when tapped. An
 * accepted item's prefab path and formatted name are recorded in two index-aligned lists, and a
 * DOTween sequence flies the item into the sock before destroying it. A tap replays those paths in
 * reverse, instantiates fresh copies and tweens them out to wall or floor anchors. The ejected
 * names stay blocked from re-acceptance for a few frames. While a sequence runs,
 * SetInteractionEnabled(false) locks tapping and receiving, and the lists are persisted through
 * the save hashtable.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SockDistributorComponent : GlobalDistributorComponent
{
	public const string SAVE_ATTACHED_OBJECT_FORMATTED_NAMES_KEY = "AttachedObjectFormattedNames";

	private const string ATTACHED_ITEMS_PATH = "AttachedItemsPath";

	/// <summary>
	/// Capacity limit; the acceptance checks below compare against it.
	/// </summary>
	private const int ATTACHED_ITEMS_MAX_AMOUNT = 5;

	/// <summary>
	/// Attached counts below this value (1 or 2) show the partly filled shape; see
	/// UpdateSockVisualState.
	/// </summary>
	private const int ATTACHED_ITEMS_FILL_STATE_AMOUNT = 3;

	private const float TRANSFORMATION_VFX_DELAY = 1f;

	private const float SPAWN_ANIMATION_SCALE_TIME = 0.5f;

	private const float SPAWN_ANIMATION_MOVE_TIME = 0.5f;

	private const float ITEM_TO_SOCK_ATTACH_ANCHOR_TRANSITION_TIME = 0.5f;

	private const float ITEM_TO_SOCK_HIDDEN_TRANSITION_TIME = 0.5f;

	private const float ITEM_TO_SOCK_HIDDEN_SCALE_TIME = 0.2f;

	private const float SOCK_ATTACH_ANIMATION_Y_OFFSET = 1f;

	private const float SOCK_ATTACH_ANIMATION_Y_OFFSET_TRANSITION_TIME = 0.5f;

	private const float SOCK_ATTACH_ANIMATION_Y_SCALE = 1.25f;

	private const float SOCK_ATTACH_ANIMATION_Y_SCALE_TRANSITION_TIME = 0.5f;

	private const float SOCK_ATTACH_ANIMATION_X_SCALE = 0.8f;

	private const float SOCK_ATTACH_ANIMATION_X_SCALE_TRANSITION_TIME = 0.5f;

	private const float SOCK_MOVE_TO_ORIGINAL_POS_TRANSITION_TIME = 0.2f;

	private const float SOCK_TO_ORIGINAL_SCALE_TRANSITION_TIME = 0.2f;

	private const float SOCK_ATTACH_SQUASH_ANIMATION_Y_SCALE = 0.8f;

	private const float SOCK_ATTACH_SQUASH_ANIMATION_Y_SCALE_TRANSITION_TIME = 0.25f;

	private const float SOCK_ATTACH_VISUAL_CHANGE_TIME = 0.75f;

	private const float SOCK_SPAWN_Y_STRETCH_SCALE = 1.25f;

	private const float SOCK_SPAWN_Y_STRETCH_SCALE_TRANSITION_TIME = 0.25f;

	private const float SOCK_SPAWN_X_STRETCH_SCALE = 0.75f;

	private const float SOCK_SPAWN_X_STRETCH_SCALE_TRANSITION_TIME = 0.25f;

	private const float SOCK_SPAWN_ORIGINAL_SCALE_TRANSITION_TIME = 0.25f;

	private const float SOCK_SPAWNED_OBJECT_Y_TRANSITION_TIME = 0.25f;

	private const float SOCK_SPAWNED_OBJECT_X_TRANSITION_TIME = 0.2f;

	private const float SOCK_SPAWNED_OBJECT_Z_TRANSITION_TIME = 0.2f;

	private const float SOCK_SPAWNED_OBJECT_SCALE_TRANSITION_TIME = 0.5f;

	private const float SOCK_SPAWNED_OBJECT_PARTICLE_DELAYED_TIME = 1f;

	private const float SOCK_SPAWN_SQUASH_Y_SCALE = 0.75f;

	private const float SOCK_SPAWN_SQUASH_Y_SCALE_TRANSITION_TIME = 0.5f;

	private const float SOCK_SPAWN_SQUASH_X_SCALE = 1.2f;

	private const float SOCK_SPAWN_SQUASH_X_SCALE_TRANSITION_TIME = 0.5f;

	private const float SOCK_SPAWN_SCALE_RESET_TRANSITION_TIME = 0.2f;

	private const int FRAME_WAIT_TIME = 5;

	[SerializeField]
	private Transform m_AttachAnimationBeginAnchor;

	[SerializeField]
	private Transform m_AttachAnimationAnchor;

	[SerializeField]
	private List<Transform> m_FloorTapSpawnFinishAnchors = new List<Transform>();

	[SerializeField]
	private List<Transform> m_WallTapSpawnFinishAnchors = new List<Transform>();

	private ShapedVisualBehaviourComponent m_ShapedVisualBehaviourComponent;

	private BaseTapComponent m_TapComponent;

	private StackableComponent m_StackableComponent;

	private Vector3 m_AttachAnimationAnchorOriginalPosition;

	private Vector3 m_AttachAnimationAnchorOriginalScale;

	private Vector3 m_SockShapedVisualBehaviourComponentOriginalPosition;

	private Vector3 m_SockShapedVisualBehaviourComponentOriginalScale;

	/// <summary>
	/// Prefab paths of swallowed items; index i matches index i of m_AttachedObjectFormattedNames
	/// when both were filled by AttachObject.
	/// </summary>
	private List<string> m_AttachedObjectPaths = new List<string>();

	private List<string> m_AttachedObjectFormattedNames = new List<string>();

	/// <summary>
	/// Formatted names ejected by the last tap; IsInteractiveObjectAcceptable refuses them until
	/// Update clears the list.
	/// </summary>
	private List<string> m_EjectedObjects = new List<string>();

	/// <summary>
	/// Mirrors the value last passed to SetInteractionEnabled; the acceptance checks read it to
	/// refuse items while an animation runs.
	/// </summary>
	private bool m_IsInteractionPossible;

	/// <summary>
	/// Set when the spawn animation completes, so that Update starts counting down frames before
	/// m_EjectedObjects is cleared.
	/// </summary>
	private bool m_EjectionSequenceFinished;

	/// <summary>
	/// Restarted by PlaySpawnParticle; when it finishes, OnTransformationTimerDone plays the
	/// transformation effect.
	/// </summary>
	private Timer m_TransformationDelayTimer = new Timer(0f, false);

	/// <summary>
	/// Every running sequence is kept here so KillAllTweensAndReset can stop it before a new one
	/// starts or when the component is torn down.
	/// </summary>
	private List<Sequence> m_AnimationSequences = new List<Sequence>();

	/// <summary>
	/// Frames to wait after an ejection before the ejected names are forgotten; it is reset to the
	/// same value in Update.
	/// </summary>
	private int m_CurrentFrameDelay = FRAME_WAIT_TIME;

	/// <summary>
	/// Scratch list refilled by GetSpawnFinishAnchors with either the wall or the floor anchors,
	/// indexed like m_AttachedObjectPaths.
	/// </summary>
	private List<Transform> m_SpawnFinishAnchor = new List<Transform>();

	/// <summary>
	/// Looks the component up again on each access whenever m_ShapedVisualBehaviourComponent is
	/// null.
	/// </summary>
	private ShapedVisualBehaviourComponent SockShapedVisualBehaviourComponent
	{
		get
		{
			return (m_ShapedVisualBehaviourComponent == null) ? InteractiveObject.GetInteractiveComponent<ShapedVisualBehaviourComponent>() : m_ShapedVisualBehaviourComponent;
		}
	}

	private BaseTapComponent SockTapComponent
	{
		get
		{
			return (m_TapComponent == null) ? InteractiveObject.GetInteractiveComponent<BaseTapComponent>() : m_TapComponent;
		}
	}

	/// <summary>
	/// The delay timer is null-checked because CleanUp discards it. Trace with FRAME_WAIT_TIME 5:
	/// after the flag is set, five Updates count the delay down to 0, and the sixth clears the
	/// ejected names and re-arms the counter.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (m_TransformationDelayTimer != null)
		{
			m_TransformationDelayTimer.Update();
		}
		if (!m_EjectionSequenceFinished)
		{
			return;
		}
		if (m_CurrentFrameDelay > 0)
		{
			m_CurrentFrameDelay--;
			return;
		}
		m_EjectedObjects.Clear();
		m_EjectionSequenceFinished = false;
		m_CurrentFrameDelay = FRAME_WAIT_TIME;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		CleanUp();
	}

	/// <summary>
	/// The timer's completion is routed to OnTransformationTimerDone here, before any attach or
	/// spawn can restart it.
	/// </summary>
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		m_TransformationDelayTimer.m_OnDone = OnTransformationTimerDone;
		m_TransformationDelayTimer.IsHandlingPauseManager = true;
	}

	/// <summary>
	/// The original anchor and visual container transforms captured here are what
	/// KillAllTweensAndReset restores to. This must therefore run before any attach or tap
	/// animation. The initial visual update passes false so that no particle plays on setup.
	/// </summary>
	public override void InitializeDependencies()
	{
		base.InitializeDependencies();
		UpdateSockVisualState(false);
		SetInteractionEnabled(true);
		if (InteractiveObject != null)
		{
			m_StackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();
		}
		SockTapComponent.m_OnTapped += OnSockTapped;
		m_SockShapedVisualBehaviourComponentOriginalPosition = SockShapedVisualBehaviourComponent.VisualContainer.transform.localPosition;
		m_SockShapedVisualBehaviourComponentOriginalScale = SockShapedVisualBehaviourComponent.VisualContainer.transform.localScale;
		m_AttachAnimationAnchorOriginalPosition = m_AttachAnimationAnchor.localPosition;
		m_AttachAnimationAnchorOriginalScale = m_AttachAnimationAnchor.localScale;
	}

	/// <summary>
	/// If the container flag is set, limited winnable items still inside are handed back before
	/// tweens and the tap subscription are torn down.
	/// </summary>
	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		if (ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM)
		{
			ReturnAllContainedLimitedWinableObjects();
		}
		CleanUp();
	}

	/// <summary>
	/// Returns the shared m_SaveHashTable after SaveDistributor has run.
	/// </summary>
	public override Hashtable Save()
	{
		SaveDistributor();
		return m_SaveHashTable;
	}

	public override void Load(Hashtable content)
	{
		base.Load(content);
		LoadContent(content);
	}

	/// <summary>
	/// Same stack, capacity and busy checks as acceptance, but without the recently-ejected or
	/// parent-stack tests.
	/// </summary>
	public override bool IsTransformationPossible(TransformationComponent otherTransformationComponent, GameEnums.eActionType actionType, bool isReflectedCheck = false)
	{
		return !IsStackedObject(otherTransformationComponent.InteractiveObject) && m_AttachedObjectPaths.Count < ATTACHED_ITEMS_MAX_AMOUNT && m_IsInteractionPossible && base.IsTransformationPossible(otherTransformationComponent, actionType, isReflectedCheck);
	}

	/// <summary>
	/// Rejects objects that sit in a stack, objects whose stack contains this sock, and any object
	/// once five items are held. It also rejects objects while an animation runs and objects
	/// ejected within the last few frames. Only after all that does it defer to the base attribute
	/// lists.
	/// </summary>
	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
	{
		return !IsStackedObject(interactiveObject) && !IsInParentStack(interactiveObject) && m_AttachedObjectPaths.Count < ATTACHED_ITEMS_MAX_AMOUNT && m_IsInteractionPossible && !m_EjectedObjects.Contains(interactiveObject.CachedFormattedName) && base.IsInteractiveObjectAcceptable(interactiveObject, ignoreReceivingItemStatus);
	}

	public override void ProcessGlobalTransformation(InteractiveObject targetObject, GameEnums.eActionType actionType, Transform outputAnchor = null)
	{
		base.ProcessGlobalTransformation(targetObject, actionType, outputAnchor);
		if (targetObject != null)
		{
			AttachObject(targetObject);
		}
	}

	/// <summary>
	/// Only records the item and starts the swallow animation; the object itself is destroyed when
	/// that animation completes. The snap argument is ignored.
	/// </summary>
	protected override void AttachObject(InteractiveObject attachingObject, bool snap = false)
	{
		m_AttachedObjectPaths.Add(attachingObject.PrefabPath);
		m_AttachedObjectFormattedNames.Add(attachingObject.CachedFormattedName);
		OnObjectAttached(attachingObject);
	}

	/// <summary>
	/// Both lists are written under their own keys on every save, so the table holds only this
	/// component's content after the Clear.
	/// </summary>
	protected override void SaveContent()
	{
		m_SaveHashTable.Clear();
		if (m_AttachedObjectPaths != null)
		{
			m_SaveHashTable.Add(ATTACHED_ITEMS_PATH, m_AttachedObjectPaths);
			m_SaveHashTable.Add(SAVE_ATTACHED_OBJECT_FORMATTED_NAMES_KEY, m_AttachedObjectFormattedNames);
		}
	}

	/// <summary>
	/// Each list is read as an ArrayList, and null, non-string and empty entries are dropped. The
	/// two lists are filtered independently, so they can end up with different lengths;
	/// PlaySpawnTween guards the names list by its Count for that reason. A missing names key
	/// returns early after the paths have loaded.
	/// </summary>
	protected override void LoadContent(Hashtable hashtable)
	{
		m_AttachedObjectPaths.Clear();
		m_AttachedObjectFormattedNames.Clear();
		if (hashtable.ContainsKey(ATTACHED_ITEMS_PATH))
		{
			ArrayList pathList = hashtable[ATTACHED_ITEMS_PATH] as ArrayList;
			if (pathList != null)
			{
				for (int i = 0; i < pathList.Count; i++)
				{
					if (pathList[i] != null)
					{
						string path = pathList[i] as string;
						if (!string.IsNullOrEmpty(path))
						{
							m_AttachedObjectPaths.Add(path);
						}
					}
				}
			}
		}
		if (!hashtable.ContainsKey(SAVE_ATTACHED_OBJECT_FORMATTED_NAMES_KEY))
		{
			return;
		}
		ArrayList formattedNameList = hashtable[SAVE_ATTACHED_OBJECT_FORMATTED_NAMES_KEY] as ArrayList;
		if (formattedNameList != null)
		{
			for (int j = 0; j < formattedNameList.Count; j++)
			{
				if (formattedNameList[j] != null)
				{
					string formattedName = formattedNameList[j] as string;
					if (!string.IsNullOrEmpty(formattedName))
					{
						m_AttachedObjectFormattedNames.Add(formattedName);
					}
				}
			}
		}
	}

	protected void ReturnAllContainedLimitedWinableObjects()
	{
		// Nothing is cleared when either list is empty or the winnable manager is unavailable.
		if (ApplicationServices.IsInstanceNull || ApplicationServices.Instance.WinnableObjectManagerService == null || m_AttachedObjectFormattedNames == null || m_AttachedObjectFormattedNames.Count <= 0 || m_AttachedObjectPaths == null || m_AttachedObjectPaths.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < m_AttachedObjectFormattedNames.Count; i++)
		{
			string formattedName = m_AttachedObjectFormattedNames[i];
			// Only names the manager reports as numbered winnable objects are reported back as
			// destroyed; the other names are dropped with the clear below.
			if (!string.IsNullOrEmpty(formattedName) && ApplicationServices.Instance.WinnableObjectManagerService.IsObjectNumberedWinnableObject(formattedName))
			{
				ApplicationServices.Instance.WinnableObjectManagerService.OnNumberedWinnableObjectDestruction(formattedName, true, false);
			}
		}
		m_AttachedObjectFormattedNames.Clear();
		m_AttachedObjectPaths.Clear();
	}

	private void OnObjectAttached(InteractiveObject interactiveObject)
	{
		if (interactiveObject == null)
		{
			return;
		}
		// The reset re-enables interaction, so the lock must be set after it.
		KillAllTweensAndReset();
		SetInteractionEnabled(false);
		Sequence sequence = DOTween.Sequence();
		// The item first flies to the begin anchor, then to the first item anchor while shrinking
		// to zero in 0.2 s, so it vanishes into the sock.
		sequence.Append(interactiveObject.transform.DOLocalMove(m_AttachAnimationBeginAnchor.position, ITEM_TO_SOCK_ATTACH_ANCHOR_TRANSITION_TIME));
		sequence.Append(interactiveObject.transform.DOLocalMove(m_FirstItemAnchor.position, ITEM_TO_SOCK_HIDDEN_TRANSITION_TIME));
		sequence.Join(interactiveObject.transform.DOScale(Vector3.zero, ITEM_TO_SOCK_HIDDEN_SCALE_TIME));
		bool isMovingAnchor = false;
		// The sock only hops up by SOCK_ATTACH_ANIMATION_Y_OFFSET when it is not stacked on a
		// parent whose inclusion list contains HOLIDAY_SOCK.
		if (m_StackableComponent == null || m_StackableComponent.ParentStackableComponent == null || !m_StackableComponent.ParentStackableComponent.AttributeInclusionList.Contains(GameEnums.eAttributes.HOLIDAY_SOCK))
		{
			sequence.Join(m_AttachAnimationAnchor.DOLocalMoveY(m_AttachAnimationAnchorOriginalPosition.y + SOCK_ATTACH_ANIMATION_Y_OFFSET, SOCK_ATTACH_ANIMATION_Y_OFFSET_TRANSITION_TIME));
			isMovingAnchor = true;
		}
		sequence.Join(m_AttachAnimationAnchor.DOScaleY(m_AttachAnimationAnchor.localScale.y * SOCK_ATTACH_ANIMATION_Y_SCALE, SOCK_ATTACH_ANIMATION_Y_SCALE_TRANSITION_TIME).SetEase(Ease.OutBack));
		sequence.Join(m_AttachAnimationAnchor.DOScaleX(m_AttachAnimationAnchor.localScale.x * SOCK_ATTACH_ANIMATION_X_SCALE, SOCK_ATTACH_ANIMATION_X_SCALE_TRANSITION_TIME).SetEase(Ease.OutBack));
		// At 0.75 s into the sequence the shape is updated for the new count. Through the default
		// argument this also restarts the delay timer that plays the transformation effect.
		sequence.InsertCallback(SOCK_ATTACH_VISUAL_CHANGE_TIME, delegate
		{
			UpdateSockVisualState();
		});
		if (isMovingAnchor)
		{
			sequence.Append(m_AttachAnimationAnchor.transform.DOLocalMoveY(m_AttachAnimationAnchorOriginalPosition.y, SOCK_MOVE_TO_ORIGINAL_POS_TRANSITION_TIME));
		}
		sequence.Join(m_AttachAnimationAnchor.DOScaleY(m_AttachAnimationAnchorOriginalScale.y * SOCK_ATTACH_SQUASH_ANIMATION_Y_SCALE, SOCK_ATTACH_SQUASH_ANIMATION_Y_SCALE_TRANSITION_TIME).SetEase(Ease.OutBack).OnStart(delegate
		{
			PlaySFX("BDH_Xmas_StockingStuff");
		}));
		sequence.Append(m_AttachAnimationAnchor.DOScaleY(m_AttachAnimationAnchorOriginalScale.y, SOCK_TO_ORIGINAL_SCALE_TRANSITION_TIME).SetEase(Ease.OutBack));
		sequence.Append(m_AttachAnimationAnchor.DOScaleX(m_AttachAnimationAnchorOriginalScale.x, SOCK_TO_ORIGINAL_SCALE_TRANSITION_TIME).SetEase(Ease.OutBack));
		// The swallowed object is destroyed only when the whole sequence finishes; interaction
		// stays locked until then.
		sequence.OnComplete(delegate
		{
			OnAttachSequenceComplete(interactiveObject);
		});
		m_AnimationSequences.Add(sequence);
	}

	private void OnAttachSequenceComplete(InteractiveObject objectToDestroy)
	{
		if (objectToDestroy != null)
		{
			// The flag is cleared before destruction because the item's path is now held by the
			// sock.
			objectToDestroy.ReturnToWinnable = false;
			objectToDestroy.StartDestruction(false);
		}
		SetInteractionEnabled(true);
	}

	private void UpdateSockVisualState(bool shouldPlaySpawnParticle = true)
	{
		// Count 0 shows empty, 1 or 2 shows partly filled and 5 shows full. Counts 3 and 4 match
		// no branch, so the shape set earlier stays.
		if (SockShapedVisualBehaviourComponent != null && m_AttachedObjectPaths != null)
		{
			if (m_AttachedObjectPaths.Count == 0)
			{
				SockShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.CONTAINER_EMPTY, true, true);
			}
			else if (m_AttachedObjectPaths.Count < ATTACHED_ITEMS_FILL_STATE_AMOUNT)
			{
				SockShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.CONTAINER_FILL_STATE, true, true);
			}
			else if (m_AttachedObjectPaths.Count == ATTACHED_ITEMS_MAX_AMOUNT)
			{
				SockShapedVisualBehaviourComponent.SetVisualShape(GameEnums.eVisualComponentShape.CONTAINER_FULL_STATE, true, true);
			}
			if (shouldPlaySpawnParticle)
			{
				PlaySpawnParticle();
			}
		}
	}

	private void OnTransformationTimerDone()
	{
		// The effect is placed half a unit below the begin anchor; with the anchor at y 2 it plays
		// at y 1.5.
		Vector3 position = new Vector3(m_AttachAnimationBeginAnchor.position.x, m_AttachAnimationBeginAnchor.position.y - 0.5f, m_AttachAnimationBeginAnchor.position.z);
		PlayGenericTransformationEffect(position);
	}

	private void OnSpawnAnimationDone(List<InteractiveObject> newObjects)
	{
		// Each spawned object is handed to the interaction manager as if a vertical-only drag had
		// ended on it.
		for (int i = 0; i < newObjects.Count; i++)
		{
			GameServices.Instance.InteractionManagerService.RegisterSimulatedDragEndDataVerticalOnly(newObjects[i]);
		}
		UpdateSockVisualState(false);
		SetInteractionEnabled(true);
		// Starts the frame countdown in Update that later forgets the ejected names.
		m_EjectionSequenceFinished = true;
	}

	/// <summary>
	/// Pass false to stop tweens without touching transforms or interaction, as CleanUp does during
	/// teardown.
	/// </summary>
	private void KillAllTweensAndReset(bool doReset = true)
	{
		if (m_AnimationSequences != null)
		{
			for (int i = 0; i < m_AnimationSequences.Count; i++)
			{
				if (m_AnimationSequences[i] != null)
				{
					// Killing a sequence prevents its OnComplete from running, so an interrupted
					// attach never reaches OnAttachSequenceComplete.
					m_AnimationSequences[i].Kill();
					m_AnimationSequences[i] = null;
				}
			}
			m_AnimationSequences.Clear();
		}
		if (doReset)
		{
			m_AttachAnimationAnchor.transform.localPosition = m_AttachAnimationAnchorOriginalPosition;
			m_AttachAnimationAnchor.transform.localScale = m_AttachAnimationAnchorOriginalScale;
			SockShapedVisualBehaviourComponent.VisualContainer.transform.localPosition = m_SockShapedVisualBehaviourComponentOriginalPosition;
			SockShapedVisualBehaviourComponent.VisualContainer.transform.localScale = m_SockShapedVisualBehaviourComponentOriginalScale;
			SetInteractionEnabled(true);
		}
	}

	private void PlaySpawnParticle()
	{
		m_TransformationDelayTimer.Restart();
	}

	/// <summary>
	/// The squash part plays on every tap, even when the sock is empty; PlaySpawnTween then adds
	/// nothing.
	/// </summary>
	private void OnSockTapped()
	{
		KillAllTweensAndReset();
		Sequence sequence = PlaySpawnSquashAnimation();
		PlaySpawnTween(sequence);
		m_AnimationSequences.Add(sequence);
	}

	private void PlaySpawnTween(Sequence sequenceToUse)
	{
		// An empty sock leaves interaction enabled and the sequence unchanged.
		if (sequenceToUse == null || m_AttachedObjectPaths.Count <= 0)
		{
			return;
		}
		SetInteractionEnabled(false);
		// After the squash, the visual stretches to 1.25 of its original height and 0.75 of its
		// width, then returns to the original scale.
		sequenceToUse.Append(SockShapedVisualBehaviourComponent.VisualContainer.transform.DOScaleY(m_SockShapedVisualBehaviourComponentOriginalScale.y * SOCK_SPAWN_Y_STRETCH_SCALE, SOCK_SPAWN_Y_STRETCH_SCALE_TRANSITION_TIME).SetEase(Ease.OutExpo));
		sequenceToUse.Join(SockShapedVisualBehaviourComponent.VisualContainer.transform.DOScaleX(m_SockShapedVisualBehaviourComponentOriginalScale.x * SOCK_SPAWN_X_STRETCH_SCALE, SOCK_SPAWN_X_STRETCH_SCALE_TRANSITION_TIME).SetEase(Ease.OutExpo));
		sequenceToUse.Append(SockShapedVisualBehaviourComponent.VisualContainer.transform.DOScale(m_SockShapedVisualBehaviourComponentOriginalScale, SOCK_SPAWN_ORIGINAL_SCALE_TRANSITION_TIME));
		sequenceToUse.InsertCallback(SOCK_SPAWNED_OBJECT_PARTICLE_DELAYED_TIME, PlaySpawnParticle);
		List<InteractiveObject> m_ObjectsToSpawn = new List<InteractiveObject>();
		// Walking backwards lets RemoveAt(index) drop each entry without shifting the lower
		// indices still to be visited. With paths [a, b, c], c is spawned first toward anchor 2,
		// then b and a. Entries with an empty path or an unloadable prefab are skipped and remain
		// in the list.
		for (int index = m_AttachedObjectPaths.Count - 1; index > -1; index--)
		{
			if (string.IsNullOrEmpty(m_AttachedObjectPaths[index]))
			{
				continue;
			}
			InteractiveObject prefab = Resources.Load<InteractiveObject>(m_AttachedObjectPaths[index]);
			if (prefab == null)
			{
				continue;
			}
			// Copies appear at the first item anchor at zero scale and grow to full size while
			// moving out.
			InteractiveObject spawnedObject = Object.Instantiate(prefab, m_FirstItemAnchor.position, Quaternion.identity);
			if (spawnedObject == null)
			{
				continue;
			}
			spawnedObject.Initialize();
			spawnedObject.transform.localScale = Vector3.zero;
			GetSpawnFinishAnchors();
			// The finish anchor is picked by the item's list index, so the chosen anchor list
			// needs at least as many entries as items held, up to five.
			sequenceToUse.Join(spawnedObject.transform.DOLocalMoveY(m_SpawnFinishAnchor[index].position.y, SOCK_SPAWNED_OBJECT_Y_TRANSITION_TIME));
			sequenceToUse.Join(spawnedObject.transform.DOLocalMoveX(m_SpawnFinishAnchor[index].position.x, SOCK_SPAWNED_OBJECT_X_TRANSITION_TIME));
			sequenceToUse.Join(spawnedObject.transform.DOLocalMoveZ(m_SpawnFinishAnchor[index].position.z, SOCK_SPAWNED_OBJECT_Z_TRANSITION_TIME));
			sequenceToUse.Join(spawnedObject.transform.DOScale(Vector3.one, SOCK_SPAWNED_OBJECT_SCALE_TRANSITION_TIME));
			m_ObjectsToSpawn.Add(spawnedObject);
			m_AttachedObjectPaths.RemoveAt(index);
			// The name is removed and marked as ejected only when the names list is long enough to
			// have an entry at this index.
			if (m_AttachedObjectFormattedNames.Count > index)
			{
				if (m_EjectedObjects != null)
				{
					m_EjectedObjects.Add(m_AttachedObjectFormattedNames[index]);
				}
				m_AttachedObjectFormattedNames.RemoveAt(index);
			}
		}
		// The closure captures this call's list, so the spawned objects are registered only after
		// every joined tween has finished.
		sequenceToUse.OnComplete(delegate
		{
			OnSpawnAnimationDone(m_ObjectsToSpawn);
		});
	}

	/// <summary>
	/// Dropping the timer stops Update from ticking it further; the tap handler is removed only
	/// when m_TapComponent holds a reference.
	/// </summary>
	private void CleanUp()
	{
		if (m_TransformationDelayTimer != null)
		{
			m_TransformationDelayTimer.m_OnDone = null;
			m_TransformationDelayTimer = null;
		}
		if (m_TapComponent != null)
		{
			m_TapComponent.m_OnTapped -= OnSockTapped;
		}
		KillAllTweensAndReset(false);
	}

	private Sequence PlaySpawnSquashAnimation()
	{
		Sequence sequence = DOTween.Sequence();
		// Scales are relative to the current local scale. With an original scale of 1 the visual
		// squashes to y 0.75 and x 1.2 over 0.5 s, then springs back to the stored original in 0.2
		// s with the unwrap sound.
		sequence.Append(SockShapedVisualBehaviourComponent.VisualContainer.transform.DOScaleY(SockShapedVisualBehaviourComponent.VisualContainer.transform.localScale.y * SOCK_SPAWN_SQUASH_Y_SCALE, SOCK_SPAWN_SQUASH_Y_SCALE_TRANSITION_TIME).SetEase(Ease.InOutExpo));
		sequence.Join(SockShapedVisualBehaviourComponent.VisualContainer.transform.DOScaleX(SockShapedVisualBehaviourComponent.VisualContainer.transform.localScale.x * SOCK_SPAWN_SQUASH_X_SCALE, SOCK_SPAWN_SQUASH_X_SCALE_TRANSITION_TIME).SetEase(Ease.InOutExpo));
		sequence.Append(SockShapedVisualBehaviourComponent.VisualContainer.transform.DOScale(m_SockShapedVisualBehaviourComponentOriginalScale, SOCK_SPAWN_SCALE_RESET_TRANSITION_TIME).SetEase(Ease.InOutExpo).OnStart(delegate
		{
			PlaySFX("BDH_Xmas_StockingUnWrap");
		}));
		return sequence;
	}

	/// <summary>
	/// The object's interactable flag, receiving flag and m_IsInteractionPossible always change
	/// together.
	/// </summary>
	private void SetInteractionEnabled(bool isEnabled)
	{
		InteractiveObject.IsInteractable = isEnabled;
		IsReceivingItems = isEnabled;
		m_IsInteractionPossible = isEnabled;
	}

	private void GetSpawnFinishAnchors()
	{
		m_SpawnFinishAnchor.Clear();
		// A WallSurfaceComponent under the object selects the wall anchors; any other surface, or
		// none, selects the floor anchors.
		if (m_InteractiveObject.SurfaceAnchor != null && m_InteractiveObject.SurfaceAnchor is WallSurfaceComponent)
		{
			m_SpawnFinishAnchor.AddRange(m_WallTapSpawnFinishAnchors);
		}
		else
		{
			m_SpawnFinishAnchor.AddRange(m_FloorTapSpawnFinishAnchors);
		}
	}

	private void PlaySFX(string sfxName)
	{
		if (!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.TryPlay3DSFXUnderTransform(base.gameObject, AudioManager.eSfxType.SFX, base.gameObject.transform, sfxName, null);
		}
	}

	/// <summary>
	/// True when this sock's stackable appears among the other object's stack children, so an
	/// object cannot be put into the sock that it is holding up.
	/// </summary>
	private bool IsInParentStack(InteractiveObject otherObject)
	{
		StackableComponent otherStackable = otherObject.GetInteractiveComponent<StackableComponent>();
		StackableComponent ownStackable = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
		if (otherStackable != null && ownStackable != null)
		{
			List<StackableComponent> allChildrenStackable = otherStackable.GetAllChildrenStackable(false);
			return allChildrenStackable.Contains(ownStackable);
		}
		return false;
	}

	/// <summary>
	/// Any object with a stackable that has children or a parent counts as stacked and is refused.
	/// </summary>
	private bool IsStackedObject(InteractiveObject targetObject)
	{
		StackableComponent targetStackable = targetObject.GetInteractiveComponent<StackableComponent>();
		if (targetStackable != null && (targetStackable.ChildStackableComponents.Count > 0 || targetStackable.ParentStackableComponent != null))
		{
			return true;
		}
		return false;
	}
}
