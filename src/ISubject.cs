/// <summary>
/// Observer registry whose notify call broadcasts an argument, which defaults to null.
/// </summary>
public interface ISubject{    
    void RegisterObserver(IObserver aObserver);
    void UnregisterObserver(IObserver aObserver);
    void NotifyObservers(object args = null);
}
