/*
 * Fires a confetti burst tinted with the console's current color and plays a 3D flare sound at the
 * cannon's position.
 */
using UnityEngine;

/// <summary>
/// Helper class that allows us to use confetti cannon as StageConfettiEffect
/// </summary>
public class StageConfettiCannon : MonoBehaviour
{
    protected const float LIGHTEN = 0.35f;

    [SerializeField]
    protected ParticleSystem m_ConfettiParticles;
    [SerializeField]
    protected EffectConsoleColorChoiceComponent m_ColorComponent;

    public void PlayParticles()
    {
        ParticleSystem.MainModule mainModule = m_ConfettiParticles.main;
        Color confettiTint = m_ColorComponent.CurrentColor;
        // Keeps the particle system's own start alpha so only the hue follows the chosen color;
        // particles then take start colors between the tint and a version lightened by LIGHTEN.
        confettiTint = new Color(confettiTint.r, confettiTint.g, confettiTint.b, mainModule.startColor.color.a);
        mainModule.startColor = new ParticleSystem.MinMaxGradient(confettiTint, confettiTint.Lighten(LIGHTEN));
        m_ConfettiParticles.Play();

        AudioManager.Instance.Play3DSFXAtPosition(this.gameObject, AudioManager.eSfxType.SFX, transform.position, "BDH_Band_Flares");
    }
}
