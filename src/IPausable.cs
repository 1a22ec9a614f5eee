/// <summary>
/// Pair of callbacks for an object told to pause and later resume.
/// </summary>
public interface IPausable
{
    void OnPause();
    void OnResume();
}
