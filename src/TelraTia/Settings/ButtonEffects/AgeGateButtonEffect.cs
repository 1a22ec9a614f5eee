using TelraTia.AgeGates;
using UnityEngine;

namespace TelraTia.Settings.ButtonEffects
{
    /// <summary>Shows the age gate when the UIButton on the same object fires; what lies behind it runs once the gate is passed.</summary>
    public abstract class AgeGateButtonEffect : MonoBehaviour
    {
        private UIButton m_Button;

        protected virtual void Awake()
        {
            m_Button = GetComponent<UIButton>();
            if (m_Button != null)
            {
                m_Button.ButtonFiredResponse += OnButtonFired;
            }
        }

        protected virtual void OnDestroy()
        {
            if (m_Button != null)
            {
                m_Button.ButtonFiredResponse -= OnButtonFired;
            }
        }

        protected abstract void OnAgeGateSuccess();

        private void OnButtonFired()
        {
            AgeGateBuilder ageGateBuilder = new AgeGateBuilder();
            ageGateBuilder.Succeeded += OnAgeGateSuccess;
            ageGateBuilder.ShowAgeGate();
        }
    }
}
