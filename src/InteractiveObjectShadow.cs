/*
 * Fades a renderer between an invisible and a visible color with DOTween, switching the renderer
 * off once fully hidden. Init must run first: it points the renderer at its own copy of the
 * material, so color fades change only this shadow, then snaps it hidden. Show and Hide record the
 * state in m_IsShown, ignore repeat calls unless forced, and kill any running fade before starting
 * a new one so two tweens never drive the color at once.
 */
using DG.Tweening;
using UnityEngine;

public class InteractiveObjectShadow : MonoBehaviour
{
    protected const float FADE_DURATION = 0.5f;

    [SerializeField]
    [Header("Interactive Object Shadow - Parameters")]
    protected Color m_InvisibleColor;

    [SerializeField]
    protected Color m_VisibleColor;

    [Header("Interactive Object Shadow - Components")]
    [SerializeField]
    protected Renderer m_Renderer;
    
    public Renderer Renderer { get { return m_Renderer; } }

    protected bool m_IsShown;
    protected Tweener m_ColorFadeTweener;
    protected Material m_DuplicatedMaterial;

    protected bool m_IsAvailable = true;
    public bool IsAvailable { get { return m_IsAvailable; } set { m_IsAvailable = value; } }


    protected void OnDestroy()
    {
        KillColorTweener();

        if (m_DuplicatedMaterial != null)
        {
            // The copy made in Init belongs to this object alone, so it is destroyed along with
            // it.
            Destroy(m_DuplicatedMaterial);
            m_DuplicatedMaterial = null;
        }
    }


    public void Init()
    {
        m_DuplicatedMaterial = new Material(m_Renderer.sharedMaterial);
        m_Renderer.sharedMaterial = m_DuplicatedMaterial;
        // Force is required because m_IsShown starts false, so a plain Hide would return early and
        // leave the copy at the source material's color.
        Hide(true, true);
    }


    public void Show(bool snap = false, bool force = false)
    {
        if (m_IsShown && !force)
        {
            return;
        }
        
        m_IsShown = true;

        KillColorTweener();
        m_Renderer.enabled = true;
        if(!snap)
        {
            m_ColorFadeTweener = m_Renderer.sharedMaterial.DOColor(m_VisibleColor, FADE_DURATION);
        }
        else
        {
            m_Renderer.sharedMaterial.color = m_VisibleColor;
        }
    }


    public void Hide(bool snap = false, bool force = false)
    {
        if (!m_IsShown && !force)
        {
            return;
        }

        m_IsShown = false;

        KillColorTweener();
        if(!snap)
        {
            // The renderer is disabled only when the fade finishes; a later Show kills this tween
            // and re-enables the renderer itself.
            m_ColorFadeTweener = m_Renderer.sharedMaterial.DOColor(m_InvisibleColor, FADE_DURATION).OnComplete(() => { m_Renderer.enabled = false; } );
        }
        else
        {
            m_Renderer.sharedMaterial.color = m_InvisibleColor;
            m_Renderer.enabled = false;
        }
    }

    protected void KillColorTweener()
    {
        if (m_ColorFadeTweener != null)
        {
            m_ColorFadeTweener.Kill();
            m_ColorFadeTweener = null;
        }
    }
}
