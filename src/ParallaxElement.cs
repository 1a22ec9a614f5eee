/*
 * Represents a pooled cloud sprite of one ElementType. Its playing flag marks it as in use for the
 * controller's pool, and ApplyElementData lets a layer override its scale and material.
 */
using UnityEngine;

/// <summary>
/// The parallax element that displays a cloud sprite
/// </summary>
public class ParallaxElement : MonoBehaviour
{
	public enum ElementType
	{
		NONE,
		CLOUD_1,
		CLOUD_2,
		CLOUD_3,
		CLOUD_4,
		CLOUD_5,
		CLOUD_6
	}

	[System.Serializable]
	public class ParallaxElementData
	{
		public bool						m_UseCustomScale;
		public Vector3					m_CustomScale;
		public bool						m_UseCustomMaterial;
		public Material					m_CustomMateral;
	}

	[Header("Parallax Element - Properties")]
	[SerializeField] private ElementType	m_ElementType;

	[Header("Parallax Element - Components")]
	[SerializeField] private Renderer		m_Renderer;

	/// <summary>
	/// Only a flag; a ParallaxLayer does the moving, and the controller reads the flag to find free
	/// instances.
	/// </summary>
	private bool							m_IsElementPlaying;
	private Material						m_OriginalMaterial;

	public ElementType ParallaxElementType => m_ElementType;
	public bool IsElementActive => m_IsElementPlaying;

	////////
	// Unity Methods
	////////
	private void OnDestroy()
	{
		m_OriginalMaterial = null;
	}

	public void Initialize()
	{
		// Must run before ApplyElementData, since the fallback material is captured here; the
		// controller calls it right after instantiating.
		m_OriginalMaterial = m_Renderer.sharedMaterial;
	}

	////////

	public void StartPlaying()
	{
		m_IsElementPlaying = true;
	}

	public void StopPlaying()
	{
		m_IsElementPlaying = false;
	}

	public void ApplyElementData(ParallaxElementData newData)
	{
		// Without a custom scale, the current local scale is left as it is.
		Vector3 appliedScale = newData.m_UseCustomScale ? newData.m_CustomScale : transform.localScale;
		transform.localScale = appliedScale;

		if(newData.m_UseCustomMaterial)
		{
			m_Renderer.sharedMaterial = newData.m_CustomMateral;
		}
		else
		{
			// Restores the material captured in Initialize.
			m_Renderer.sharedMaterial = m_OriginalMaterial;
		}
	}
}
