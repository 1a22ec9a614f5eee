/// <summary>
/// Base of touch-driven controls that observers watch (buttons and the like).
/// </summary>
public class BaseTouchable : SubjectObserver
{
    public virtual void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
