using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a flow screen. FlowManager sets its Key and calls OnViewLoaded, GainFocus, LoseFocus and
/// CloseView; each step is passed on to the ViewComponents below it. Loading opens the view; it gains
/// focus once its OnViewLoaded has returned. Nothing is animated, so every sequence ends at once.
/// </summary>
public class View : SubjectObserver
{
	public string Key { get; set; }

	protected Dictionary<string, object> m_ViewParameters = new Dictionary<string, object>();

	/// <summary>
	/// Key of the view the flow came from when this one was loaded or last gained focus.
	/// </summary>
	protected string FromViewKey { get; private set; }
	protected ViewComponent[] m_ViewComponents = new ViewComponent[0];

	protected virtual void Awake()
	{
		m_ViewComponents = GetComponentsInChildren<ViewComponent>(true);
		foreach (ViewComponent component in m_ViewComponents)
			component.CurrentView = this;
	}

	public virtual void OnViewLoaded(Dictionary<string, object> parameters)
	{
		SetParameters(parameters);
		foreach (ViewComponent component in m_ViewComponents)
			component.OnViewLoaded(m_ViewParameters);
		OpenView(m_ViewParameters);
	}

	public virtual void OpenView(Dictionary<string, object> parameters)
	{
		foreach (ViewComponent component in m_ViewComponents)
		{
			component.OpenView(parameters);
			component.StartOpeningSequence();
		}
		OnViewOpened();
	}

	public virtual void GainFocus(Dictionary<string, object> parameters)
	{
		SetParameters(parameters);
		foreach (ViewComponent component in m_ViewComponents)
		{
			component.GainFocus(m_ViewParameters);
			component.StartFocusGainingSequence();
		}
		OnFocusGain();
	}

	public virtual void LoseFocus(Dictionary<string, object> parameters)
	{
		foreach (ViewComponent component in m_ViewComponents)
		{
			component.LoseFocus(parameters);
			component.StartFocusLosingSequence();
		}
		OnFocusLost();
	}

	public virtual void CloseView(Dictionary<string, object> parameters)
	{
		foreach (ViewComponent component in m_ViewComponents)
		{
			component.CloseView(parameters);
			component.StartClosingSequence();
		}
		OnViewClosed();
	}

	protected virtual void OnViewOpened()
	{
		foreach (ViewComponent component in m_ViewComponents)
			component.OnViewOpened();
	}

	protected virtual void OnFocusGain()
	{
		foreach (ViewComponent component in m_ViewComponents)
			component.OnFocusGain();
	}

	protected virtual void OnFocusLost()
	{
		foreach (ViewComponent component in m_ViewComponents)
			component.OnFocusLost();
	}

	protected virtual void OnViewClosed()
	{
		foreach (ViewComponent component in m_ViewComponents)
			component.OnViewClosed();
	}

	private void SetParameters(Dictionary<string, object> parameters)
	{
		m_ViewParameters = parameters ?? new Dictionary<string, object>();
		object from;
		FromViewKey = m_ViewParameters.TryGetValue("FROM", out from) ? from as string : string.Empty;
	}
}
