/*
 * Last print stage of the cake machine. Until its layer has spawned, a tap prints as in the other
 * stages. Once the layer is spawned, whether by its own print or by the context when the plate is
 * full, a tap plays an error sound and a refusal animation. The refusal is 0.3 s of growing the
 * nozzle to 1.2, a 0.5 s shake and a 0.2 s shrink, and it locks input through IsAnimating until it
 * ends.
 */
using DG.Tweening;
using UnityEngine;

public class ThirdCakeLayerState : CakeLayerState
{
    public const string LAYER_SUFFIX = "_CakeLayer03";

    protected Vector3 EMPTY_NOZZLE_SCALE_UP = new Vector3(1.2f, 1.2f, 1.2f);
    protected const float SHAKE_ANIMATION_DURATION = 0.5f;

    public override void OnTap()
    {
        if (m_CakeLayerSpawned)
        {
            // Ignores taps while a print or a refusal on this stage is still animating.
            if(IsAnimating)
            {
                return;
            }

            DoEmptyNozzleAnimation();
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_CakePrintError");
        }
        else
        {
            base.OnTap();
        }
    }

    public override string GetLayerSuffix()
    {
        return LAYER_SUFFIX;
    }

    private void DoEmptyNozzleAnimation()
    {
        IsAnimating = true;
        Transform cakeNozzle = CakeStackerContext.CakeNozzle;

        m_NozzleSequence = DOTween.Sequence();

        m_NozzleSequence
            .Append(
                // Scale up
                cakeNozzle.DOScale(EMPTY_NOZZLE_SCALE_UP, NOZZLE_SCALE_UP_ANIMATION_DURATION)
                .SetEase(Ease.InBounce)
            )
            .Append(
                // Shake
                cakeNozzle.DOShakeRotation(
                    SHAKE_ANIMATION_DURATION,
                    10f, 10, 0,
                    false)
            )
            .Append(
                // Scale back to default
                cakeNozzle.DOScale(NOZZLE_SCALE_DEFAULT, NOZZLE_SCALE_DOWN_ANIMATION_DURATION)
                .SetEase(Ease.OutBounce)
            )
            .OnComplete(OnNozzleAnimationDone);
    }

    private void OnNozzleAnimationDone()
    {
        // Clearing the property also makes the plate receive items again.
        IsAnimating = false;
    }
}
