/*
 * Garbage can drop target that destroys trashable objects dropped on it. While an object, or its
 * whole stack, hovers the can, the can scales up and the object's visuals are moved into the UI
 * layer in front of the tray, given UI shader variants and shaken. A drag-out reverts all of that.
 * A drop runs a move-and-shrink sequence per object. Only when the last running sequence finishes
 * does the can scale back and clear the tray handler's GarbageTrayInUse flag. Shake tweens,
 * destroy sequences and the can's scale tween are kept in fields so they can be stopped on
 * drag-out, drop or destruction.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class GarbageTrayUISolvable : BaseUISolvable
{
	private const float DESTROY_ANIMATION_DURATION = 0.5f;

	private const float SCALE_DURATION = 0.3f;

	private const float SCALE_DOWN_VALUE = 0.6f;

	private const float SCALE_UP_VALUE = 1f;

	/// <summary>
	/// Depth offset passed to the UI-layer helpers, placing the visuals relative to the tray
	/// transform.
	/// </summary>
	private const float OBJECT_TO_UI_Z_OFFSET = -200f;

	[SerializeField]
	private Transform m_FirstAnimationAnchor;

	[SerializeField]
	private Transform m_SecondAnimationAnchor;

	[SerializeField]
	protected float m_ObjectToUIScale = 100f;

	[SerializeField]
	protected Vector3 m_ObjectToUIRotation = new Vector3(-30f, 0f, 0f);

	/// <summary>
	/// Remembers the materials it swaps so RevertMaterialChange can restore them on drag-out.
	/// </summary>
	private MaterialShaderSwapHelper m_ShaderSwaper = new MaterialShaderSwapHelper();

	private List<Tweener> m_ShakeTweens = new List<Tweener>();

	/// <summary>
	/// Destroy sequences still running. While the list is non-empty, the can stays scaled up.
	/// </summary>
	private List<Sequence> m_DestroySequences = new List<Sequence>();

	private Tweener m_ScaleTweener;

	/// <summary>
	/// An object is trashable only if it is destructible, no character sits on its own animation
	/// anchor, and no held object carries one. Example: a destructible bench holding a seated
	/// character returns false, the same bench empty returns true, and a non-destructible object
	/// returns false.
	/// </summary>
	public static bool CanTrash(InteractiveObject toTrash)
	{
		if (toTrash.Attributes.Contains(GameEnums.eAttributes.DESTRUCTIBLE))
		{
			CharacterAnimationAnchorComponent characterAnchor = toTrash.GetInteractiveComponent<CharacterAnimationAnchorComponent>();
			if (characterAnchor == null || characterAnchor.Character == null)
			{
				InteractiveObjectHolderComponent holderComponent = toTrash.GetInteractiveComponent<InteractiveObjectHolderComponent>();
				if (holderComponent != null && holderComponent.InteractiveObjectsHeld.Count > 0)
				{
					for (int i = 0; i < holderComponent.InteractiveObjectsHeld.Count; i++)
					{
						// Empty holder slots are skipped rather than treated as blocking.
						if (holderComponent.InteractiveObjectsHeld[i] == null)
						{
							continue;
						}
						CharacterAnimationAnchorComponent heldCharacterAnchor = holderComponent.InteractiveObjectsHeld[i].GetInteractiveComponent<CharacterAnimationAnchorComponent>();
						if (heldCharacterAnchor != null && heldCharacterAnchor.Character != null)
						{
							return false;
						}
					}
				}
				// Also reached when there is no holder or the holder is empty.
				return true;
			}
		}
		return false;
	}

	protected void OnDestroy()
	{
		// Shakes are stopped first so their kill callbacks reset rotations; the remaining tweens
		// are killed next and the swapper is released last.
		StopInteractiveObjectShake();
		m_ShakeTweens = null;
		m_ScaleTweener.Kill();
		m_ScaleTweener = null;
		for (int i = 0; i < m_DestroySequences.Count; i++)
		{
			if (m_DestroySequences[i] != null)
			{
				m_DestroySequences[i].Kill();
			}
		}
		m_DestroySequences.Clear();
		if (m_ShaderSwaper != null)
		{
			m_ShaderSwaper.Cleanup();
		}
	}

	public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject)
	{
		if (!base.IsInteractiveObjectAcceptable(interactiveObject))
		{
			return false;
		}
		return CanTrash(interactiveObject);
	}

	public override void OnObjectDragOver(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		base.OnObjectDragOver(interactiveObject, uiSolvableComponent);
		// Scales the can's own visual container, taken from the component's object, up to full
		// size.
		SetGarbageCanOnDragOverVisuals(uiSolvableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>());
		// Stacked objects are handled together, one visual component per object.
		List<VisualBehaviourComponent> allVisualComponents = GetAllVisualComponents(GetAllInteractiveObject(interactiveObject));
		for (int i = 0; i < allVisualComponents.Count; i++)
		{
			WallMountedVisualBehaviourComponent wallMountedVisualBehaviourComponent = allVisualComponents[i] as WallMountedVisualBehaviourComponent;
			if (wallMountedVisualBehaviourComponent != null)
			{
				// Wall-mounted visuals get both their transparent and lit materials swapped to one
				// UI shader, then have their tint and transparency reset for the UI look.
				m_ShaderSwaper.SwapRendererMaterials(wallMountedVisualBehaviourComponent.Renderers, "Ralvovik/InGame/ArrayLightTransparent", "Ralvovik/UI/ArrayLightShaderShadowsNoVertexUI");
				m_ShaderSwaper.SwapRendererMaterials(wallMountedVisualBehaviourComponent.Renderers, "Ralvovik/InGame/ArrayLight3Lights", "Ralvovik/UI/ArrayLightShaderShadowsNoVertexUI");
				wallMountedVisualBehaviourComponent.SetOnGarbageUIVisuals();
			}
			else
			{
				// Other visuals swap opaque materials to one UI shader, and transparent ones,
				// including any liquid renderers, to a transparent UI shader.
				m_ShaderSwaper.SwapRendererMaterials(allVisualComponents[i].Renderers, "Ralvovik/InGame/ArrayLight3Lights", "Ralvovik/UI/CharacterSingleUVUI");
				List<Renderer> renderers = allVisualComponents[i].Renderers;
				LiquidContainerTransformationComponent liquidContainer = allVisualComponents[i].InteractiveObject.GetInteractiveComponent<LiquidContainerTransformationComponent>();
				if (liquidContainer != null)
				{
					renderers.AddRange(liquidContainer.LiquidRenderers);
				}
				m_ShaderSwaper.SwapRendererMaterials(renderers, "Ralvovik/InGame/ArrayLightTransparent", "Ralvovik/UI/ArrayLightShaderTransparentUI");
			}
			// Applied to every visual, so the whole stack renders in front of the tray at the same
			// depth offset.
			InteractiveObjectHelper.SetVisualsToUILayer(allVisualComponents[i], base.transform, OBJECT_TO_UI_Z_OFFSET);
			StartInteractiveObjectShake(allVisualComponents[i]);
		}
	}

	public override SolverOutput OnObjectDragMoved(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		List<VisualBehaviourComponent> allVisualComponents = GetAllVisualComponents(GetAllInteractiveObject(interactiveObject));
		for (int i = 0; i < allVisualComponents.Count; i++)
		{
			// Re-applied on each move so the visuals stay on the tray instead of following the
			// world drag.
			InteractiveObjectHelper.SetVisualToUIPosition(allVisualComponents[i], base.transform, OBJECT_TO_UI_Z_OFFSET);
		}
		return new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.FIXED_Z);
	}

	public override SolverOutput OnObjectDropped(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		StopInteractiveObjectShake();
		StartObjectDestructionAnimation(interactiveObject, uiSolvableComponent);
		// SOLVER_MOVE hands movement to this solver, because the destroy sequence now drives the
		// object.
		return new SolverOutput(true, null, GameEnums.eSolverOutputMovementType.SOLVER_MOVE);
	}

	public override void OnObjectDragOut(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		base.OnObjectDragOut(interactiveObject, uiSolvableComponent);
		StopInteractiveObjectShake();
		List<VisualBehaviourComponent> allVisualComponents = GetAllVisualComponents(GetAllInteractiveObject(interactiveObject));
		for (int i = 0; i < allVisualComponents.Count; i++)
		{
			InteractiveObjectHelper.RevertVisualsToWorldSpace(allVisualComponents[i]);
			m_ShaderSwaper.RevertMaterialChange(allVisualComponents[i].Renderers);
		}
		// While a destruction is still animating, the can stays scaled up;
		// OnDestroyAnimationComplete shrinks it later.
		if (m_DestroySequences.Count == 0)
		{
			ResetGarbageCanVisuals(uiSolvableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>());
		}
	}

	private void SetGarbageCanOnDragOverVisuals(VisualBehaviourComponent visualComponent)
	{
		m_ScaleTweener = visualComponent.VisualContainer.DOScale(SCALE_UP_VALUE, SCALE_DURATION);
	}

	private void ResetGarbageCanVisuals(VisualBehaviourComponent visualComponent)
	{
		m_ScaleTweener = visualComponent.VisualContainer.DOScale(SCALE_DOWN_VALUE, SCALE_DURATION);
	}

	private void StartInteractiveObjectShake(VisualBehaviourComponent visualComponent)
	{
		// Loops forever (-1) until killed: a 1 s rotation shake with strength 5, vibrato 15 and no
		// randomness. OnKill zeroes the local rotation, so a stopped shake leaves the visual
		// upright.
		Tweener shakeTween = visualComponent.VisualContainer.DOShakeRotation(1f, 5f, 15, 0f, false).SetLoops(-1).OnKill(delegate
		{
			visualComponent.VisualContainer.localEulerAngles = Vector3.zero;
		});
		m_ShakeTweens.Add(shakeTween);
	}

	private void StopInteractiveObjectShake()
	{
		// Each Kill fires its OnKill reset before the list is emptied.
		for (int i = 0; i < m_ShakeTweens.Count; i++)
		{
			m_ShakeTweens[i].Kill();
			m_ShakeTweens[i] = null;
		}
		m_ShakeTweens.Clear();
	}

	private void StartObjectDestructionAnimation(InteractiveObject interactiveObject, BaseUISolvableComponent uiSolvableComponent)
	{
		if (interactiveObject != null)
		{
			// Colliders are turned off so the object no longer takes part in collision or raycast
			// checks while it animates.
			interactiveObject.SetCollidersEnabled(false);
		}
		List<VisualBehaviourComponent> allVisualComponents = GetAllVisualComponents(GetAllInteractiveObject(interactiveObject));
		for (int i = 0; i < allVisualComponents.Count; i++)
		{
			InteractiveObjectHelper.SetVisualsToUILayer(allVisualComponents[i], base.transform, OBJECT_TO_UI_Z_OFFSET);
			if (i > 0)
			{
				// Extra stack visuals are parented to the first container, so moving that one
				// container moves the whole stack. The list must hold at least one entry.
				allVisualComponents[i].VisualContainer.SetParent(allVisualComponents[0].VisualContainer);
			}
		}
		// Stays set until the last sequence ends and the can finishes scaling down.
		GameServices.Instance.UIService.TrayHandler.GarbageTrayInUse = true;
		Sequence destroySequence = DOTween.Sequence();
		// Timeline: from 0 to 0.5 s the visuals move to the first anchor. From 0.5 to 1 s they
		// move to the second anchor while the object's transform scales to zero, because Join runs
		// alongside the preceding Append.
		destroySequence.Append(allVisualComponents[0].VisualContainer.DOMove(m_FirstAnimationAnchor.position, DESTROY_ANIMATION_DURATION).SetEase(Ease.OutQuad)).Append(allVisualComponents[0].VisualContainer.DOMove(m_SecondAnimationAnchor.position, DESTROY_ANIMATION_DURATION).SetEase(Ease.OutQuad)).Join(interactiveObject.transform.DOScale(0f, DESTROY_ANIMATION_DURATION)).OnComplete(delegate
		{
			// The closure captures this sequence, so completion removes exactly its own entry.
			OnDestroyAnimationComplete(interactiveObject, uiSolvableComponent, destroySequence);
		});
		m_DestroySequences.Add(destroySequence);
	}

	private void OnDestroyAnimationComplete(InteractiveObject interativeObject, BaseUISolvableComponent uiSolvableComponent, Sequence sequence)
	{
		m_DestroySequences.Remove(sequence);
		// Only the last sequence to finish resets the can, so overlapping drops keep it open.
		if (m_DestroySequences.Count == 0)
		{
			ResetGarbageCanVisuals(uiSolvableComponent.InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>());
			// GarbageTrayInUse clears only after the shrink tween completes.
			m_ScaleTweener.OnComplete(delegate
			{
				GameServices.Instance.UIService.TrayHandler.GarbageTrayInUse = false;
			});
		}
		// The static flag is true only for the duration of this StartDestruction call.
		ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = true;
		interativeObject.StartDestruction(true);
		ContainerDataComponent.SHOULD_RETURN_LIMITED_OBJECT_ITEM = false;
	}

	private List<InteractiveObject> GetAllInteractiveObject(InteractiveObject interactiveObject)
	{
		List<InteractiveObject> interactiveObjects = new List<InteractiveObject>();
		// For a stack, every item is returned (argument false) instead of the dragged object
		// alone.
		StackableComponent stackableComponent = interactiveObject.GetInteractiveComponent<StackableComponent>();
		if (stackableComponent != null)
		{
			interactiveObjects.AddRange(from stack in stackableComponent.GetAllItemsInStack(false)
				select stack.InteractiveObject into io
				select io);
		}
		else
		{
			interactiveObjects.Add(interactiveObject);
		}
		return interactiveObjects;
	}

	private List<VisualBehaviourComponent> GetAllVisualComponents(List<InteractiveObject> interactiveObjects)
	{
		// Keeps the input order, so index 0 matches the first object.
		return (from interactiveObject in interactiveObjects
			select interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>() into io
			select io).ToList();
	}
}
