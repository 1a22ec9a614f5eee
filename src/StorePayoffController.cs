/*
 * Finds store packs whose lock is already open in data but not yet shown as open, runs their
 * unlock and remembers their pack names. CheckForRecentlyUnlockedItems does this for the store
 * boxes registered in the game scene, and DidPackHavePayoff later reports whether a pack went
 * through it while this controller existed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StorePayoffController : MonoBehaviour
{
    private StoreService m_StoreService;

    /// <summary>
    /// Filled by CheckForRecentlyUnlockedItems and read by DidPackHavePayoff.
    /// </summary>
    private List<string> m_PayoffsCompleted = new List<string>();

    private bool m_IsScrolling;
    private LockableComponent m_LockableComponent;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    public void Initialize(StoreService service)
    {
        m_StoreService = service;
    }

    public bool CheckForRecentlyUnlockedItems()
    {
        bool b = false;
        
        // Returns false without scanning when the application services or their store service are
        // missing.
        if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.StoreService != null)
        {
            List<RalvovikStoreBox> storeBoxes = 
                ApplicationServices.Instance.StoreService.RegisteredBoxesInGameScene;
            
            for (int i = 0; i < storeBoxes.Count; i++)
            {
                LockableComponent c = storeBoxes[i]
                    .LockableInteractiveObject.GetInteractiveComponent<LockableComponent>();
                // Each qualifying box is unlocked and its pack name recorded; the result is true
                // if at least one box qualified.
                if (ShouldDisplayPayoff(c))
                {
                    c.Unlock();
                    m_PayoffsCompleted.Add(c.PackName);
                    b = true;
                }
            }
        }

        return b;
    }
    
    public bool DidPackHavePayoff(string packName)
    {
        return m_PayoffsCompleted.Contains(packName);
    }

    private void OnCameraMove()
    {
        if (m_StoreService.PurchaseMadeThisSession)
        {
        }
    }

    private void CheckForItemsOnScreen()
    {
        List<BaseInteractiveComponent> components = GameServices.Instance.InteractiveObjectManagerService.GetInteractiveComponentsInCameraFrustrum<LockableComponent>();

        if (components.Count > 0)
        {
            for (int i = 0; i < components.Count; i++)
            {
                LockableComponent component = components[i] as LockableComponent;
                if (ShouldDisplayPayoff(component))
                {
                    if (!m_IsScrolling)
                    {
                        StartPayoffForComponent(component);
                        break;
                    }
                }
            }
        }
    }

    private void StartPayoffForComponent(LockableComponent component)
    {
        m_LockableComponent = component;

        m_IsScrolling = true;
        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = true;
        GameServices.Instance.CameraInteractiveObjectService.AutoScrollToPosition(component.InteractiveObject.transform.position, OnScrollComplete, true);
    }

    private void OnScrollComplete()
    {
        if (m_LockableComponent != null)
        {
            m_LockableComponent.OnPayoffComplete += OnPayoffComplete;
            m_LockableComponent.Unlock();
        }
    }

    private void OnPayoffComplete()
    {
        m_PayoffsCompleted.Add(m_LockableComponent.PackName);

        GameServices.Instance.CameraInteractiveObjectService.IsCameraLocked = false;

        m_LockableComponent.OnPayoffComplete -= OnPayoffComplete;
        m_IsScrolling = false;
        m_LockableComponent = null;
    }

    /// <summary>
    /// Null components never qualify; for example IsUnlocked true with IsVisualUnlocked false
    /// qualifies, while a lock that is already visually unlocked does not.
    /// </summary>
    private static bool ShouldDisplayPayoff(LockableComponent component)
    {
        return component != null && component.IsUnlocked && !component.IsVisualUnlocked;
    }
}
