/*
 * Wraps a system loading screen prefab that is created on first show under an anchor. All show and
 * hide calls are forwarded to it, with this object's OnShown and OnHidden as the callbacks. After
 * each hide, the instance is destroyed and unused assets are unloaded. The exception is when the
 * tier system rates the system loading screen feature HIGH: the instance is then kept and reused
 * on the next show.
 */
using UnityEngine;
using TelraTia.Extensions;
using Pelsavia.LifeEvents;

public class BDHIntermediateLoadingScreen : LoadingScreen {
    protected const string LOADING_SCREEN_RESOURCE_PATH = "Prefabs/SystemLoadingScreen/LoadingScreen";

    [SerializeField]
    [Header("BDHIntermediateLoadingScreen - Parameters")]
    protected Transform m_LoadingScreenAnchor;

    protected LoadingScreen m_LoadedLoadingScreen = null;

    public override bool IsBusy {
        get {
            // The busy state comes only from the loaded screen, so it is false whenever none is
            // loaded.
            return m_LoadedLoadingScreen != null && m_LoadedLoadingScreen.IsBusy;
        }

        set {
            base.IsBusy = value;
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        UnloadLoadingScreen();
    }

    #region ShowHide
    protected override void StartShowSequence() {
        TryLoadLoadingScreen();

        if (m_LoadedLoadingScreen != null) {
            m_LoadedLoadingScreen.Show(OnShown, m_FlowParameters);
        }
    }

    protected override void StartHideSequence() {
        if (m_LoadedLoadingScreen != null) {
            // With no loaded screen, OnHidden is not triggered from here.
            m_LoadedLoadingScreen.Hide(OnHidden);
        }
    }

    protected override void OnHidden() {
        base.OnHidden();

        BDHTierSystemService.eFeatureStatus systemLoadingStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.SYSTEM_LOADING_SCREEN);
        if (systemLoadingStatus != BDHTierSystemService.eFeatureStatus.HIGH) {
            UnloadLoadingScreen();
        }
    }
    #endregion

    protected void TryLoadLoadingScreen() {
        // The null check is what lets a screen kept after a HIGH-tier hide be reused instead of
        // created again.
        if (m_LoadedLoadingScreen == null) {
            m_LoadedLoadingScreen = Instantiate(Resources.Load<LoadingScreen>(LOADING_SCREEN_RESOURCE_PATH));
            m_LoadedLoadingScreen.transform.parent = m_LoadingScreenAnchor;
            m_LoadedLoadingScreen.transform.ResetLocalValues();
        }
    }

    protected void UnloadLoadingScreen() {
        if (m_LoadedLoadingScreen != null) {
            Destroy(m_LoadedLoadingScreen.gameObject);
            m_LoadedLoadingScreen = null;
            Resources.UnloadUnusedAssets();
        }
    }
}
