/*
 * Manages a fixed set of stain anchors on an interactive object and the stain objects linked to
 * them. AddStains asks StainsProviderService for stains only when none are linked, and Populate
 * attaches a supplied list, one stain per anchor, recoloring each. Linked stains follow the
 * group's highlight and drag events and can shrink over time. RemoveAllStains hands them back to
 * the provider on reset, on pre-destruction or from a delayed call. m_DelayCallID holds that
 * pending delayed removal so CancelDelay can stop it.
 */
using System.Collections.Generic;
using UnityEngine;
public class StainGroupComponent : BaseInteractiveComponent
{

	[SerializeField]
    protected List<Transform> m_StainAnchors;

	protected VisualBehaviourComponent m_VisualBehaviourComponent;
	protected List<InteractiveObject> m_LinkedStains = new List<InteractiveObject>();
	/// <summary>
	/// -1 means no delayed removal has been scheduled through DelayCall.
	/// </summary>
	protected int m_DelayCallID = -1;

	#region Properties
	public int StainSlotsCount{	get{ return m_StainAnchors.Count; }	}
	public List<InteractiveObject> LinkedStains { get { return m_LinkedStains; } }


	#endregion
	protected override void OnDestroy()
	{
		// Cancels first because the pending RemoveAllStains call would read m_LinkedStains after
		// it is set to null below.
		CancelDelay();

		base.OnDestroy();

		m_StainAnchors.Clear();
		m_StainAnchors = null;

		m_LinkedStains.Clear();
		m_LinkedStains = null;
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		RemoveAllStains();
	}
	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		m_VisualBehaviourComponent = InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
		// Anchors move under the visual container only for draggable objects, so stains parented
		// to them follow that container.
		if (null != m_VisualBehaviourComponent && InteractiveObject.IsDraggable)
		{
			for (int i = 0;i < m_StainAnchors.Count;++i)
			{
				m_StainAnchors[i].SetParent(m_VisualBehaviourComponent.VisualContainer);
			}
		}
	}

	public override void Reset()
	{
		base.Reset();
		RemoveAllStains();
	}

	public virtual void AddStains(Color stainColor)
	{
		// Skips the request while any stain is still linked, so repeated calls do not stack
		// stains.
		if (0 == LinkedStains.Count)
		{
		    for (int i = 0;i < m_StainAnchors.Count;++i)
		    {
		        m_StainAnchors[i].localScale = Vector3.one;
		    }

            GameServices.Instance.StainsProviderService.AssignStains(this, stainColor);
		}
	}

	public virtual void Populate(List<InteractiveObject> stains, Color stainColor)
	{
		// The count must match the anchor count exactly; for example, three anchors and two stains
		// logs a warning and links nothing.
		if (stains.Count != StainSlotsCount)
		{
			Debudge.LogWarning("Populate was given the wrong number of stains");
			return;
		}

		// Stops a scheduled removal so it cannot release the stains being linked now.
		CancelDelay();

		for (int i = 0; i < m_StainAnchors.Count; ++i)
		{
			m_LinkedStains.Add(stains[i]);
			stains[i].SetParent(m_StainAnchors[i], true, false, false);
			stains [i].GetInteractiveComponent<MeshStainComponent> ().UpdateStain (stainColor);
		}
	}

	public virtual void CancelShrink()
	{
		CancelDelay();
		for (int i = 0;i < m_LinkedStains.Count;++i)
		{
			m_LinkedStains[i].GetInteractiveComponent<MeshStainComponent>().CancelShrink();
		}
	}

	public virtual void RemoveAllStains()
	{
		//Clearing all hightlights
		for (int i = 0;i < m_LinkedStains.Count;++i)
		{
			InteractiveObject stainObject = m_LinkedStains[i];
			VisualBehaviourComponent visualBehaviourComponent = stainObject.GetInteractiveComponent<VisualBehaviourComponent>();
			if (null != visualBehaviourComponent)
			{
				visualBehaviourComponent.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
			}
		}

		// Highlights are cleared in a first pass before each stain is returned to the provider;
		// the list is emptied afterwards, so a second call does nothing.
		for (int i = 0;i < m_LinkedStains.Count;++i)
		{
		    GameServices.Instance.StainsProviderService.ReturnStain(m_LinkedStains[i]);
		}

		m_LinkedStains.Clear();
	}

	public virtual void ShrinkStainsOverTime(float time, bool removeStainsOnEnd = false)
	{
		for (int i = 0;i < m_LinkedStains.Count;++i)
		{
			m_LinkedStains[i].GetInteractiveComponent<MeshStainComponent>().ShrinkOverTime(time);
		}

		// With time 2 and removeStainsOnEnd true, RemoveAllStains runs after 2 seconds; any
		// earlier scheduled removal is cancelled, so only the latest one stays pending.
		if (removeStainsOnEnd)
		{
			CancelDelay();
			m_DelayCallID = DelayCall.BySeconds(time, RemoveAllStains, string.Empty);
		}
	}
	public override void SetCutomHighLight(bool isHighLight, GameEnums.eVisualHighlightType highlightType = GameEnums.eVisualHighlightType.NONE)
	{	
		base.SetCutomHighLight(isHighLight, highlightType);

		//setting the highlight with the same parameters to the stains as well
		for (int i = 0;i < m_LinkedStains.Count;++i)
		{
			InteractiveObject stainObject = m_LinkedStains[i];
			VisualBehaviourComponent visualBehaviourComponent = stainObject.GetInteractiveComponent<VisualBehaviourComponent>();
			
			if (null != visualBehaviourComponent)
			{
				visualBehaviourComponent.SetHighLightMode(isHighLight, highlightType, InteractiveObjectHighlight.eHighlightType.DEFAULT);
			}
		}
	}
    
    public override void OnDragBegin()
    {
        base.OnDragBegin();

        for (int i = 0; i < m_LinkedStains.Count; ++i)
        {
            m_LinkedStains[i].ProcessOnDragBeginBehaviour(false, true, true);
        }
    }
    
    public override void OnDragEnd()
    {
        base.OnDragEnd();

        for (int i = 0; i < m_LinkedStains.Count; ++i)
        {
            m_LinkedStains[i].ProcessDragEndBehaviour(true);
        }
    }

	protected virtual void CancelDelay()
	{
		if (-1 != m_DelayCallID)
		{
			DelayCall.CancelWithID(m_DelayCallID);
		}
	}
}
