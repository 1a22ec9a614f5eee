/*
 * While a seed is being dragged, shows a left or a right icon that points toward soil able to take
 * that seed but lying off screen. Awake hides both icons and subscribes OnDrag and OnDragEnd to
 * the hint service's drag events, and OnDestroy removes those subscriptions. Each OnDrag rescans
 * the garden's soil anchors. ShowLeftIcon and ShowRightIcon pop an icon in with a bounce tween,
 * and both icons share one tweener field.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AvailableSoilUIManager : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Length of the icon scale tween, which grows an icon from zero to full size.
    /// </summary>
    protected const float TWEEN_DURATION = 0.5f;

    [SerializeField]
    protected GardenController m_GardenController = null;
    [SerializeField]
    protected Transform m_UICenterAnchor = null;
    [SerializeField]
    protected GameObject m_LeftIcon = null;
    [SerializeField]
    protected GameObject m_RightIcon = null;

    /// <summary>
    /// A single tween is shared by both icons, so starting one icon's bounce disposes the other's
    /// and only one runs at a time.
    /// </summary>
    protected Tweener m_BounceTweener = null;
    
    /// <summary>
    /// Reused on every drag event to hold the eligible off-screen soils, and cleared at the start
    /// of each OnDrag.
    /// </summary>
    protected List<SoilComponent> m_CachedSoils = new List<SoilComponent>();

    #endregion

    #region Initialize

    protected void Awake()
    {
        if(m_UICenterAnchor != null)
        {
            m_UICenterAnchor.position = Vector3.zero;
        }

        m_LeftIcon.SetActive(false);
        m_RightIcon.SetActive(false);

        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.ArrowGameHintService.OnDragAction += OnDrag;
            GameServices.Instance.ArrowGameHintService.OnDragEndAction += OnDragEnd;
        }
    }

    #endregion

    #region Destructor

    protected void OnDestroy()
    {
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.ArrowGameHintService.OnDragAction -= OnDrag;
            GameServices.Instance.ArrowGameHintService.OnDragEndAction -= OnDragEnd;
        }

        ZalviMex.Destroy(m_BounceTweener);
    }

    #endregion

    #region Event Functions

    /// <summary>
    /// Returns early unless the dragged object carries a SeedTransformationComponent. If any soil
    /// that accepts a DROPPED_ON of that seed is already inside the camera frustum, both icons hide
    /// at once and the scan stops. With no loaded anchors at all, the icons keep whatever state
    /// they had.
    /// </summary>
    protected void OnDrag(InteractiveObject interactiveObject)
    {
        if(m_GardenController == null || interactiveObject == null || interactiveObject.GetInteractiveComponent<SeedTransformationComponent>() == null)
        {
            return;
        }

        m_CachedSoils.Clear();
        if(m_GardenController.LoadedSoilAnchors.Count > 0)
        {
            for (int i = 0; i < m_GardenController.LoadedSoilAnchors.Count; ++i)
            {
                SoilComponent soilComponent = m_GardenController.LoadedSoilAnchors[i].AttachedSoilComponent;
                if (soilComponent != null && soilComponent.InteractiveObject != null 
                    && soilComponent.IsTransformationPossible(interactiveObject.GetInteractiveComponent<SeedTransformationComponent>(), GameEnums.eActionType.DROPPED_ON))
                {
                    if (GameServices.Instance.InteractiveObjectManagerService.IsInteractiveObjectInCameraFrustrum(soilComponent.InteractiveObject))
                    {
                        m_LeftIcon.SetActive(false);
                        m_RightIcon.SetActive(false);
                        return;
                    }
                    else
                    {
                        m_CachedSoils.Add(soilComponent);
                    }
                }
            }

            // Picks the eligible soil with the smallest horizontal distance to the camera, and the
            // sign of its offset chooses the side. Example: with the camera at x=2 and soils at
            // x=-3 and x=9, the distances are 5 and 7, so x=-3 wins; -3-2 is negative, so the left
            // icon shows.
            if (m_CachedSoils.Count > 0)
            {
                SoilComponent closestSoilComponent = null;
                float closestDist = float.MaxValue;
                Transform centerCamTransform = GameServices.Instance.CameraInteractiveObjectService.Camera.transform;
                for (int i = 0; i < m_CachedSoils.Count; ++i)
                {
                    float xAxisSqrDist = Mathf.Abs(m_CachedSoils[i].transform.position.x - centerCamTransform.position.x);
                    if(xAxisSqrDist < closestDist)
                    {
                        closestDist = xAxisSqrDist;
                        closestSoilComponent = m_CachedSoils[i];
                    }
                }

                // An offset of exactly zero falls into the left branch.
                if((closestSoilComponent.transform.position.x - centerCamTransform.position.x) > 0)
                {
                    m_LeftIcon.SetActive(false);
                    ShowRightIcon();
                }
                else
                {
                    ShowLeftIcon();
                    m_RightIcon.SetActive(false);
                }
            }
            else
            {
                m_LeftIcon.SetActive(false);
                m_RightIcon.SetActive(false);
            }
        }
    }

    protected void OnDragEnd()
    {
        m_LeftIcon.SetActive(false);
        m_RightIcon.SetActive(false);
    }

    #endregion

    #region Utility

    /// <summary>
    /// The activeSelf check stops repeated drag events from restarting the bounce every frame. Only
    /// an icon that is hidden gets reset to zero scale and tweened to full size.
    /// </summary>
    protected void ShowLeftIcon()
    {
        if (!m_LeftIcon.activeSelf)
        {
            ZalviMex.Destroy(m_BounceTweener);
            m_LeftIcon.transform.localScale = Vector3.zero;
            m_LeftIcon.SetActive(true);
            m_BounceTweener = m_LeftIcon.transform.DOScale(Vector3.one, TWEEN_DURATION).SetEase(Ease.InOutBounce);
        }
    }

    protected void ShowRightIcon()
    {
        if(!m_RightIcon.activeSelf)
        {
            ZalviMex.Destroy(m_BounceTweener);
            m_RightIcon.transform.localScale = Vector3.zero;
            m_RightIcon.SetActive(true);
            m_BounceTweener = m_RightIcon.transform.DOScale(Vector3.one, TWEEN_DURATION).SetEase(Ease.InOutBounce);
        }
    }

    #endregion
}
