/// <summary>
/// Base for the arena's processor states. It casts the processor's context to
/// CarpetDanceArenaContext once and caches it, then exposes its object accessor. When no next state
/// was set, it pulls the queued id from the context, which clears it on read. Subclasses report
/// their floor for Save.
/// </summary>
public class BaseCDAProcessorState : ProcessorBaseState
{
	private CarpetDanceArenaContext m_CDAContext;
	protected CarpetDanceArenaContext CurrentCDAContext
	{
		get
		{
			if (m_CDAContext == null
			&& m_CurrentContext != null)
			{
				m_CDAContext = m_CurrentContext as CarpetDanceArenaContext;
			}

			return m_CDAContext;
		}
	}

	protected CDAObjectAccessor CurrentCDAObjectAccessor
	{
		get
		{
			if (CurrentCDAContext != null)
			{
				return CurrentCDAContext.ObjectAccessor;
			}

			return null;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_CDAContext = null;
	}

    public override string GetNextStateId()
    {
        if (string.IsNullOrEmpty(m_NextProcessorStateID) || m_NextProcessorStateID == eProcessorStateID.NONE)
        {
            return CurrentCDAContext.GetQueuedStateId();
        }
        return base.GetNextStateId();
    }

    public virtual CarpetDanceArenaContext.eFloorState GetFloorState()
    {
        return CarpetDanceArenaContext.eFloorState.NONE;
    }
	
}
