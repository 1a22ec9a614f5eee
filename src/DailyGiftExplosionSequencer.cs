/// Purpose: Plays sequence when the box in the daily gift calendar disappears. Will change depending on device tier.

using UnityEngine;
using System;
using DG.Tweening;

/// <summary>
/// Plays the burst shown when a calendar box disappears. A white full-screen flash fades in to
/// opaque and back out, and on HIGH or MID device tiers a glow sprite grows and shrinks while
/// pre-explosion and explosion particles play. Init must run first: it stores the tier and gives
/// the flash renderer its own material copy, which PlayAnimation tweens. PlayAnimation builds one
/// DOTween sequence that invokes m_OnScreenAllWhiteAction when the flash is fully opaque and
/// m_OnSequenceDoneAction after it fades out. Reset returns everything to the hidden state and
/// clears callbacks, and CleanUp, also run on destroy, kills the sequence and destroys the material
/// copy.
/// </summary>
public class DailyGiftExplosionSequencer : MonoBehaviour
{
  [SerializeField] protected Transform m_GlowSpriteContainer;
  [SerializeField] protected Renderer m_FullScreenWhiteFlash;
  [SerializeField] protected ParticleSystem m_ParticlePreExplosion;
  [SerializeField] protected ParticleSystem m_ParticleExplosion;

  public Action m_OnScreenAllWhiteAction;
  public Action m_OnSequenceDoneAction;

  /// <summary>
  /// The tier is set in Init and decides which parts of PlayAnimation run.
  /// </summary>
  protected BDHTierSystemService.eFeatureStatus m_TierFeatureStatus;
  protected Sequence m_Sequence;
  protected Material m_FullScreenWhiteFlashMaterialCopy;

  protected void OnDestroy()
  {
    CleanUp();
  }

  public void Init(BDHTierSystemService.eFeatureStatus tierFeatureStatus)
  {
    m_TierFeatureStatus = tierFeatureStatus;

    // Zero X and Y hide the glow, while Z stays 1.
    m_GlowSpriteContainer.localScale = new Vector3(0f, 0f, 1f);
    m_GlowSpriteContainer.gameObject.SetActive(false);
    if (m_FullScreenWhiteFlashMaterialCopy == null)
    {
      // The copy is made only once, so repeated Init calls reuse it. The color tweens and the
      // Destroy in CleanUp act on this instance.
      m_FullScreenWhiteFlashMaterialCopy = new Material(m_FullScreenWhiteFlash.material);
      m_FullScreenWhiteFlash.material = m_FullScreenWhiteFlashMaterialCopy;
    }
    // White at zero alpha, so the flash starts fully transparent.
    m_FullScreenWhiteFlashMaterialCopy.color = new Color(1f, 1f, 1f, 0f);
    m_FullScreenWhiteFlash.gameObject.SetActive(false);
  }

  public void CleanUp()
  {
    m_OnScreenAllWhiteAction = null;
    m_OnSequenceDoneAction = null;
    if (m_Sequence != null)
    {
      m_Sequence.Kill(false);
      m_Sequence = null;
    }
    if (m_FullScreenWhiteFlashMaterialCopy != null)
    {
      Destroy(m_FullScreenWhiteFlashMaterialCopy);
      m_FullScreenWhiteFlashMaterialCopy = null;
    }
  }

  public void Reset()
  {
    if (m_Sequence != null)
    {
      m_Sequence.Kill(false);
      m_Sequence = null;
    }

    m_GlowSpriteContainer.localScale = new Vector3(0f, 0f, 1f);
    m_GlowSpriteContainer.gameObject.SetActive(false);
    if (m_FullScreenWhiteFlashMaterialCopy != null)
    {
      m_FullScreenWhiteFlashMaterialCopy.color = new Color(1f, 1f, 1f, 0f);
    }
    m_FullScreenWhiteFlash.gameObject.SetActive(false);
    m_ParticleExplosion.Stop();
    m_ParticlePreExplosion.Stop();
    m_OnScreenAllWhiteAction = null;
    m_OnSequenceDoneAction = null;
  }

