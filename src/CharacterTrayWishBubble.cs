/*
 * Specializes the wish bubble for the character tray: the four anchor transforms the base reads
 * come from serialized fields, completion is always passed to the base as a failure, and the wish
 * icon, including its children, is moved onto the UI layer after the base sets it up.
 */
using UnityEngine;
using TelraTia.Extensions;

public class CharacterTrayWishBubble : WishBubbleBase
{
    [SerializeField]
    protected Transform m_DotAnchor;
    protected override Transform DotAnchor { get { return m_DotAnchor; } }

    [SerializeField]
    protected Transform m_BubbleIdleAnchor;
    protected override Transform BubbleIdleAnchor { get { return m_BubbleIdleAnchor; } }

    [SerializeField]
    protected Transform m_BubbleShowAnchor;
    protected override Transform BubbleShowAnchor { get { return m_BubbleShowAnchor; } }

    [SerializeField]
    protected Transform m_HiddenAnchor;
    protected override Transform HiddenAnchor { get { return m_HiddenAnchor; } }

    public override void OnWishCompleted(bool success)
    {
        //Cat Bath wish visualization is handled by Room Bubble instead...
        base.OnWishCompleted(false);
    }

    protected override void SetupWishIcon(WishItemVisual iconToLoad)
    {
        base.SetupWishIcon(iconToLoad);
        m_WishIcon.gameObject.ChangeLayersRecursively("UI");
    }
}
