/*
 * Swaps the glass renderer between its starting shared material and one stained material. The
 * stain color is ignored, and shrinking removes the stain at once.
 */
using UnityEngine;

public class GlassStainGroupComponent : StainGroupComponent
{
    [SerializeField]
    protected Material m_StainedMaterial;

    [SerializeField]
    protected MeshRenderer m_Renderer;

    protected Material m_RegularMaterial;

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        // Must run before any AddStains call, because RemoveAllStains restores whatever material
        // is captured here.
        m_RegularMaterial = m_Renderer.sharedMaterial;
    }

    public override void AddStains(Color stainColor)
    {
        m_Renderer.sharedMaterial = m_StainedMaterial;
    }

    public override void RemoveAllStains()
    {
        m_Renderer.sharedMaterial = m_RegularMaterial;
    }
    public override void ShrinkStainsOverTime(float time, bool removeStainsOnEnd = false)
    {
        RemoveAllStains();
    }
}
