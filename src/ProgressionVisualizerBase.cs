/*
 * Empty virtual hooks that progress visualizers override to show a value.
 */
using UnityEngine;

public class ProgressionVisualizerBase : MonoBehaviour
{
    protected virtual void OnDestroy()
    {
    }

    public virtual void SetProgress(float percent, float duration = 0.0f)
    {        
    }
}
