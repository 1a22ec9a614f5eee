/*
 * Keeps a stackable's IsReceivingItems in step with a CharacterAnimationAnchorComponent on the
 * same object. Initialize finds that component and subscribes to its events, turning receiving off
 * when a character is added and on when it is removed. StartPreDestruction unsubscribes and drops
 * the reference. Without the anchor component, the property behaves like the base one.
 */
using UnityEngine;

public class CharacterAnimationAnchorStackableComponent : StackableComponent
{
	#region Member Variables

	private CharacterAnimationAnchorComponent m_AssociatedAnimationAnchorComponent = null;

	#endregion
	
	#region Properties

	public override bool IsReceivingItems
	{
		get { return base.IsReceivingItems; }
		set
		{
			if (HasValidAnimationAnchorComponent)
			{
				bool isAnchorAvailable = m_AssociatedAnimationAnchorComponent.Character == null;
				// Turning receiving off is always applied; turning it on is applied only when the
				// anchor is free, so receiving cannot be turned on while a character sits here.
				if (!value || isAnchorAvailable)
				{
					base.IsReceivingItems = value;
				}
			}
			else
			{
				base.IsReceivingItems = value;
			}
		}
	}

	/// <summary>
	/// True only when an anchor component exists and a character currently occupies it.
	/// </summary>
	public bool HasCharacterAttached
	{
		get { return m_AssociatedAnimationAnchorComponent != null && m_AssociatedAnimationAnchorComponent.Character != null; }
	}

	private bool HasValidAnimationAnchorComponent
	{
		get { return m_AssociatedAnimationAnchorComponent != null; }
	}

	#endregion

	#region BaseInteractiveComponent methods

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		m_AssociatedAnimationAnchorComponent = m_InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>();

		if (HasValidAnimationAnchorComponent)
		{
			m_AssociatedAnimationAnchorComponent.m_OnCharacterAdded += OnCharacterAttached;
			m_AssociatedAnimationAnchorComponent.m_OnCharacterRemoved += OnCharacterDetached;
		}
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);

		// Unsubscribes so events raised after pre-destruction no longer reach this component.
		if (HasValidAnimationAnchorComponent)
		{
			m_AssociatedAnimationAnchorComponent.m_OnCharacterAdded -= OnCharacterAttached;
			m_AssociatedAnimationAnchorComponent.m_OnCharacterRemoved -= OnCharacterDetached;
		}

		m_AssociatedAnimationAnchorComponent = null;
	}

	private void OnCharacterAttached(CharacterAnimationAnchorComponent animationAnchorComponent)
	{
		IsReceivingItems = false;
	}

	private void OnCharacterDetached(CharacterAnimationAnchorComponent animationAnchorComponent)
	{
		IsReceivingItems = true;
	}

	/// <summary>
	/// Outside offline execution, logs an error when the object has no anchor component, since the
	/// occupancy rules above then never apply.
	/// </summary>
	public override void InitializationIntegrityCheck(bool isExecutingOffline)
	{
		base.InitializationIntegrityCheck(isExecutingOffline);

		if (!isExecutingOffline && m_InteractiveObject != null && m_InteractiveObject.GetInteractiveComponent<CharacterAnimationAnchorComponent>() == null)
		{
			Debug.LogErrorFormat("[Character Animation Anchor Stackable Component Error] Component {0} of object {1} cannot get the associated animation anchor component.",
				CachedName, m_InteractiveObject.CachedName);
		}
	}
	
	#endregion
}
