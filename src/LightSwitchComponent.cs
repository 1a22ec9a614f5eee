/*
 * Shows the switch state by setting the toggle's local Euler angles, then plays a click sound when
 * audio can play. Both poses keep a 270-degree Y, and off adds a 60-degree Z tilt.
 */
using UnityEngine;

public class LightSwitchComponent : BaseTapLightingComponent 
{
	// INSPECTOR FIELDS
	[SerializeField]
	protected Transform m_SwitchToRotate = null;

	// CONSTANTS
	protected readonly Vector3 ON_ROTATION = new Vector3(0, 270f, 0f);
	protected readonly Vector3 OFF_ROTATION = new Vector3(0, 270f, 60f);

	// METHODS
	protected override void UpdateVisual(bool snap)
	{
        // The angle is assigned directly, with no tween.
        m_SwitchToRotate.localEulerAngles = (m_IsLightOn ? ON_ROTATION : OFF_ROTATION);

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
        {
            // Simple 'clicking' backup sfx.
            AudioManager.Instance.TryPlay3DSFXUnderTransform(InteractiveObject.gameObject, AudioManager.eSfxType.SFX, InteractiveObject.transform, "BDH_Light_Wall");
        }
    }
}
