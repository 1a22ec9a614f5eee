/*
 * Acts as a hub that fans timed events and user properties out to a list of telemetry service
 * components, each living on its own child GameObject. User properties are kept in one shared
 * store, filled with defaults in Awake; every change is written to that store first, then the
 * whole set is pushed again to each tracked service before that service's UpdateUserProperties
 * runs. While the component is enabled, location-info and locale change events start the same
 * push. Tracked services are destroyed with their GameObjects when removed or when the hub is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Telemetry.Services.Properties;
using UnityEngine;

namespace TelraTia.Telemetry.Services
{
	public class TelemetryServices : MonoBehaviour
	{
		private readonly List<TelemetryService> m_Services = new List<TelemetryService>();
		private readonly UserProperties m_UserProperties = new UserProperties();

		public IDictionary<string, string> UserProperties => m_UserProperties.KeyValuePairs;


		private void Awake()
		{
			m_UserProperties.LoadDefaults();
		}

		private void OnDisable()
		{
			TelemetryLocationInfo.InfoChanged -= UpdateUserProperties;
			LocalizationManager.Instance.LocaleChanged -= UpdateUserProperties;
		}

		private void OnEnable()
		{
			// Subscribed here and unsubscribed in OnDisable, so a disabled hub no longer reacts to
			// location or locale changes.
			TelemetryLocationInfo.InfoChanged += UpdateUserProperties;
			LocalizationManager.Instance.LocaleChanged += UpdateUserProperties;
		}

		private void OnDestroy()
		{
			ClearServices();
		}

		public T CreateService<T>() where T : TelemetryService
		{
			// A service already under this transform, even inactive, is returned as it is, without
			// being added to m_Services or given the stored properties.
			T telemetryService = GetComponentInChildren<T>(true);
			if (telemetryService != null)
			{
				return telemetryService;
			}

			GameObject gameObj = new GameObject();
			gameObj.transform.SetParent(transform, false);
			telemetryService = gameObj.AddComponent<T>();
			// The GameObject is named only after AddComponent, because the name comes from the new
			// component.
			gameObj.name = telemetryService.Name;
			m_Services.Add(telemetryService);
			// A new service starts with every stored property, including ones set before it
			// existed.
			SetServiceUserProperties(telemetryService, m_UserProperties);
			return telemetryService;
		}

		public void DestroyService<T>() where T : TelemetryService
		{
			// Walking backwards keeps Remove from shifting entries that have not been visited yet,
			// so every matching service is removed.
			for (int i = m_Services.Count - 1; i >= 0; i--)
			{
				TelemetryService service = m_Services[i];
				if (service is T)
				{
					m_Services.Remove(service);
					Destroy(service.gameObject);
				}
			}
		}

		public T GetService<T>() where T : TelemetryService
		{
			for (int i = 0; i < m_Services.Count; i++)
			{
				TelemetryService service = m_Services[i];
				if (service is T t)
				{
					return t;
				}
			}

			// Returns null when no tracked service is of type T.
			return default;
		}

		public void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
		{
			for (int i = 0; i < m_Services.Count; i++)
			{
				TelemetryService telemetryService = m_Services[i];
				if (telemetryService != null)
				{
					telemetryService.StartTimedEvent(eventName, parameters);
				}
			}
		}

		public void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
		{
			for (int i = 0; i < m_Services.Count; i++)
			{
				TelemetryService telemetryService = m_Services[i];
				if (telemetryService != null)
				{
					telemetryService.EndTimedEvent(eventName, parameters);
				}
			}
		}

		public string GetUserProperty(string key)
		{
			return m_UserProperties.Get(key);
		}

		public void RemoveUserProperty(string key)
		{
			m_UserProperties.Remove(key);

			for (int i = 0; i < m_Services.Count; i++)
			{
				TelemetryService telemetryService = m_Services[i];
				if (telemetryService != null)
				{
					telemetryService.RemoveUserProperty(key);
				}
			}
		}

		public void SetUserProperty(string key, System.Func<string> value)
		{
			m_UserProperties.Set(key, value);
			UpdateUserProperties();
		}

		public void SetUserProperty(string key, string value)
		{
			m_UserProperties.Set(key, value);
			UpdateUserProperties();
		}

		public void SetUserProperties(IDictionary properties)
		{
			// Keys must be strings or the cast in foreach throws InvalidCastException; entries
			// with null values are skipped and leave any stored value unchanged.
			foreach (string key in properties.Keys)
			{
				object value = properties[key];
				if (value != null)
				{
					m_UserProperties.Set(key, value.ToString());
				}
			}

			UpdateUserProperties();
		}

		public void UpdateUserProperties()
		{
			for (int i = 0; i < m_Services.Count; i++)
			{
				TelemetryService telemetryService = m_Services[i];
				if (telemetryService != null)
				{
					SetServiceUserProperties(telemetryService, m_UserProperties);
					telemetryService.UpdateUserProperties();
				}
			}
		}

		/// <summary>
		/// Only sets keys; a key that a service holds but the store lacks stays on the service
		/// unless RemoveUserProperty is called.
		/// </summary>
		private static void SetServiceUserProperties(TelemetryService service, UserProperties properties)
		{
			if (service != null && properties != null)
			{
				foreach (KeyValuePair<string, string> kvp in properties.KeyValuePairs)
				{
					service.SetUserProperty(kvp.Key, kvp.Value);
				}
			}
		}

		private void ClearServices()
		{
			for (int i = m_Services.Count - 1; i >= 0; i--)
			{
				TelemetryService service = m_Services[i];
				// Null entries are skipped and stay in the list.
				if (service != null)
				{
					m_Services.Remove(service);
					Destroy(service.gameObject);
				}
			}
		}
	}
}
