/*
 * After dependencies are initialized, it subscribes to the object's BaseTapComponent, if any, so
 * each tap asks the UI service to show the tray of m_TrayType.
 */
using UnityEngine;

public class OpenTrayComponent : BaseInteractiveComponent 
{
    [SerializeField] protected GameEnums.eTrayType m_TrayType;

    public override void InitializeDependencies()
    {
        base.InitializeDependencies();
        BaseTapComponent baseTapComponent = m_InteractiveObject.GetInteractiveComponent<BaseTapComponent>();

        if (baseTapComponent != null)
        {
            baseTapComponent.m_OnTapped += OnItemTapped;
        }
        
    }

    protected virtual void OnItemTapped()
    {
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.ShowTray(m_TrayType);
        }
    }
}
