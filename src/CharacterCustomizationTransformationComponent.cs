/*
 * Customizes characters through drags: it forwards drag events to the assigned
 * CharacterCustomizationComponent and shows an incompatible-clothing hint on one character at a
 * time. OnDragOut is sent on the first drag move, when moved to a stackable anchor or a surface,
 * and when a drop hint stops; OnDragOver is sent while hovering a receiver.
 * m_DragMovedForFirstTime is cleared on OnDragEnd, and m_IncompatibleCharacterComponent holds the
 * hinted character until the hint stops or pre-destruction.
 */
using UnityEngine;

public class CharacterCustomizationTransformationComponent : TransformationComponent
{
	[SerializeField] protected CharacterCustomizationComponent m_CharacterCustomizationComponent;

	/// <summary>
	/// Set by the first OnDragMoved and cleared by OnDragEnd, so OnDragOut runs once per drag
	/// instead of on every move.
	/// </summary>
	protected bool m_DragMovedForFirstTime;

	// Setting to maintain reference of which character player is hinting for during customization, used to remove the hint
	private CharacterComponent m_IncompatibleCharacterComponent;
	public CharacterComponent IncompatibleCharacterComponent { get { return m_IncompatibleCharacterComponent; } }

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		m_IncompatibleCharacterComponent = null;
	}

	public override void OnDragMoved()
	{
		base.OnDragMoved();

		if (m_CharacterCustomizationComponent != null)
		{
			if (!m_DragMovedForFirstTime)
			{
				m_CharacterCustomizationComponent.OnDragOut();
			}
		}
		m_DragMovedForFirstTime = true;
	}

	public override void OnDragEnd()
	{
		base.OnDragEnd();
		m_DragMovedForFirstTime = false;
	}

	public void PlayIncompatibleClothingHint(CharacterComponent characterComponent)
	{

		// A hint already shown on another character is hidden first. If it is called again with
		// the same character, the hint stays shown and the highlight step below is skipped.
		if (m_IncompatibleCharacterComponent != null &&
			m_IncompatibleCharacterComponent != characterComponent)
		{
			m_IncompatibleCharacterComponent.RejectCustomizationDisplay.SetActive(false);
			m_IncompatibleCharacterComponent = null;
		}


		if (m_IncompatibleCharacterComponent == null)
		{
			m_IncompatibleCharacterComponent = characterComponent;
			m_IncompatibleCharacterComponent.RejectCustomizationDisplay.SetActive(true);

			VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
			if (visualBehaviourComponent != null)
			{
				// The outline is dropped while a rejection is shown. StopIncompatibleClothingHint
				// restores it only if the object is still dragged.
				visualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_NO_OUTLINE);
			}
		}
	}

	public void StopIncompatibleClothingHint()
	{
		if (m_IncompatibleCharacterComponent != null)
		{
			m_IncompatibleCharacterComponent.RejectCustomizationDisplay.SetActive(false);
			m_IncompatibleCharacterComponent = null;

			// When not dragged, the highlight mode is left as it was set.
			if (m_InteractiveObject.IsDragged)
			{
				VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
				if (visualBehaviourComponent != null)
				{
					visualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE);
				}
			}
		}
	}

	public override void PlayDropppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
	{
		base.PlayDropppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

		if (m_CharacterCustomizationComponent != null)
		{
			m_CharacterCustomizationComponent.OnDragOver();
		}

		VisualBehaviourComponent visualBehaviourComponent = m_InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		if (visualBehaviourComponent != null)
		{
			// The TRANSFORMATION highlight type marks a valid receiver under the dragged object.
			visualBehaviourComponent.SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.TRANSFORMATION);
		}

		// Runs after the valid-drop highlight is set, so any rejection display on a previous
		// character is hidden and the highlight ends as MESH_OUTLINE.
		StopIncompatibleClothingHint();
	}

	public override void StopDroppedOnTransformationHintAsDraggedObject(TransformationComponent receiverTransformationComponent)
	{
		base.StopDroppedOnTransformationHintAsDraggedObject(receiverTransformationComponent);

		if (m_CharacterCustomizationComponent != null)
		{
			m_CharacterCustomizationComponent.OnDragOut();
		}

		StopIncompatibleClothingHint();
	}

	public override void MovedToStackableAnchor(StackableComponent stackableComponent)
	{
		base.MovedToStackableAnchor(stackableComponent);

		if (m_CharacterCustomizationComponent != null)
		{
			m_CharacterCustomizationComponent.OnDragOut();
		}
	}

	public override void OnMovedToSurface(SurfaceComponent surface)
	{
		base.OnMovedToSurface(surface);

		if (m_CharacterCustomizationComponent != null)
		{
			m_CharacterCustomizationComponent.OnDragOut();
		}
	}
}
