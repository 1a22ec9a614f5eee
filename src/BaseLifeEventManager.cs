/*
 * Defines an abstract MonoBehaviour base whose virtual hooks for init, per-frame update, upsell
 * popups, house-dependent setup and clean-up do nothing unless a subclass overrides them.
 */
using System;
using UnityEngine;
public abstract class BaseLifeEventManager : MonoBehaviour
{
    public virtual void Init()
    {
    }

    #region Update

    /// <summary>
    /// Takes the delegate by ref so the += changes the caller's own field; each call adds OnUpdate
    /// again, so it then runs once per call.
    /// </summary>
    public void SubscribeUpdateCallback(ref Action update)
    {
        update += OnUpdate;
    }
    public virtual void OnUpdate() { }

    #endregion

    #region Upsell Related
    public virtual bool TryShowcaseUpsellPopup(Action onCloseAction)
    {
        return false;
    }
    public virtual void TryInGameUpsellPopup()
    { }
    #endregion

    #region Misc
    //Call dependency onto House content (used for items relying on HouseService)
    public virtual void InitDependenciesOnHouseContent()
    {
    }
    #endregion

    #region Clean Up
    public virtual void CleanUp()
    {
    }
    #endregion
}
