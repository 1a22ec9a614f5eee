/*
 * Prepares an object's renderers for wish UI rendering. InitMaterial swaps each renderer's
 * material for a copy shared through a static map keyed by source material name. The copy gets an
 * unlit shader unless m_UseCurrentShader is set, and the renderer moves onto the wish layer. The
 * copies outlive the objects using them until the static CleanUp destroys them all and empties the
 * map.
 */
using UnityEngine;
using System.Collections.Generic;

using Pelsavia;

/// <summary>
/// Script for attaching on the Object that is a Wish Object
/// Shaders and Provides a function to render all child renderers
/// </summary>
public class WishItemVisual : MonoBehaviour
{
	protected static Dictionary<string, Material> m_SharedMaterials = new Dictionary<string, Material>();
	[SerializeField]
	protected List<Renderer> m_Renderers;
	[SerializeField]
	protected AlriLix m_WishAlriLix = null;
	[SerializeField]
	protected bool m_UseCurrentShader = false;
	
	protected const string INSTANCE_SUFFIX = " (Instance)";
	protected const string UI_SUFFIX = "_WISH_UI";
	
	public List<Renderer> Renderers
	{
		get { return m_Renderers; }
	}
	
	public AlriLix WishAlriLix
	{
		get { return m_WishAlriLix; }
	}
	
	public void Initialize()
	{
		InitMaterial();
	}
	
	public static void CleanUp()
	{
		foreach(KeyValuePair<string, Material> pair in m_SharedMaterials)
		{
			Destroy(pair.Value);
		}
		m_SharedMaterials.Clear();
	}
	
	protected void InitMaterial()
	{
		for(int i = 0; i < m_Renderers.Count; ++i)
		{
			Material sharedMaterial = m_Renderers[i].sharedMaterial;
			if(sharedMaterial != null)
			{
				// Stripping the suffix maps an instanced material such as "Leaf (Instance)" to the
				// same key as "Leaf".
				string shareMaterialName = sharedMaterial.name.Replace(INSTANCE_SUFFIX, string.Empty);
				if(m_SharedMaterials.ContainsKey(shareMaterialName))
				{
					var material = m_SharedMaterials[shareMaterialName];
					m_Renderers[i].sharedMaterial = material;
				}
				else
				{
					// The first renderer to add a key fixes that copy's shader. Later objects
					// reuse the copy whatever their own m_UseCurrentShader or m_WishAlriLix
					// settings are.
					var material = new Material(sharedMaterial);
					if(!m_UseCurrentShader)
					{
						material.shader = Shader.Find(m_WishAlriLix == null ? "Unlit/Texture" : "AlriLix/UnlitBlendColor");
					}
					material.name +=  UI_SUFFIX ;
					m_SharedMaterials.Add(shareMaterialName, material);
					m_Renderers[i].sharedMaterial = material;
				}
			}
			
			// The layer is set even when the renderer has no material.
			if(m_Renderers[i].gameObject.layer != GameConstants.WISH_RELATED.WISH_LAYER)
			{
				m_Renderers[i].gameObject.layer = GameConstants.WISH_RELATED.WISH_LAYER;
			}
		}
	}

	/// <summary>
	/// Editor helper that replaces the list with every child renderer, turns off their shadow
	/// casting and puts them on the character layer. InitMaterial later moves them to the wish
	/// layer.
	/// </summary>
	[ContextMenu("Find And Setup All Child Renderers")]
	void FindAndSetupAllChildRenderers()
	{
		m_Renderers.Clear();
		m_Renderers.AddRange(GetComponentsInChildren<Renderer>());

		for(int i = 0; i < m_Renderers.Count; ++i)
		{
			m_Renderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			m_Renderers[i].gameObject.layer = GameConstants.LayerInfo.Layers.CHARACTER_LAYER;
		}
	}
};
