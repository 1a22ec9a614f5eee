using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is used to control the light garland animation by using its shared material all over the game
/// </summary>
public class LightGarlandController : SingletonComponent<LightGarlandController>
{
	private const float SCROLL_SPEED = 1f;
	private readonly List<Renderer> m_ActiveRenderers = new List<Renderer>();
	private Material m_SharedMaterial;
	private Vector2 m_CurrentOffset;

	private void Update()
	{
		UpdateOffset();
	}

	public void Register(Renderer renderer)
	{
		if(renderer != null)
		{
			if(m_SharedMaterial == null)
			{
				// Copies the first registered renderer's material so scrolling never alters the
				// project asset; later renderers take this copy whatever their own material.
				m_SharedMaterial = Object.Instantiate(renderer.sharedMaterial);
			}
			renderer.sharedMaterial = m_SharedMaterial;
			m_ActiveRenderers.Add(renderer);
		}
	}

	public void Deregister(Renderer renderer)
	{
		m_ActiveRenderers.Remove(renderer);

		// With no garlands left, the material copy and the singleton object are destroyed.
		if(m_ActiveRenderers.Count == 0)
		{
			Destroy(m_SharedMaterial);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Prepares the light garland offset that is used to create the light garland flowing effect animation
	/// </summary>
	protected override void Initialize()
	{
		base.Initialize();

		m_CurrentOffset = Vector2.zero;
	}

	/// <summary>
	/// Makes the light garland flow happen.
	/// </summary>
	private void UpdateOffset()
	{
		if(m_SharedMaterial != null)
		{
			// Wrapping keeps x in [0, 1); at SCROLL_SPEED 1 the texture scrolls one full width per
			// second.
			m_CurrentOffset.x = (m_CurrentOffset.x + Time.deltaTime * SCROLL_SPEED) % 1f;
			m_SharedMaterial.mainTextureOffset = m_CurrentOffset;
		}
	}
}
