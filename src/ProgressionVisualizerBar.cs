/*
 * Shows progress by tweening the _MainTex offset of a renderer's material with DOTween, and kills
 * any running tween before starting the next one or when the object is destroyed.
 */
using DG.Tweening;
using UnityEngine;

public class ProgressionVisualizerBar : ProgressionVisualizerBase
{
    [SerializeField]
    protected Renderer m_Renderer;

    protected Tweener m_CurrentTween;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        KillTween();
    }

    public override void SetProgress(float percent, float duration = 0.0f)
    {
        base.SetProgress(percent, duration);

        KillTween();

        // The offset's x is the negated percent; for example, 0.25 tweens to (-0.25,0) over
        // duration, and a duration of 0 jumps straight there.
        m_CurrentTween = m_Renderer.material.DOOffset(new Vector2(-percent, 0.0f), "_MainTex", duration);
    }

    protected void KillTween()
    {
        if (m_CurrentTween != null)
        {
            m_CurrentTween.Kill();
            m_CurrentTween = null;
        }
    }
}
