/// <summary>
/// Idle stage of the cake machine; caches the current context cast to CakeStackerContext, or null
/// for any other context.
/// </summary>
public class CakeStackerIdleState : ProcessorIdleState
{
    protected CakeStackerContext m_CakeStackerContext;

    protected CakeStackerContext CakeStackerContext
    {
        get
        {
            if (m_CakeStackerContext == null)
            {
                m_CakeStackerContext = m_CurrentContext as CakeStackerContext;
            }

            return m_CakeStackerContext;
        }
    }
}
