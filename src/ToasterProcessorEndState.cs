using UnityEngine;

/// <summary>
/// End state for the toaster. In addition to everything ancestors do, it also sets the progress to zero after process.
/// </summary>
public class ToasterProcessorEndState : ContainerTransformationEndState
{
    #region Public Methods

    public override void OnBegin()
    {
        // Set the progress to 0.
        CurrentContainerTransformationContext.SetProgress(0, 1);
        // Procede with parent functionality.
        base.OnBegin();
    }

    #endregion
}
