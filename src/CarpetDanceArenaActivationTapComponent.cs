using System;
using System.Collections;

using UnityEngine;

	/// <summary>
	/// A floor button that switches dance mode on or off, but only when a validator approves the
	/// requested state; the state is saved and loaded.
	/// </summary>
	public class CarpetDanceArenaActivationTapComponent : BaseTapComponent 
	{
		private const string SAVE_BUTTON_ACTIVE_KEY = "IsButtonActive";

		/// <summary>
		/// Validation request including the wished state.
		/// Just return true for systematic validation. Always false if no methods are attached.
		/// </summary>
		public Func<bool, bool> m_OnButtonTappedValidationRequest;

		#region Inspector

		[SerializeField]
		[Header("CDA - Components")]
		private ActivityButtonVisualHandler m_ActivityButtonVisualHandler;

		// Button is active
		private bool m_IsButtonActive;

		// REFS
		private Hashtable m_SaveContent = new Hashtable(5);

		#endregion //Inspector
		
		#region MonoBehaviour and Init

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			m_OnButtonTappedValidationRequest = null;
			m_SaveContent.Clear ();
			m_SaveContent = null;
		}

		#endregion //MonoBehaviour and Init
		
		#region Save & Load Implementations

		// Save
		public override Hashtable Save()
		{
            m_SaveContent.Clear();
			m_SaveContent.Add(SAVE_BUTTON_ACTIVE_KEY, m_IsButtonActive);

			return m_SaveContent;
		}

		// Load
		public override void Load(Hashtable content)
		{
			base.Load(content);

			// Loading sets the state field only; the button's look follows it when Initialize
			// runs.
			m_IsButtonActive = SerializationHelper.DeSerializeBool(content[SAVE_BUTTON_ACTIVE_KEY]);
		}
		
		#endregion //Save & Load Implementations

		#region Tap Component Implementation
		
		// Initialize
		public override void Initialize(InteractiveObject interactiveObject)
		{
			base.Initialize (interactiveObject);
			
	        m_ActivityButtonVisualHandler.Initialize();

            UpdateVisualState();
        }

	    public override void StartPreDestruction(bool detachGameplayDependencies = false)
	    {
	        base.StartPreDestruction(detachGameplayDependencies);
	        
            // Cleans up the visual handler before destruction, killing its tween and destroying
            // its mesh copy.
            m_ActivityButtonVisualHandler.CleanUp();
	    }

        // When this object is tapped
        public override void OnTapped()
		{
			base.OnTapped();

			bool validated = false;

			// Validation request for the new wished state.
			if (m_OnButtonTappedValidationRequest != null)
			{
				bool requestedState = !m_IsButtonActive;
				validated = m_OnButtonTappedValidationRequest.Invoke(requestedState);
			}

			if (validated)
			{
				// Inverse the activation status
				m_IsButtonActive = !m_IsButtonActive;
				
				UpdateVisualState();

				// Save light states if dance mode has been enabled
				if(m_IsButtonActive)
				{
					// Switching dance mode on records the current state of the light switches in
					// the room containing this button, so they can be reverted later.
					GameServices.Instance.HouseService.GetRoomContainingPosition(transform.position).RoomLighting.SaveLightStateOfLightsOfType<LightSwitchComponent>();
				}
				
				AudioManager.Instance.PlaySFX(m_IsButtonActive ? "BDH_LR_DanceFloorON" : "BDH_LR_DanceFloorOFF");
			}
		}

		// Update visual state of the button
		private void UpdateVisualState()
		{
			m_ActivityButtonVisualHandler.SetOnStatus(m_IsButtonActive);
		}
		
		#endregion //Tap Component Implementation
	}
