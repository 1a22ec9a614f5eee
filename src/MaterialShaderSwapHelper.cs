/*
 * Swaps renderers' materials for copies that use another shader, and can restore the originals.
 * SwapRendererMaterials clones each shared material whose shader matches, assigns the clone, and
 * records both under an id built from the material and object names. RevertMaterialChange computes
 * that id from the current material to find and restore the original. Every clone is kept in a
 * list so Cleanup can destroy them. Cleanup also nulls all collections, so the helper must not be
 * used afterwards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Caches the material replaced so that we can revert to original material
/// </summary>
public class MaterialShaderSwapHelper
{
	/// <summary>
	/// Suffix added to clone names and stripped from ids, so a clone and its original produce the
	/// same id.
	/// </summary>
	private const string MATERIAL_DUPLICATE_STRING = "_Duplicate";

	#region Private variables
	//------------------------------------------------------------------------
	private Action<Material, string> m_OnNewShaderSwapAction;

	private List<Material> m_AllDuplicatedMaterials = new List<Material>();
	private Dictionary<string, Material> m_CopyMaterialDictionary = new Dictionary<string, Material>();
	private Dictionary<string, Material> m_OriginalMaterialDictionary = new Dictionary<string, Material>();
	//------------------------------------------------------------------------
	#endregion

	#region Public methods
	//------------------------------------------------------------------------
	public void Cleanup()
	{
		for (int i = m_AllDuplicatedMaterials.Count - 1; i >= 0; i--) {
			UnityEngine.Object.Destroy(m_AllDuplicatedMaterials[i]);
			m_AllDuplicatedMaterials[i] = null;
		}

		m_AllDuplicatedMaterials.Clear();
		m_AllDuplicatedMaterials = null;

		m_OriginalMaterialDictionary.Clear();
		m_OriginalMaterialDictionary = null;

		m_CopyMaterialDictionary.Clear();
		m_CopyMaterialDictionary = null;

		m_OnNewShaderSwapAction = null;
	}

	public string GetMaterialId(UnityEngine.Renderer renderer, Material material)
	{
		if (renderer != null
			&& material != null)
		{
			// Example: material "Wood" on object "Table" gives "Wood_Table". Its clone
			// "Wood_Duplicate" on the same object gives "Wood_Duplicate_Table", which becomes
			// "Wood_Table" once the suffix is removed.
			return (material.name + "_" + renderer.gameObject.name).Replace(MATERIAL_DUPLICATE_STRING, string.Empty);
		}

		// should not happen anyway
		return "NoRendererNoMaterials";
	}

	public void ClearCopyDictionary()
	{
		m_CopyMaterialDictionary.Clear();
	}

	public Material GetCopyMaterial(string materialId)
	{
		Material material;
		m_CopyMaterialDictionary.TryGetValue(materialId, out material);
		return material;
	}

	public Material GetOriginalMaterial(string materialId)
	{
		Material material;
		m_OriginalMaterialDictionary.TryGetValue(materialId, out material);
		return material;
	}

	public void SwapRendererMaterials(List<UnityEngine.Renderer> renderers, string oldShader, string newShader)
	{
		for (int i = 0; i < renderers.Count; i++)
		{
			if (renderers[i] != null)
			{
				SwapRendererMaterials(renderers[i], oldShader, newShader);
			}
		}
	}

	public void SwapRendererMaterials(Renderer renderer, string oldShader, string newShader, bool forceAddToCopyDictionnary = false)
	{
		// Loops over a snapshot of sharedMaterials. Each replacement fetches the array again,
		// edits it and assigns it back, since changing the returned array alone does not update
		// the renderer.
		Material[] materials = renderer.sharedMaterials;
		for (int j = 0; j < materials.Length; j++)
		{
			Material material = materials[j];

			// Ids management could be better as we could end up with the same id for 2 different GameObject/Renderer
			string id = GetMaterialId(renderer, material);

			// Only materials whose shader name exactly equals oldShader are cloned; others stay on
			// the renderer.
			if (material.shader.name == oldShader)
			{
				Material newMaterial = new Material(material);
				newMaterial.name += MATERIAL_DUPLICATE_STRING;
				// Shader.Find returns null when no shader with that name is available.
				newMaterial.shader = Shader.Find(newShader);
				m_AllDuplicatedMaterials.Add(newMaterial);

				if (m_OnNewShaderSwapAction != null)
				{
					// Subscribers receive the clone and the old shader name before the clone is
					// assigned to the renderer.
					m_OnNewShaderSwapAction(newMaterial, oldShader);
				}

				Material[] tempMaterials = renderer.sharedMaterials;
				tempMaterials[j] = newMaterial;
				renderer.sharedMaterials = tempMaterials;

				if (m_CopyMaterialDictionary.ContainsKey(id) == true)
				{
					m_CopyMaterialDictionary.Remove(id);
				}

				// The copy entry is replaced, so a repeated swap keeps only the newest clone under
				// the id. Older clones remain in the destroy list.
				m_CopyMaterialDictionary.Add(id, newMaterial);

				if (m_OriginalMaterialDictionary.ContainsKey(id) == false)
				{
					m_OriginalMaterialDictionary.Add(id, material);
				}
				else
				{
					m_OriginalMaterialDictionary[id] = material;
				}
			}
			else
			{
				// With the flag set, untouched materials are listed as their own copy, so
				// GetCopyMaterial also returns a material for them.
				if (forceAddToCopyDictionnary == true)
				{
					if (m_CopyMaterialDictionary.ContainsKey(id) == true)
					{
						m_CopyMaterialDictionary.Remove(id);
					}

					m_CopyMaterialDictionary.Add(id, material);
				}
			}
		}
	}

	public void RevertMaterialChange(List<UnityEngine.Renderer> renderers)
	{
		for (int i = 0; i < renderers.Count; i++)
		{
			if (renderers[i] != null)
			{
				RevertMaterialChange(renderers[i]);
			}
		}
	}

	public void RevertMaterialChange(Renderer renderer)
	{
		Material[] materials = renderer.sharedMaterials;
		for (int j = 0; j < materials.Length; j++)
		{
			Material material = materials[j];

			string id = GetMaterialId(renderer, material);
			// Materials with no recorded original are left in place.
			if (m_OriginalMaterialDictionary.ContainsKey(id) == true)
			{
				Material[] tempMaterials = renderer.sharedMaterials;
				tempMaterials[j] = m_OriginalMaterialDictionary[id];
				renderer.sharedMaterials = tempMaterials;
			}
		}
	}

	public void AddOnObjectDragBeginAction(Action<UnityEngine.Material, string> action)
	{
		if (action != null)
		{
			m_OnNewShaderSwapAction += action;
		}
	}

	public void RemoveOnObjectDragBeginAction(Action<UnityEngine.Material, string> action)
	{
		if (action != null)
		{
			m_OnNewShaderSwapAction -= action;
		}
	}
	//------------------------------------------------------------------------
	#endregion
}
