/*
 * On each tap, plays the flush particle system and a 3D flush sound attached under this object's
 * transform.
 */
using UnityEngine;

public class ToiletTapComponent : BaseTapComponent {
	#region Protected Properties/Const Variables
    protected const string TOILET_SFX_KEY = "ToiletSFX";

    [Header("Toilet Tap Properties")]
    [SerializeField] protected ParticleSystem m_ToiletFlush;
    #endregion

	public override void OnTapped() {
        base.OnTapped();
        m_ToiletFlush.Play();
        AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Bath_NoDelayToilet", AudioService.IN_GAME_3D_SFX_DATA);
	}
}
