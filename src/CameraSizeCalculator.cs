using UnityEngine;

/// <summary>
/// Works out the screen's aspect ratio and fits cameras to it: full-screen viewport, that aspect.
/// </summary>
public class CameraSizeCalculator
{
    protected float m_Aspect = 1f;

    public void CalculateAspect()
    {
        m_Aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
    }

    public void ApplyAspect(Camera cam)
    {
        if (cam != null)
        {
            cam.rect = new Rect(0f, 0f, 1f, 1f);
            cam.aspect = m_Aspect;
        }
    }
}
