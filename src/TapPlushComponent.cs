/*
 * Plays a rubber-duck sound and a squash-and-stretch wobble on each tap. A new tap kills any
 * running sequence first, so the wobble restarts from the current scale.
 */
using DG.Tweening;
using UnityEngine;

public class TapPlushComponent : BaseTapComponent {
    #region Protected Properties/Const Variables
    protected const float STRETCH_MIN = 0.95f;
    protected const float STRETCH_MAX = 1.05f;
    protected const float DURATION = 0.5f;

    [SerializeField]
    protected Transform m_Visual;
    #endregion

    #region Private Methods/Variables
    protected Sequence m_Sequence;
    #endregion

    protected override void OnDestroy() {
        base.OnDestroy();
        KillTweens();
    }

    public override void OnTapped() {
        base.OnTapped();

        AudioManager.Instance.PlaySFX("BDH_HI_RubberDuck", false, 0f, 1f);

        KillTweens();
        m_Sequence = DOTween.Sequence();
        // Three linear steps of about 0.167 s each (0.5 / 3): squash to 0.95 x 1.05, stretch to
        // 1.05 x 0.95, then return to unit scale rather than to the earlier scale.
        m_Sequence.Append(m_Visual.DOScale(new Vector3(STRETCH_MIN, STRETCH_MAX, 1), DURATION / 3f));
        m_Sequence.Append(m_Visual.DOScale(new Vector3(STRETCH_MAX, STRETCH_MIN, 1), DURATION / 3f));
        m_Sequence.Append(m_Visual.DOScale(Vector3.one, DURATION / 3f));
        m_Sequence.SetEase(Ease.Linear);
    }

    protected void KillTweens() {
        if(m_Sequence != null) {
       		m_Sequence.Kill();
			m_Sequence = null;
        }
    }
}
