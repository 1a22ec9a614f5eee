using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class features the fundamental behaviour of a transformation animation. 
/// It exposes common variables the designer will end posing. 
/// Any derived class should implement the specific animation in this fashion.
/// </summary>
public class BaseTransformationAnimationComponent : MonoBehaviour
{
    /// <summary>
    /// The flag tells listeners whether the call is reflected; here it is always false.
    /// </summary>
    public Action<TransformationAnimationData, bool> m_OnPlayComplete = null;

	private bool IS_REFLECTED_CALL = false;

    //Datas
    protected TransformationAnimationData m_CurrentData = null;

	protected List<TransformationAnimationData> m_AllPlayingDatas = new List<TransformationAnimationData>();

	protected virtual void OnDestroy()
    {
        m_OnPlayComplete = null;
    }

	protected virtual void Update() { }

    public virtual void Play(TransformationAnimationData currentData, TransformationComponent playingTransformComponent)
    {
        m_CurrentData = currentData;

		// The same data is not queued twice, so each listener is told once per data.
		if (!m_AllPlayingDatas.Contains(m_CurrentData))
		{
			m_AllPlayingDatas.Add(m_CurrentData);
		}
	}

    public virtual float GetSequenceLength()
    {
        return 0.0f;
    }

    public virtual void Stop() { }

    /// <summary>
    /// This function is overridable but it should be directly called at the end of the animation by derived classes.
    /// </summary>
    protected virtual void CompleteSequence()
    {
		// Listeners are reported every played data, then cleared, so they must subscribe again for
		// each play.
		for (int i = 0; i < m_AllPlayingDatas.Count; i++)
		{
			if (m_OnPlayComplete != null)
			{
				TransformationAnimationData currentTAD = m_AllPlayingDatas[i];
				m_OnPlayComplete(currentTAD, IS_REFLECTED_CALL);
			}
		}
        m_AllPlayingDatas.Clear();
        m_OnPlayComplete = null;
    }
}
