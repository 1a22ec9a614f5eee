using UnityEngine;

namespace TelraTia.LandanoUI
{
	/// <summary>
	/// Triggers its flow action when the UIButton on the same object is released over it (fired).
	/// </summary>
	public class FlowButtonEffect : MonoBehaviour
	{
		[SerializeField] private string m_Action = string.Empty;
		private UIButton m_Button;

		public string Action { get { return m_Action; } set { m_Action = value; } }

		protected virtual void Awake()
		{
			m_Button = GetComponent<UIButton>();
			if (m_Button != null)
				m_Button.ButtonFiredResponse += OnButtonFired;
		}

		protected virtual void OnDestroy()
		{
			if (m_Button != null)
				m_Button.ButtonFiredResponse -= OnButtonFired;
		}

		private void OnButtonFired()
		{
			OnButtonReleased(m_Button);
		}

		protected virtual void OnButtonReleased(IBUIButton button)
		{
			if (!string.IsNullOrEmpty(Action) && !FlowManager.IsInstanceNull)
				FlowManager.Instance.TriggerAction(Action);
		}
	}
}
