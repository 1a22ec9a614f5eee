using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animates vertex colours of per-instance mesh copies, either towards one colour or along a
/// gradient over a timer.
/// </summary>
public class VertexColorAnimator : MonoBehaviour
{
    public enum ColorAnimationType
    {
        NONE,
        COLOR,
        GRADIENT
    }

    [Header("VCA - Components")]
    // Mesh filters to swap colors of.
    [SerializeField]
    private List<MeshFilter> m_MeshFilters = new List<MeshFilter>();

    // Mesh instances created at runtime.
    private List<Mesh> m_CreatedMeshes = new List<Mesh>();

    // Lerp timer to animate the transition from the visible color to the target color.
    private Timer m_ColorLerpTimer = new Timer(0.0f);

    // The kind of color animation currently playing.
    private ColorAnimationType m_ColorAnimationType = ColorAnimationType.COLOR;

    // The settings to animate towards if the type is set to COLOR.
    private Color m_PreviousColor;
    private Color m_TargetColor;

    // The gradient to animate towards if the type is set to GRADIENT.
    private Gradient m_ColorGradient;

    public bool IsAnimating
    {
        get { return m_ColorLerpTimer.IsStarted; }
    }

    public Gradient CurrentGradient
    {
        get { return m_ColorGradient; }
    }

    /// <summary>
    /// Reads the first vertex of the first mesh; white is returned when there is no mesh or no
    /// colours.
    /// </summary>
    public Color CurrentColor
    {
        get
        {
            if (m_MeshFilters.Count > 0 && m_MeshFilters[0].sharedMesh != null)
            {
                if (m_MeshFilters[0].sharedMesh.colors.Length > 0)
                {
                    return m_MeshFilters[0].sharedMesh.colors[0];
                }
            }

            return Color.white;
        }
    }

    private void Update()
    {
        m_ColorLerpTimer.Update();
    }

    /// <summary>
    /// Only the runtime copies are destroyed, never the asset meshes.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = m_CreatedMeshes.Count - 1; i >= 0; i--)
        {
            Destroy(m_CreatedMeshes[i]);
        }

        m_CreatedMeshes.Clear();
        m_CreatedMeshes = null;

        m_ColorLerpTimer.Stop();
        m_ColorLerpTimer.m_OnUpdate = null;
        m_ColorLerpTimer.m_OnDone = null;
    }

    /// <summary>
    /// Must be called once before SetColor; calling it again copies meshes again and adds the
    /// handlers a second time.
    /// </summary>
    public void Initialize(bool handlePauseManager)
    {
        for (int i = 0; i < m_MeshFilters.Count; i++)
        {
            if (m_MeshFilters[i].sharedMesh != null)
            {
                // Create a new instance of the mesh, so we don't alter the assets mesh.
                Mesh m = Instantiate(m_MeshFilters[i].sharedMesh);
                m_CreatedMeshes.Add(m);

                // Replace the meshfilters mesh.
                m_MeshFilters[i].sharedMesh = m;
            }
        }

        m_ColorLerpTimer.IsHandlingPauseManager = handlePauseManager;
        m_ColorLerpTimer.m_OnUpdate += OnColorLerpTimerUpdate;
        m_ColorLerpTimer.m_OnDone += OnColorLerpTimerDone;
    }

    // Static colors.
    public void SetColor(Color newColor, float duration)
    {
        // A white or black current colour is treated as unset, so the lerp starts at the new
        // colour and the change is instant.
        if (CurrentColor == Color.white || CurrentColor == Color.black)
        {
            m_PreviousColor = newColor;
        }
        else
        {
            m_PreviousColor = CurrentColor;
        }

        m_TargetColor = newColor;
        m_ColorAnimationType = ColorAnimationType.COLOR;

        m_ColorGradient = null;

        m_ColorLerpTimer.Start(duration);
    }

    // Colors to lerp between.
    public void SetColor(Gradient newColorGradient, float duration)
    {
        m_ColorGradient = newColorGradient;
        m_ColorAnimationType = ColorAnimationType.GRADIENT;

        m_ColorLerpTimer.Start(duration);
    }

    private Color GenerateLerpColorFromRatio(Color fromColor, Color toColor, float colorLerpRatio)
    {
        Color newLerpColor = Color.Lerp(fromColor, toColor, colorLerpRatio);
        return newLerpColor;
    }

    private void OnColorLerpTimerUpdate()
    {
        // Fraction of the duration elapsed, 0 to 1; a zero duration divides by zero.
        float ratio = m_ColorLerpTimer.TimeSpent / m_ColorLerpTimer.StartTime;
        Color lerpColor = Color.gray;

        if (m_ColorAnimationType == ColorAnimationType.COLOR)
        {
            lerpColor = GenerateLerpColorFromRatio(m_PreviousColor, m_TargetColor, ratio);
        }
        else if (m_ColorAnimationType == ColorAnimationType.GRADIENT)
        {
            lerpColor = m_ColorGradient.Evaluate(ratio);
        }

        SetColor(lerpColor);
    }

    private void OnColorLerpTimerDone()
    {
        // Set target color to gradient evaluate at 1.0 if finished to avoid artifacts when switching.
        if (m_ColorAnimationType == ColorAnimationType.GRADIENT)
        {
            // After a gradient, its end colour becomes the target so a following SetColor starts
            // from it.
            m_TargetColor = m_ColorGradient.Evaluate(1.0f);
        }

        m_PreviousColor = m_TargetColor;
        SetColor(m_TargetColor);
    }

    private void SetColor(Color newColor)
    {
        // Avoids errors on game quit/reload.
        if (!ApplicationServices.IsInstanceNull)
        {
            for (int i = 0; i < m_MeshFilters.Count; i++)
            {
                ApplicationServices.Instance.ColorationService.SetColor(m_MeshFilters[i], newColor, false);
            }
        }
    }
}
