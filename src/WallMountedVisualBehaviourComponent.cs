/*
 * Visual behaviour for wall-mounted objects. It turns the object to face away from a wall surface
 * on valid placement and highlights invalid placement. Initialize saves each renderer's initial
 * tint so the garbage tray's UI look can restore it. Initialize must run before the other methods,
 * because it creates the shader swap helper they use.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallMountedVisualBehaviourComponent : VisualBehaviourComponent
{
	private MaterialShaderSwapHelper m_ShaderSwapHelper;

	/// <summary>
	/// Index-aligned with m_Renderers.
	/// </summary>
	private List<Color> m_InitialColors = new List<Color>();

	private const string SHADER_COLOR_VALUE_NAME = "_TintColor";

	private const string SHADER_TRANSPARENCY_KEYWORD = "_Transparency";

	private const float SHADER_TRANSPARENCY_VALUE = 0.5f;

	private const float SHADER_NO_TRANSPARENCY_VALUE = 1f;

	private const string SHADER_COLOR_BOOST_KEYWORD = "_ColorBoost";

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_ShaderSwapHelper != null)
		{
			m_ShaderSwapHelper.Cleanup();
		}
		m_InitialColors.Clear();
		m_InitialColors = null;
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		m_ShaderSwapHelper = new MaterialShaderSwapHelper();
		m_InitialColors.Clear();
		for (int i = 0; i < m_Renderers.Count; i++)
		{
			// One colour per renderer, in order, so that m_InitialColors[i] matches m_Renderers[i]
			// later.
			m_InitialColors.Add(m_Renderers[i].sharedMaterial.GetColor("_TintColor"));
		}
	}

	public override void OnMovedToSurface(SurfaceComponent surfaceComponent)
	{
		base.OnMovedToSurface(surfaceComponent);
		this.SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
	}

	public override void OnInvalidPosition(SurfaceComponent surface)
	{
		base.OnInvalidPosition(surface);
		base.InteractiveObject.transform.forward = Vector3.forward;
	}

	public override void OnValidPosition(SurfaceComponent surface)
	{
		base.OnValidPosition(surface);
		if (surface is WallSurfaceComponent)
		{
			// Faces opposite the wall's forward vector. Non-wall surfaces leave the rotation
			// unchanged.
			base.InteractiveObject.transform.forward = -surface.SurfaceForwardDirectionVector;
		}
	}

	public void SetInvalidPlacementVisuals()
	{
		KillTweenSequence();
		// Undoes this helper's own material swaps before the invalid outline is applied.
		m_ShaderSwapHelper.RevertMaterialChange(m_Renderers);
		SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE, InteractiveObjectHighlight.eHighlightType.INVALID);
		for (int i = 0; i < m_Renderers.Count; i++)
		{
			// Renderers move to the highlight layer so the invalid outline is drawn.
			m_Renderers[i].gameObject.layer = GameConstants.LayerInfo.Layers.HIGHLIGHT_LAYER;
		}
	}

	public void SetOnGarbageUIVisuals()
	{
		for (int i = 0; i < m_Renderers.Count; i++)
		{
			// Lamp-shader materials keep their current settings.
			if (m_Renderers[i].sharedMaterial.shader.name != "Ralvovik/VFX/ArrayLightShaderLamps")
			{
				if (m_Renderers[i].sharedMaterial.HasProperty("_Transparency"))
				{
					// Writes to sharedMaterial reach every renderer that shares the material, not
					// only this object.
					m_Renderers[i].sharedMaterial.SetFloat("_Transparency", 1f);
				}
				if (m_Renderers[i].sharedMaterial.HasProperty("_ColorBoost"))
				{
					m_Renderers[i].sharedMaterial.SetFloat("_ColorBoost", 1f);
				}
				m_Renderers[i].sharedMaterial.SetColor("_TintColor", m_InitialColors[i]);
			}
		}
	}

	public void SetOnGarbageGameSpaceVisuals()
	{
		m_ShaderSwapHelper.RevertMaterialChange(m_Renderers);
	}
}
