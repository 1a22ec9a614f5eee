/*
 * Keeps three inspector-assigned ring materials and swaps a renderer's shared material to one of
 * them, ignoring a null renderer.
 */
using UnityEngine;

public class RingMaterialManager : MonoBehaviour {
    [SerializeField]
    protected Material m_NormalMaterial;

    [SerializeField]
    protected Material m_WhiteMaterial;

    [SerializeField]
    protected Material m_HighlightMaterial;

    /// <summary>
    /// sharedMaterial assigns the asset itself instead of creating a per-renderer copy, as
    /// Renderer.material would.
    /// </summary>
    public void SetDefaultMaterial(Renderer renderer) {
        if (renderer != null) {
            renderer.sharedMaterial = m_NormalMaterial;
        }
    }

    public void SetHighlightMaterial(Renderer renderer) {
        if (renderer != null) {
            renderer.sharedMaterial = m_HighlightMaterial;
        }
    }

    public void SetWhiteMaterial(Renderer renderer) {
        if (renderer != null) {
            renderer.sharedMaterial = m_WhiteMaterial;
        }
    }
}
