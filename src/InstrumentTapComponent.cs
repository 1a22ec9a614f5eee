/*
 * Tapping runs the base tap handling, then plays the assigned instrument's solo if one is set.
 */
using UnityEngine;

public class InstrumentTapComponent : BaseTapComponent
{
    [SerializeField] protected MusicInstrument m_MusicInstrument;

    public override void OnTapped()
    {
        base.OnTapped();

        if (m_MusicInstrument != null)
        {
            m_MusicInstrument.PlaySolo();
        }
    }
}
