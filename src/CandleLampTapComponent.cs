/*
 * Adds pooled candle effects to the lamp toggle. Turning on takes one "GenericCandleEffect" system
 * from the VFX service per offset transform, parents it there at zero local position and plays it.
 * Turning off stops and returns every held system. On destroy, held systems go back to the service
 * if it still exists, and both lists are released.
 */
using System.Collections.Generic;
using UnityEngine;

public class CandleLampTapComponent : LampTapComponent 
{
    // INSPECTOR FIELDS
    [SerializeField]
    protected List<Transform> m_EffectOffsets = null;

    // REFS
    protected List<ParticleSystem> m_Systems = new List<ParticleSystem>();

    // FUNCTIONS
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_Systems != null)
        {
            // During teardown the services may already be gone, and then the systems are only
            // dropped from the list.
            if (!GameServices.IsInstanceNull && (GameServices.Instance.GameVFXService != null))
            {
                for (int i = 0; i < m_Systems.Count; ++i)
                {
                    GameServices.Instance.GameVFXService.ReturnVFX(m_Systems[i]);
                }
            }

            m_Systems.Clear();
            m_Systems = null;
        }

        if (m_EffectOffsets != null)
        {
            m_EffectOffsets.Clear();
            m_EffectOffsets = null;
        }
    }

    protected override void ActivateLight(bool isActive)
    {
        base.ActivateLight(isActive);

        if (isActive)
        {
            for(int i = 0; i < m_EffectOffsets.Count; ++i)
            {
                m_Systems.Add(GameServices.Instance.GameVFXService.GetVFX("GenericCandleEffect", false));
                // The newest entry is the one just added, so it is paired with offset i.
                m_Systems[m_Systems.Count - 1].transform.SetParent(m_EffectOffsets[i]);
                m_Systems[m_Systems.Count - 1].transform.localPosition = Vector3.zero;
                m_Systems[m_Systems.Count - 1].Play(true);
            }
        }
        else
        {
            if (m_Systems != null && m_Systems.Count > 0)
            {
                // Walking backwards lets RemoveAt run inside the loop without skipping entries.
                for (int i = m_Systems.Count - 1; i >= 0; --i)
                {
                    m_Systems[i].Stop(true);
                    GameServices.Instance.GameVFXService.ReturnVFX(m_Systems[i]);
                    m_Systems.RemoveAt(i);
                }
            }
        }
    }

    // Reset
    public override void Reset()
    {
        base.Reset();
        // Forces the off path so every pooled effect is stopped and returned.
        ActivateLight(false);
    }
}