  public void PlayAnimation(Vector3 centerPosition)
  {
    // Set all transforms to center.
    m_GlowSpriteContainer.position = new Vector3(centerPosition.x, centerPosition.y, m_GlowSpriteContainer.position.z);
    m_ParticlePreExplosion.transform.position = new Vector3(centerPosition.x, centerPosition.y, m_ParticlePreExplosion.transform.position.z);
    m_ParticleExplosion.transform.position = new Vector3(centerPosition.x, centerPosition.y, m_ParticlePreExplosion.transform.position.z);

    // Reset.
    if (m_Sequence != null)
    {
      // Killing without completing keeps the old sequence's callbacks from firing.
      m_Sequence.Kill(false);
    }

    // Start.
    if (m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH ||
        m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
    {
      m_ParticlePreExplosion.Play();
      m_GlowSpriteContainer.localScale = new Vector3(0f, 0f, 1f);
      m_GlowSpriteContainer.gameObject.SetActive(true);
    }
    // The flash runs on every tier, DISABLED included.
    m_FullScreenWhiteFlashMaterialCopy.color = new Color(1f, 1f, 1f, 0f);
    m_FullScreenWhiteFlash.gameObject.SetActive(true);

    m_Sequence = DOTween.Sequence();

    // Both tweens joined at the start wait this long before moving: 1.5 s normally, or 0.25 s in
    // fast debug.
    float delayBeforeExplosion = DailyGiftManager.IsDebugInFastSequence ? 0.25f : 1.5f;

    if (m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH ||
        m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
    {
      float glowExpandDuration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 2f;
      // A Join on the still-empty sequence puts the glow expansion at its start, alongside the
      // flash.
      m_Sequence.Join(m_GlowSpriteContainer.DOScale(Vector3.one, glowExpandDuration).SetEase(Ease.InExpo).SetDelay(delayBeforeExplosion));
    }

    float explosionExpandDuration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f;
    // Ease.InExpo keeps the flash faint until near the end of its 0.5 s, and OnComplete marks the
    // moment it is fully white.
    m_Sequence.Join(m_FullScreenWhiteFlashMaterialCopy.DOColor(Color.white, "_Color", explosionExpandDuration).SetEase(Ease.InExpo).SetDelay(delayBeforeExplosion).OnComplete(() =>
    {
      // Any tier but DISABLED switches particles here, so tiers other than HIGH and MID still get
      // the explosion even though they skipped the glow and the pre-explosion particle.
      if (m_TierFeatureStatus != BDHTierSystemService.eFeatureStatus.DISABLED)
      {
        m_ParticlePreExplosion.Stop();
        m_ParticleExplosion.Play();
      }
      m_OnScreenAllWhiteAction?.Invoke();
    }));

    float explosionShrinkDuration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 1f;
    // Append places the fade-out after everything already in the sequence. On HIGH or MID tiers it
    // therefore waits for the 2 s glow expansion rather than the 0.5 s flash.
    m_Sequence.Append(m_FullScreenWhiteFlashMaterialCopy.DOColor(new Color(1f, 1f, 1f, 0f), "_Color", explosionShrinkDuration).SetEase(Ease.OutQuint).OnComplete(() =>
    {
      m_FullScreenWhiteFlash.gameObject.SetActive(false);
      m_OnSequenceDoneAction?.Invoke();
    }));

    if (m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.HIGH ||
        m_TierFeatureStatus == BDHTierSystemService.eFeatureStatus.MID)
    {
      float glowShrinkDuration = DailyGiftManager.IsDebugInFastSequence ? 0.15f : 1f;
      // Joined with the fade-out, the glow shrinks over the same span and is deactivated when
      // done.
      m_Sequence.Join(m_GlowSpriteContainer.DOScale(Vector3.zero, glowShrinkDuration).SetEase(Ease.OutQuint).OnComplete(() =>
      {
        m_GlowSpriteContainer.gameObject.SetActive(false);
      }));
    }
  }
}
