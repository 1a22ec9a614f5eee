/*
 * Makes a wardrobe's tap depend on the state of its secret drawer. If the wardrobe is closed or
 * closing, or the drawer is closed, the tap goes straight to the base toggle. Otherwise the drawer
 * is tapped if it is open or opening, and the wardrobe's own toggle waits for the drawer's
 * m_OnClosed event. That wait is cancelled if the drawer starts opening. Opening and closing the
 * wardrobe also turn interaction with the drawer's object on and off.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WardrobeTapRotateOpenComponent : TapRotateOpenComponent
{
    [SerializeField] protected TapRotateOpenComponent m_SecretDrawerTapRotateOpenComponent = null;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_SecretDrawerTapRotateOpenComponent = null;
    }

    public override void OnTapped()
    {
        if (m_OpenComponentState == eOpenComponentState.CLOSED || m_OpenComponentState == eOpenComponentState.CLOSING || m_SecretDrawerTapRotateOpenComponent.OpenComponentState == eOpenComponentState.CLOSED)
        {
            base.OnTapped();
        }
        else
        {
            // Handlers are removed before being added so repeated taps leave exactly one
            // subscription of each.
            if (m_SecretDrawerTapRotateOpenComponent.OpenComponentState != eOpenComponentState.CLOSED)
            {
                m_SecretDrawerTapRotateOpenComponent.m_OnClosed -= OnSecretDrawerClosed;
                m_SecretDrawerTapRotateOpenComponent.m_OnOpenStarted -= OnSecretDrawerStartOpen;
                m_SecretDrawerTapRotateOpenComponent.m_OnClosed += OnSecretDrawerClosed;
                m_SecretDrawerTapRotateOpenComponent.m_OnOpenStarted += OnSecretDrawerStartOpen;
            }

            // An open or opening drawer is tapped; a drawer already closing is only waited on.
            if (m_SecretDrawerTapRotateOpenComponent.OpenComponentState == eOpenComponentState.OPENED || m_SecretDrawerTapRotateOpenComponent.OpenComponentState == eOpenComponentState.OPENING)
            {
                m_SecretDrawerTapRotateOpenComponent.OnTapped();
            }
        }
    }

    protected void OnSecretDrawerClosed()
    {
        // One-shot: both handlers are removed, then the wardrobe's deferred toggle runs now that
        // the drawer is shut.
        m_SecretDrawerTapRotateOpenComponent.m_OnClosed -= OnSecretDrawerClosed;
        m_SecretDrawerTapRotateOpenComponent.m_OnOpenStarted -= OnSecretDrawerStartOpen;

        base.OnTapped();
    }

    protected void OnSecretDrawerStartOpen()
    {
        // The drawer began opening again, so the pending wardrobe toggle is dropped without
        // running.
        m_SecretDrawerTapRotateOpenComponent.m_OnClosed -= OnSecretDrawerClosed;
        m_SecretDrawerTapRotateOpenComponent.m_OnOpenStarted -= OnSecretDrawerStartOpen;
    }

    protected override void Close(bool snap)
    {
        base.Close(snap);

        // Closing the wardrobe blocks interaction with the drawer; Open below turns it back on.
        // Both skip a drawer with no interactive object.
        if (m_SecretDrawerTapRotateOpenComponent.InteractiveObject != null)
        {
            m_SecretDrawerTapRotateOpenComponent.InteractiveObject.IsInteractable = false;
        }
    }

    protected override void Open(bool snap)
    {
        base.Open(snap);

        if (m_SecretDrawerTapRotateOpenComponent.InteractiveObject != null)
        {
            m_SecretDrawerTapRotateOpenComponent.InteractiveObject.IsInteractable = true;
        }
    }
}
