/*
 * Tweens one piece of a plant's position and scale, and turns itself off for good when the device
 * tier is below the piece's minimum. Awake checks the tier once and clears m_isActive, after which
 * DoTranslate and DoScale do nothing. Scaling to zero hides the object, either at once when
 * snapped or when the tween completes, and any nonzero target shows it again first.
 */
using UnityEngine;
using DG.Tweening;


public class PlantPiece : MonoBehaviour
{
    //----------------------------------------------
    // Protected Variables
    //----------------------------------------------
    protected Tweener m_TranslateTween = null;
    protected Tweener m_ScaleTween    = null;

    /// <summary>
    /// Compared with &lt; against the tier service's status, so the enum's declared order decides
    /// which tiers count as lower.
    /// </summary>
    [SerializeField] protected BDHTierSystemService.eFeatureStatus m_MinimumTierToShowThis = BDHTierSystemService.eFeatureStatus.LOW;

    protected bool m_isActive = true;

    //----------------------------------------------
    // Unity Methods
    //----------------------------------------------    
    protected void OnDestroy()
    {
        if ( m_TranslateTween != null )
        {
            m_TranslateTween.Kill();
            m_TranslateTween = null;
        }
        if ( m_ScaleTween != null )
        {
            m_ScaleTween.Kill();
            m_ScaleTween = null;
        }
    }
    //-------------------------------------------
    // - Startup processes
    //-------------------------------------------
    protected void Awake()
    {
        // Objects disabled here stay hidden, because DoScale's reactivation is skipped while
        // m_isActive is false.
        if( ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus( BDHTierSystemService.eFeatureID.PERFORMANCE_HEAVY_GAMEPLAY_ELEMENTS ) < m_MinimumTierToShowThis )
        {
            m_isActive = false;
            gameObject.SetActive(false);
        }       
    }
    //----------------------------------------------
    // Public Methods
    //----------------------------------------------
    public void DoTranslate( Vector3 toMoveTo, float duration, Ease easeType, bool snap = false )
    {
        if( m_isActive )
        {
            if( m_TranslateTween != null )
            {
                // Kill stops the previous tween where it is, so the new target is approached from
                // the current position.
                m_TranslateTween.Kill();
            }
            if ( snap )
            {
                transform.localPosition = toMoveTo;
            }
            else
            {
                // snap is always false on this branch, so DOTween's integer-snapping option is
                // off.
                m_TranslateTween = transform.DOLocalMove( toMoveTo, duration, snap).SetEase( easeType );
            }
        }
    }
    public void DoScale( Vector3 toScaleTo, float duration, Ease easeType, bool snap = false )
    {
        if( m_isActive )
        {
            // Activation happens before the tween so that growth from zero is visible; for
            // example, DoScale(Vector3.one, 0.5f, ...) on a hidden piece reactivates it and then
            // scales it up.
            if( toScaleTo != Vector3.zero )
            {
                gameObject.SetActive(true);
            }
            else
            {
                if( snap )
                {
                    gameObject.SetActive(false);
                }
            }
            if( m_ScaleTween != null )
            {
                m_ScaleTween.Kill();
            }
            if ( snap )
            {
                transform.localScale = toScaleTo;
            }
            else
            {
                // CheckActiveStatus runs on completion and hides the piece only if it ended at
                // exactly zero scale.
                m_ScaleTween = transform.DOScale( toScaleTo, duration ).SetEase( easeType ).OnComplete(CheckActiveStatus);
            }
        }

    }
    //----------------------------------------------
    // Protected Methods
    //----------------------------------------------
    protected void CheckActiveStatus()
    {
        if( transform.localScale == Vector3.zero )
        {
            gameObject.SetActive(false);
        }
    }
    
}
