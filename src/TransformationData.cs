/*
 * Holds one inspector-configured transformation rule: which action types and attributes trigger
 * it, how it animates, what it spawns or destroys on success, and an optional use counter.
 * IsTransformationValid checks the exclusion list first, then the inclusion list, then the action
 * type. The counter needs Initialize to copy the configured count into the current value;
 * ProcessTransformationData then lowers it by one per use, stopping at zero, and ResetCounter
 * restores it. A configured count of -1 or 0 turns the counter off entirely.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TransformationData
{
	#region Static Values
	/// <summary>
	/// Either value in m_TransformationCounter turns the counter off; the default is -1.
	/// </summary>
	public const float DISABLED_COUNTER_VALUE = -1f;
	public const float ALT_DISABLED_COUNTER_VALUE = 0f;
	#endregion

	#region Inspector Variables
	[SerializeField]
	protected bool m_IsReflectiveData = false;

	[SerializeField]
	[Header("Transformation Data - Conditions")]
	protected bool m_ActivateAsInitiator = true;
	[SerializeField]
	protected bool m_ActivateAsTriggeredReactor = true;
	[SerializeField]
	protected List<GameEnums.eAttributes> m_Attributes = new List<GameEnums.eAttributes>();
	[SerializeField]
	protected List<GameEnums.eAttributes> m_ExclusionAttributes = new List<GameEnums.eAttributes>();
	[SerializeField]
	protected List<GameEnums.eActionType> m_ActionTypes = new List<GameEnums.eActionType>();

	[SerializeField]
	[Header("Transformation Data - Processing Sequence")]
	protected BaseTransformationAnimationComponent m_TransformationAnimationComponent = null;
	[SerializeField]
	protected GameEnums.eTransformationProcessCondition m_ProcessCondition = GameEnums.eTransformationProcessCondition.WAIT_FOR_ME;
	[SerializeField]
	protected GameEnums.eCounterEndedAction m_CounterEndedAction = GameEnums.eCounterEndedAction.NONE;
	[SerializeField]
	protected bool m_ResetCounterOnEnd = false;
	[SerializeField]
	protected bool m_DestroyItselfOnInteractionSuccess = false;
	[SerializeField]
	protected bool m_DestroyOtherOnInteractionSuccess = false;
	/// <summary>
	/// Not serialized; stays 0 until Initialize copies m_TransformationCounter into it.
	/// </summary>
	protected float m_CurrentTransformationCounter = 0f;

	[SerializeField]
	[Header("Transformation Data - Process Result")]
	protected float m_TransformationCounter = DISABLED_COUNTER_VALUE;
	[SerializeField]
	protected bool m_TryPlaceSpawnNewObjectOnAttachFail = true;
	[SerializeField]
	protected string m_PrefabToInstantiateOnInteractionSuccess = string.Empty;

	[SerializeField]
	[Header("Transformation Data - Other Params")]
	protected bool m_PlayGenericTransformationVFX = true;
	#endregion

	#region Properties
	public bool ActivateAsInitiator { get { return m_ActivateAsInitiator; } }
	public bool ActivateAsTriggeredReactor { get { return m_ActivateAsTriggeredReactor; } }
	public bool IsReflectiveData { get { return m_IsReflectiveData; } }
	public List<GameEnums.eActionType> ActionTypes { get { return m_ActionTypes; } }

	public BaseTransformationAnimationComponent TransformationAnimationComponent { get { return m_TransformationAnimationComponent; } }
	public GameEnums.eTransformationProcessCondition ProcessCondition { get { return m_ProcessCondition; } }

	public float CurrentTransformationCounter { get { return m_CurrentTransformationCounter; } }
	public float InitialTransformationCounter { get { return m_TransformationCounter; } }
	public GameEnums.eCounterEndedAction CounterEndedAction { get { return m_CounterEndedAction; } }
	public bool ResetCounterOnEnd { get { return m_ResetCounterOnEnd; } }
	public bool DestroyItselfOnInteractionSuccess { get { return m_DestroyItselfOnInteractionSuccess; } }
	public bool DestroyOtherOnInteractionSuccess { get { return m_DestroyOtherOnInteractionSuccess; } }

	public bool TryPlaceSpawnNewObjectOnAttachFail { get { return m_TryPlaceSpawnNewObjectOnAttachFail; } }
	public string PrefabToInstantiateOnInteractionSuccess { get { return m_PrefabToInstantiateOnInteractionSuccess; } }

	public bool PlayGenericTransformationVFX { get { return m_PlayGenericTransformationVFX; } }

	/// <summary>
	/// Exact float comparison, so any configured value other than -1 or 0, fractions included,
	/// turns the counter on.
	/// </summary>
	public bool IsDataUsingTransformationCounter { get { return m_TransformationCounter != DISABLED_COUNTER_VALUE && m_TransformationCounter != ALT_DISABLED_COUNTER_VALUE; } }
	#endregion

	#region Public Methods
	public void Initialize()
	{
		// Must run before the current counter is read; with the counter off it simply copies -1 or
		// 0, which ProcessTransformationData never changes.
		m_CurrentTransformationCounter = m_TransformationCounter;
	}

	public void ProcessTransformationData()
	{
		// Only affect specific Transformations
		if (IsDataUsingTransformationCounter)
		{
			// Floors at zero: a configured 2.5 goes to 1.5, then 0.5, then 0, since -0.5 is
			// clamped.
			m_CurrentTransformationCounter -= 1;
			if (m_CurrentTransformationCounter < 0)
			{
				m_CurrentTransformationCounter = 0;
			}
		}
	}

	public void ResetCounter()
	{
		// Same assignment as Initialize, so a reset counter starts over from the configured value.
		m_CurrentTransformationCounter = InitialTransformationCounter;
	}

	/// <summary>
	/// An exclusion match rejects even if the same attribute is also in the inclusion list. An
	/// empty inclusion list accepts any attributes, but an empty action list rejects every action.
	/// </summary>
	public bool IsTransformationValid(List<GameEnums.eAttributes> otherAttributes, GameEnums.eActionType actionType)
	{
		// Check Exclusion Attributes
		if (IsAnyAttributeExcluded(otherAttributes))
		{
			return false;
		}

		bool hasOneOfAttributes = (m_Attributes.Count == 0) || IsAnyAttributeIncluded(otherAttributes);
		return hasOneOfAttributes && m_ActionTypes.Contains(actionType);
	}

	public bool IsAnyAttributeExcluded(List<GameEnums.eAttributes> otherAttributes)
	{
		return IsAnyAttributeContained(m_ExclusionAttributes, otherAttributes);
	}

	public bool IsAnyAttributeIncluded(List<GameEnums.eAttributes> otherAttributes)
	{
		return IsAnyAttributeContained(m_Attributes, otherAttributes);
	}
	#endregion

	#region Private Methods
	// To avoid writing duplicate methods
	private bool IsAnyAttributeContained(List<GameEnums.eAttributes> targetAttributes, List<GameEnums.eAttributes> otherAttributes)
	{
		// Returns true on the first match, and false for an empty target list; that is why an
		// empty exclusion list excludes nothing and IsTransformationValid treats an empty
		// inclusion list separately.
		if (targetAttributes.Count > 0)
		{
			for (int i = 0; i < targetAttributes.Count; i++)
			{
				if (InteractiveObjectHelper.IsAttributeContainedInList(otherAttributes, targetAttributes[i]))
				{
					return true;
				}
			}
		}

		return false;
	}
	#endregion
}
