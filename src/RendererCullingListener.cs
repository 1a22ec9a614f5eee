using System;
using UnityEngine;

/// <summary>
/// Tells listeners when the renderer on its object comes into and goes out of a camera's view.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class RendererCullingListener : MonoBehaviour
{
    public event Action OnVisible;
    public event Action OnInvisible;

    protected Renderer m_Renderer;

    public bool IsRendererVisible
    {
        get
        {
            if (m_Renderer == null)
            {
                m_Renderer = GetComponent<Renderer>();
            }
            return m_Renderer != null && m_Renderer.isVisible;
        }
    }

    protected void OnBecameVisible()
    {
        if (OnVisible != null) { OnVisible(); }
    }

    protected void OnBecameInvisible()
    {
        if (OnInvisible != null) { OnInvisible(); }
    }

    protected void OnDestroy()
    {
        OnVisible = null;
        OnInvisible = null;
    }
}
