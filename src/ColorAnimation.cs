/*
 * Every LateUpdate copies m_Color onto the material of m_Renderer and of each entry in
 * m_Renderers, so animating m_Color recolours them.
 */
using UnityEngine;

public class ColorAnimation : MonoBehaviour
{
    public Renderer m_Renderer;
    public Renderer[] m_Renderers;

    public Color m_Color;

    private void LateUpdate()
    {
        if (m_Renderer != null)
            m_Renderer.material.color = m_Color;

        if (m_Renderers != null)
        {
            foreach (Renderer renderer in m_Renderers)
            {
                renderer.material.color = m_Color;
            }
        }
    }
}
