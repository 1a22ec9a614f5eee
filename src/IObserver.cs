/// <summary>
/// Receives a subject's notification together with an optional argument object.
/// </summary>
public interface IObserver{
    void OnNotify(ISubject aSubject, object aArgs);
}
