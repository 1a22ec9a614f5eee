/*
 * Shows a bag of past best items on the daily gift screen and animates items flying into it with
 * DOTween. FillBestPastItemsBag parents the given holders under in-bag anchors, shows the full bag
 * sprite and pops the bag in. PlayVIPBagAbsorptionSequence moves the bag onto its payoff anchor
 * and flies each item along a shared path into it, shaking the bag as each one arrives. It then
 * shrinks the bag, hides the bag and items, and invokes m_OnAbsorptionDoneAction. The tween fields
 * are shared state that CleanUp and Reset kill; Reset also destroys the held item objects, while
 * CleanUp only drops references.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;
public class DailyGiftPastBestItemsBag : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Per-item flight time is base plus additional times the item index, so with three items the
    /// flights last 1.0, 1.1 and 1.2 s.
    /// </summary>
    protected const float BASE_ABSORPTION_DURATION = 1f;
    /// <summary>
    /// Also used as the length of each bag shake, so the shakes match the 0.1 s gap between item
    /// arrivals.
    /// </summary>
    protected const float ADDITIONAL_ABSORPTION_DURATION = 0.1f;

    protected const string BAG_SPRITE_FULL_NAME = "DailyReward_VIPBag_L_FULL_NOGlow";

    /// <summary>
    /// Invoked once, at the end of the absorption sequence; CleanUp and Reset clear it.
    /// </summary>
    public System.Action  m_OnAbsorptionDoneAction;

    [SerializeField] protected Transform  m_BagContainer;
    [SerializeField] protected Transform  m_BagAnchorAtPayoff;
    /// <summary>
    /// Indexed by item position in FillBestPastItemsBag, so it needs at least as many entries as
    /// items passed in.
    /// </summary>
    [SerializeField] protected List<Transform>  m_InBagAnchors = new List<Transform>();
    [SerializeField] protected List<Transform>  m_AbsorptionPathPoints = new List<Transform>();

    [SerializeField] protected AlriLix  m_BagSprite;
    [SerializeField] protected GameObject  m_HandleObject;

    protected List<ItemDataHolder>  m_BestPastItems;

    /// <summary>
    /// World positions of m_AbsorptionPathPoints, filled on the first absorption and never
    /// refreshed, so moving the points afterwards has no effect.
    /// </summary>
    protected UnityEngine.Vector3[]  m_AbsorptionPath;

    protected Sequence  m_AbsorptionSequence;
    protected Sequence  m_BagShakeSequence;
    protected Tweener  m_ScaleTweener;

    public  bool  IsEmpty  { get { return m_BestPastItems == null || m_BestPastItems.Count == 0; } }

    public void  Init()
    {
        m_BagContainer.gameObject.SetActive(false);
        // x and y are zero so the bag is invisible until a scale tween grows it; z stays 1.
        m_BagContainer.localScale = new UnityEngine.Vector3(
            0f,
            0f,
            1f);
    }
    /// <summary>
    /// Unlike Reset, leaves item GameObjects alive; the cleared list is the caller's own list,
    /// since FillBestPastItemsBag keeps the reference rather than a copy.
    /// </summary>
    public void  CleanUp()
    {
        m_OnAbsorptionDoneAction = null;

        if(m_BestPastItems != null)
        {
            m_BestPastItems.Clear();
            m_BestPastItems = null;
        }

        if(m_AbsorptionSequence != null)
        {
            m_AbsorptionSequence.Kill();
            m_AbsorptionSequence = null;
        }
        if(m_BagShakeSequence != null)
        {
            m_BagShakeSequence.Kill();
            m_BagShakeSequence = null;
        }
        if(m_ScaleTweener != null)
        {
            m_ScaleTweener.Kill();
            m_ScaleTweener = null;
        }
    }
    public void  Reset()
    {
        m_OnAbsorptionDoneAction = null;

        if(m_BestPastItems != null)
        {
            // Null entries are skipped, so items destroyed elsewhere don't cause an error here.
            for(int i = m_BestPastItems.Count - 1; i >= 0; --i)
            {
                if(m_BestPastItems[i] != null)
                    Destroy(m_BestPastItems[i].gameObject);
            }

            m_BestPastItems.Clear();
            m_BestPastItems = null;
        }

        if(m_AbsorptionSequence != null)
        {
            m_AbsorptionSequence.Kill();
            m_AbsorptionSequence = null;
        }
        if(m_BagShakeSequence != null)
        {
            m_BagShakeSequence.Kill();
            m_BagShakeSequence = null;
        }
        if(m_ScaleTweener != null)
        {
            m_ScaleTweener.Kill();
            m_ScaleTweener = null;
        }

        // Returns the bag to the hidden, zero-scale state Init sets and shows the handle again
        // that filling had hidden.
        m_BagContainer.gameObject.SetActive(false);
        m_BagContainer.localScale = new UnityEngine.Vector3(
            0f,
            0f,
            1f);

        m_HandleObject.SetActive(true);
    }

    public void  FillBestPastItemsBag(List<ItemDataHolder> bestPastItems)
    {
        // Empty or null input only hides the bag; m_BestPastItems keeps its previous value.
        if(bestPastItems == null || bestPastItems.Count == 0)
        {
            m_BagContainer.gameObject.SetActive(false);
            return;
        }

        m_BagContainer.gameObject.SetActive(true);

        m_BagSprite.SwitchSprite(BAG_SPRITE_FULL_NAME);
        m_HandleObject.SetActive(false);

        m_BestPastItems = bestPastItems;

        // The bag's current scale is saved here and restored after the loop, e.g. (0,0,1) after
        // Init, so the later tween still grows it from nothing.
        UnityEngine.Vector3  bagScale = m_BagContainer.localScale;
        m_BagContainer.localScale = UnityEngine.Vector3.one; // Hack: setting up at scale 1 so the original item localScale works according to the in-bag anchor's

        for(int i = 0; i < bestPastItems.Count; ++i)
        {
            bestPastItems[i].gameObject.SetActive(true);
            bestPastItems[i].transform.parent = m_InBagAnchors[i];
            bestPastItems[i].transform.localPosition = UnityEngine.Vector3.zero;
            bestPastItems[i].transform.localEulerAngles = UnityEngine.Vector3.zero;

            // Multiplies the item's local scale, after reparenting, by the anchor's own local
            // scale component by component, e.g. item (2,2,2) under anchor (0.5,0.5,1) becomes
            // (1,1,2).
            UnityEngine.Vector3  scale = new UnityEngine.Vector3(
                bestPastItems[i].transform.localScale.x * m_InBagAnchors[i].localScale.x,
                bestPastItems[i].transform.localScale.y * m_InBagAnchors[i].localScale.y,
                bestPastItems[i].transform.localScale.z * m_InBagAnchors[i].localScale.z);
            bestPastItems[i].transform.localScale = scale;
        }

        m_BagContainer.localScale = bagScale;

        // Grows the bag to full size over 0.5 s with an overshoot; stored so CleanUp and Reset can
        // kill it.
        m_ScaleTweener = m_BagContainer.DOScale(UnityEngine.Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    public void  PlayVIPBagAbsorptionSequence(List<ItemDataHolder> itemDataHolders)
    {
        m_AbsorptionSequence = DOTween.Sequence();

        // Setting parent this way keeps the world position, so the else branch below tweens the
        // local offset back to zero and slides the bag onto the anchor.
        transform.parent = m_BagAnchorAtPayoff;
        // Entry time is 0.5 s, or 0.15 s in the debug fast mode, and is reused for the final
        // shrink.
        float  baseEntryDuration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f;

        // When the bag was never shown, it snaps onto the anchor and pops in from zero scale
        // instead of sliding.
        if(!m_BagContainer.gameObject.activeInHierarchy)
        {
            m_BagContainer.gameObject.SetActive(true);
            transform.localPosition = UnityEngine.Vector3.zero;
            transform.localEulerAngles = UnityEngine.Vector3.zero;
            m_BagContainer.localScale = new UnityEngine.Vector3(
                0f,
                0f,
                1f);

            m_AbsorptionSequence.Join(m_BagContainer.DOScale(UnityEngine.Vector3.one, baseEntryDuration)
                .SetEase(Ease.OutBack));
        }
        else
        {
            m_AbsorptionSequence.Append(transform.DOLocalMove(UnityEngine.Vector3.zero, baseEntryDuration)
                .SetEase(Ease.InOutCubic));
            m_AbsorptionSequence.Join(transform.DOLocalRotate(UnityEngine.Vector3.zero, baseEntryDuration, RotateMode.Fast)
                .SetEase(Ease.InOutCubic));
            m_AbsorptionSequence.Join(m_BagContainer.DOScale(UnityEngine.Vector3.one, baseEntryDuration)
                .SetEase(Ease.InOutCubic));
        }

        float  baseAbsorptionDur = DailyGiftManager.IsDebugInFastSequence ? 0.15f : BASE_ABSORPTION_DURATION;
        float  additionalAbsorptionDur = DailyGiftManager.IsDebugInFastSequence ? 0.015f : ADDITIONAL_ABSORPTION_DURATION;

        for(int i = 0; i < itemDataHolders.Count; ++i)
        {
            // The first item is appended after the entry tween; later items are joined to start
            // with it, and their longer durations stagger the arrivals.
            if(i == 0)
            {
                m_AbsorptionSequence.Append(GetItemDataHolderAbsorptionSequence(itemDataHolders[i],
                    baseAbsorptionDur + additionalAbsorptionDur * i)
                    .OnComplete(ShakeBagOnAbsorption)
                );
            }
            else
            {
                m_AbsorptionSequence.Join(GetItemDataHolderAbsorptionSequence(itemDataHolders[i],
                    baseAbsorptionDur + additionalAbsorptionDur * i)
                    .OnComplete(ShakeBagOnAbsorption)
                );
            }
        }

        // Runs after the slowest item has arrived and shrinks the bag away with an inward
        // overshoot.
        m_AbsorptionSequence.Append(m_BagContainer.DOScale(UnityEngine.Vector3.zero, baseEntryDuration)
            .SetEase(Ease.InBack));

        // Items are only deactivated, not destroyed, before the done action fires.
        m_AbsorptionSequence.OnComplete(() => 
        {
            // Deactivate bag
            m_BagContainer.gameObject.SetActive(false);
            for(int i = 0; i < itemDataHolders.Count; ++i)
            {
                itemDataHolders[i].gameObject.SetActive(false);
            }

            if(m_OnAbsorptionDoneAction != null)
                m_OnAbsorptionDoneAction();
        });
    }
    /// <summary>
    /// Builds one item's flight: a Catmull-Rom path through the cached points for the whole
    /// duration, with the item shrinking to zero over the second half, e.g. for 1.2 s it moves from
    /// 0 to 1.2 s and shrinks from 0.6 to 1.2 s.
    /// </summary>
    protected Sequence  GetItemDataHolderAbsorptionSequence(ItemDataHolder itemDataHolder, float  duration)
    {
        if(m_AbsorptionPath == null)
        {
            m_AbsorptionPath = new UnityEngine.Vector3[m_AbsorptionPathPoints.Count];
            for(int i = 0; i < m_AbsorptionPathPoints.Count; ++i)
            {
                m_AbsorptionPath[i] = m_AbsorptionPathPoints[i].position;
            }
        }

        Sequence  sequence = DOTween.Sequence();
        sequence
            .Append(itemDataHolder.transform.DOPath(m_AbsorptionPath, duration, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetEase(Ease.InCubic))
            .Insert(duration * .5f, itemDataHolder.transform.DOScale(UnityEngine.Vector3.zero, duration* .5f)
                .SetEase(Ease.InCubic));

        return sequence;
    }
    protected void  ShakeBagOnAbsorption()
    {
        // The running shake is killed first so a new arrival restarts the shake instead of
        // stacking on it.
        if(m_BagShakeSequence != null)
        {
            m_BagShakeSequence.Kill();
        }
        m_BagShakeSequence = DOTween.Sequence();
        // Shake is mostly horizontal, with 3 vibrations and no randomness.
        m_BagShakeSequence.Append(m_BagContainer.DOShakeScale(ADDITIONAL_ABSORPTION_DURATION, new UnityEngine.Vector3(0.15f, 0.05f, 0f), 3, 0f));
    }
}
