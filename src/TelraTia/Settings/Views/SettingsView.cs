/*
 * Drives a settings screen. On load it subscribes to SettingsInitializer configuration updates,
 * applies the current configuration at once, and pushes each configuration to every
 * ISettingsConfigurable component beneath it, inactive ones included. The first configuration also
 * instantiates its custom button prefabs into the content list, each placed by a row number read
 * from its name. While the view is open, every registered camera except the GUI camera is
 * disabled; closing the view re-enables them and unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using TelraTia.LandanoUI.Views;
using TelraTia.Settings.Initialization;
using TelraTia.Settings.Configurations;

namespace TelraTia.Settings.Views
{
    public class SettingsView : BUIView
    {
        [SerializeField]
        [Header("Settings View")]
        SettingsConfiguration m_Configuration = default;

        [Header("Content")]
        [SerializeField] private GameObject m_Content = default;

        private Sections.SettingsSection[] m_Sections = default;
        private bool m_CustomButtonsApplied = false;

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);

            // Subscribing before applying the current configuration means no update raised after
            // this point is missed; a null current configuration is ignored by the handler.
            SettingsInitializer.ConfigurationUpdated += OnConfigurationUpdated;
            OnConfigurationUpdated(SettingsInitializer.Configuration);

            // Inactive children are included, so sections that are hidden now are still refreshed
            // on later focus gains.
            m_Sections = GetComponentsInChildren<Sections.SettingsSection>(true);
             UpdateEnabledSections();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            SetEnableUnusedCameras(true);
            SettingsInitializer.ConfigurationUpdated -= OnConfigurationUpdated;
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            SetEnableUnusedCameras(false);
        }

        protected override void OnFocusGain()
        {
            base.OnFocusGain();
            UpdateEnabledSections();
        }

        private void OnConfigurationUpdated(SettingsConfiguration config)
        {
            if (config != null)
            {
                SetConfiguration(config);
                SetStyle(m_Style);
            }
        }

        private static void ApplyConfigToChildren(GameObject root, SettingsConfiguration config)
        {
            foreach (ISettingsConfigurable c in root.GetComponentsInChildren<ISettingsConfigurable>(true))
            {
                if (c != null)
                {
                    c.Configuration = config;
                }
            }
        }

        private void ApplyCustomButtons(SettingsConfiguration config)
        {
            if (config.CustomButtons.Count > 0)
            {
                for (int i = 0; i < config.CustomButtons.Count; i++)
                {
                    GameObject buttonInstance = Instantiate(config.CustomButtons[i]) as GameObject;
                    if (buttonInstance != null)
                    {
                        int index = -1;
                        // Instantiate names the clone after the prefab plus "(Clone)", so a prefab
                        // named Row03 gives "Row03(Clone)" and indexText "03". A prefab named Btn
                        // gives "(C", which does not parse.
                        string indexText = buttonInstance.name.Substring(3, 2);
                        buttonInstance.transform.SetParent(m_Content.transform, false);
                        buttonInstance.transform.localScale = Vector3.one;

                        if (int.TryParse(indexText, out index))
                        {
                            buttonInstance.transform.SetSiblingIndex(index);
                            // Renumbers every row after the inserted button to match its new
                            // position. For example, inserting at 3 renames the children at 4 and
                            // 5 to Row04 and Row05, while the button keeps its clone name.
                            for (int j = index + 1; j < m_Content.transform.childCount; ++j)
                            {
                                GameObject child = m_Content.transform.GetChild(j).gameObject;
                                if (child != null)
                                {
                                    child.name = $"Row{j:00}";
                                }
                            }
                        }
                        else
                        {
                            // Without a parsable index, the button, which SetParent placed last,
                            // moves to second-to-last, so the previous final child stays at the
                            // end.
                            buttonInstance.transform.SetSiblingIndex(m_Content.transform.childCount - 2);
                        }
                    }
                }
            }
        }

        private void SetConfiguration(SettingsConfiguration config)
        {
            if (config != null)
            {
                m_Configuration = config;
                // Custom buttons are created only once per view. Later configurations reuse the
                // existing buttons even if their CustomButtons list differs.
                if (!m_CustomButtonsApplied)
                {
                    ApplyCustomButtons(m_Configuration);
                    m_CustomButtonsApplied = true;
                }
                // Runs after the buttons are added, so the new button instances receive the
                // configuration too.
                ApplyConfigToChildren(gameObject, m_Configuration);
            }
        }

        private void UpdateEnabledSections()
        {
            if (m_Sections != null)
            {
                for (int i = 0; i < m_Sections.Length; i++)
                {
                    Sections.SettingsSection section = m_Sections[i];
                    if (section != null)
                    {
                        section.UpdateEnabledStatus();
                    }
                }
            }
        }

        private void SetEnableUnusedCameras(bool isEnabled)
        {
            // Instance creates the CameraManager if none exists yet.
            foreach (var key in CameraManager.Instance.RegisteredKeys)
            {
                if (string.IsNullOrEmpty(key) || key == "GUICamera")
                {
                    continue;
                }
                CameraManager.Instance[key].enabled = isEnabled;
            }
        }

    }
}
