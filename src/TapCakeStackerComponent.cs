using UnityEngine;

// Forwards taps on the cake machine to its context
public class TapCakeStackerComponent : BaseTapComponent
{
    [SerializeField]
    protected CakeStackerContext m_CakeStackerContext;

    /// <summary>
    /// Base handling runs first, then the tap goes to the context.
    /// </summary>
    public override void OnTapped()
    {
        base.OnTapped();
        m_CakeStackerContext.OnTap();
    }
}
