/// <summary>
/// Item holder variant that exposes a serialized anchor transform where confetti particles can be
/// placed.
/// </summary>
public class DailyGiftGenericBagItemDataHolder : ItemDataHolder
{
    [UnityEngine.SerializeField] protected UnityEngine.Transform m_ConfettiParticlesAnchor;

    public UnityEngine.Transform ConfettiParticlesAnchor { get { return m_ConfettiParticlesAnchor; } }
}
