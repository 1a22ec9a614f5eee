/*
 * Holds the paint settings a painting action can read: a texture, a color, whether that color is
 * meant to be used, and the renderer to paint, which cannot be reassigned here.
 */
using UnityEngine;

public class PainterComponent : BaseInteractiveComponent
{
    [SerializeField]
    protected Texture m_Texture;
    [SerializeField]
    protected Color m_Color;
    [SerializeField]
    protected bool m_IsColorUseable;
    [SerializeField]
    protected Renderer m_PaintRenderer;

    public Texture Texture { get { return m_Texture; } set { m_Texture = value; } }
    public Color Color { get { return m_Color; } set { m_Color = value; } }
    public bool IsColorUseable { get { return m_IsColorUseable; } set { m_IsColorUseable = value; } }
    public Renderer PaintRenderer { get { return m_PaintRenderer; } }
}
