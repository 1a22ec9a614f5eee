/*
 * Switches between lit and unlit object sets whenever the visual updates, and plays a wall light
 * sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshTapLightComponent : BaseTapLightingComponent
{
	[SerializeField]
	[Header("MeshTapLightComponent - Components")]
	protected List<GameObject> m_LightsOnGameObjects = new List<GameObject>();

	[SerializeField]
	protected List<GameObject> m_LightsOffGameObjects = new List<GameObject>();

	protected override void UpdateVisual(bool snap)
	{
		base.UpdateVisual(snap);
		// The on set is shown and the off set hidden while the light is on, and the reverse while
		// it is off.
		for (int i = 0; i < m_LightsOnGameObjects.Count; i++)
		{
			m_LightsOnGameObjects[i].SetActive(m_IsLightOn);
		}
		for (int j = 0; j < m_LightsOffGameObjects.Count; j++)
		{
			m_LightsOffGameObjects[j].SetActive(!m_IsLightOn);
		}
		// The sound plays on every visual update, snapped or not, as long as an audio manager
		// exists and allows audio.
		if (!AudioManager.IsInstanceNull && AudioManager.Instance.CanPlayAudio())
		{
			AudioManager.Instance.TryPlay3DSFXUnderTransform(base.gameObject, AudioManager.eSfxType.SFX, base.transform, "BDH_Light_Wall");
		}
	}
}
