using UnityEngine;

/// <summary>
/// One state of a Context's state machine, identified by StateId. The context begins it, calls
/// UpdateState every frame while it runs, and moves to GetNextStateId once IsDone is set.
/// </summary>
public class State : MonoBehaviour
{
    protected Context m_CurrentContext;
    protected string m_NextStateID;
    protected bool m_IsDone;

    public string StateId { get; set; }

    public string NextStateID { get { return m_NextStateID; } }

    public bool IsDone { get { return m_IsDone; } set { m_IsDone = value; } }

    public virtual string GetNextStateId()
    {
        return m_NextStateID;
    }

    /// <summary>
    /// Called by the context when it enters this state, after IsDone was cleared.
    /// </summary>
    public virtual void OnBegin()
    {
    }

    public virtual void OnEnd()
    {
    }

    public virtual void UpdateState()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    internal void Begin(Context context)
    {
        m_CurrentContext = context;
        m_IsDone = false;
        OnBegin();
    }
}
