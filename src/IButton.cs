using UnityEngine;


/**
 * Interface defining the event listener for a button
 */
public interface IButton
{
    /// <summary>
    /// Only the down handler returns a result; up, fire and cancel return nothing.
    /// </summary>
    bool OnButtonDown();

    void OnButtonUp();

    void OnButtonFire();

    void OnButtonCancel();
}
