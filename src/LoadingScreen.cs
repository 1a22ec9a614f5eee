using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen shown over a flow transition. Show and Hide run the show or hide sequence and then call
/// back; the screen is busy while a sequence runs. Without its own sequence a screen is shown or
/// hidden at once.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	protected Dictionary<string, object> m_FlowParameters;
	private Action m_OnShown;
	private Action m_OnHidden;
	private bool m_IsBusy;

	public virtual bool IsBusy { get { return m_IsBusy; } set { m_IsBusy = value; } }

	protected virtual void Awake()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void OnDestroy()
	{
		m_OnShown = null;
		m_OnHidden = null;
	}

	public void Show(Action onShown, Dictionary<string, object> flowParameters)
	{
		m_OnShown = onShown;
		m_FlowParameters = flowParameters;
		IsBusy = true;
		gameObject.SetActive(true);
		StartShowSequence();
	}

	public void Hide(Action onHidden)
	{
		m_OnHidden = onHidden;
		IsBusy = true;
		StartHideSequence();
	}

	protected virtual void StartShowSequence()
	{
		OnShown();
	}

	protected virtual void StartHideSequence()
	{
		OnHidden();
	}

	protected virtual void OnShown()
	{
		IsBusy = false;
		Action onShown = m_OnShown;
		m_OnShown = null;
		if (onShown != null)
			onShown();
	}

	protected virtual void OnHidden()
	{
		IsBusy = false;
		gameObject.SetActive(false);
		Action onHidden = m_OnHidden;
		m_OnHidden = null;
		if (onHidden != null)
			onHidden();
	}
}
