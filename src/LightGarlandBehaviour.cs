/*
 * Hands this object's Renderer to the LightGarlandController singleton on Start and takes it back
 * on destroy, so the controller's shared scrolling material animates it.
 */
using UnityEngine;

/// <summary>
/// These scripts handle the light garland animations
/// </summary>
[RequireComponent(typeof(Renderer))]
public class LightGarlandBehaviour : MonoBehaviour
{
    private Renderer m_LightRenderer;

    private void Start()
    {
        m_LightRenderer = GetComponent<Renderer>();

        if (m_LightRenderer != null)
        {
            SingletonComponent<LightGarlandController>.Instance.Register(m_LightRenderer);
        }
    }

    private void OnDestroy()
    {
        if (m_LightRenderer != null)
        {
            // Removing the last renderer makes the controller destroy its material and itself.
            SingletonComponent<LightGarlandController>.Instance.Deregister(m_LightRenderer);
        }
    }
}
