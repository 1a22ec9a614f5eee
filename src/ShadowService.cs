/*
 * Lends out shadow instances cloned from a source prefab and takes them back for reuse. Init fills
 * the pool with five; GetShadow hands out the first one still flagged available, grows the pool by
 * one when none is, and clears the flag on whatever it returns. Return reparents the shadow under
 * the service, resets its transform and snaps it hidden before flagging it available again.
 * CleanUp, run on destroy, destroys every pooled object and sets the list to null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShadowService : MonoBehaviour
{
    private const int INITIAL_SHADOW_POOL_COUNT = 5;

    [SerializeField]
    [Header("Shadow Service - Components")]
    protected InteractiveObjectShadow m_SourceShadow;

    protected List<InteractiveObjectShadow> m_DropShadowPool = new List<InteractiveObjectShadow>();

    #region Updates

    private void OnDestroy()
    {
        CleanUp();
    }

    #endregion

    public void Init()
    {
        for (int i = 0; i < INITIAL_SHADOW_POOL_COUNT; ++i)
        {
            InteractiveObjectShadow dropShadow = CreateAndInitializeNewDropShadow();

            m_DropShadowPool.Add(dropShadow);
        }
    }

    public void CleanUp()
    {
        if (m_DropShadowPool != null)
        {
            for (int i = 0; i < m_DropShadowPool.Count; ++i)
            {
                if (m_DropShadowPool[i] != null)
                {
                    Destroy(m_DropShadowPool[i].gameObject);
                }
            }

            m_DropShadowPool.Clear();
            m_DropShadowPool = null;
        }
    }

    public InteractiveObjectShadow GetShadow()
    {
        InteractiveObjectShadow shadow = null;

        //First, try to find an available shadow.
        for (int i = 0; i < m_DropShadowPool.Count; ++i)
        {
            // With all five initial shadows lent out, this loop finds nothing and a sixth is
            // created below.
            if (m_DropShadowPool[i].IsAvailable)
            {
                shadow = m_DropShadowPool[i];
                break;
            }
        }

        //If we didn't find one, create one and queue it up.
        if(shadow == null)
        {
            shadow = CreateAndInitializeNewDropShadow();
            m_DropShadowPool.Add(shadow);
        }

        shadow.IsAvailable = false;

        return shadow;
    }

    public void Return(InteractiveObjectShadow shadow)
    {
        if (shadow != null)
        {
            //Parent it to us and set the properties to a default state.
            shadow.transform.SetParent(transform);
            shadow.transform.localPosition = Vector3.zero;
            shadow.transform.localEulerAngles = Vector3.zero;
            shadow.transform.localScale = Vector3.one;
            // Snapped but not forced: a shadow that is already hidden is left as it is.
            shadow.Hide(true);
            shadow.IsAvailable = true;
        }
    }

    private InteractiveObjectShadow CreateAndInitializeNewDropShadow()
    {
        InteractiveObjectShadow dropShadow = GameObject.Instantiate(m_SourceShadow);

        //Parent the drop shadow to the service, set it to look invisible, and ensure it's not active
        dropShadow.transform.SetParent(transform);
        dropShadow.transform.localPosition = Vector3.zero;
        dropShadow.transform.localEulerAngles = Vector3.zero;
        dropShadow.transform.localScale = Vector3.one;
        // Each clone gets its own material copy and starts hidden.
        dropShadow.Init();

        return dropShadow;
    }
}
