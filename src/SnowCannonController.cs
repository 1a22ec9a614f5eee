/*
 * Plays a sound and a particle burst each time the object's tap component fires. It subscribes
 * only after the interactive object reports that it is initialized, and removes both subscriptions
 * on destroy.
 */
using UnityEngine;

public class SnowCannonController : MonoBehaviour
{
	[SerializeField] protected InteractiveObject	m_InteractiveObject 	= null;
	[SerializeField] protected ParticleSystem 		m_ConfettiParticles 	= null;
	
	private BaseTapComponent m_TapComponent = null;
	
	public void Awake()
	{
		m_InteractiveObject.OnInitializedCallback += Init;
	}
	
	public void OnDestroy()
	{
		if (m_InteractiveObject != null)
		{
			m_InteractiveObject.OnInitializedCallback -= Init;
		}

		if (m_TapComponent != null)
		{
			m_TapComponent.m_OnTapped -= PlayParticles;
		}
	}

	private void Init()
	{
		if (m_InteractiveObject != null)
		{
			// The init callback unsubscribes itself, so it runs once and the tap handler is not
			// added twice.
			m_InteractiveObject.OnInitializedCallback -= Init;
		}

		m_TapComponent = m_InteractiveObject.GetInteractiveComponent<BaseTapComponent>();
		if (m_TapComponent != null)
		{
			m_TapComponent.m_OnTapped += PlayParticles;
		}
	}

	private void PlayParticles()
	{
		AudioManager.Instance.TryPlay3DSFXUnderTransform(
		        gameObject,
		        AudioManager.eSfxType.SFX,
		        transform,
		        "BDH_Xmas_SnowCanon",
		        null
				);

		m_ConfettiParticles.Play();
	}
}
