using TelraTia.PackDefinitionModule;
using GardeTro;
using UnityEngine;

/// <summary>
/// This derivation is needed when the scroll needs some control over what is displayed. In this case we need to know the view of the pack
/// so we can turn back on the pack (store box) when it is not anymore hidden (because it is changing branch tags).
/// </summary>
public class BarbieStoreScrollDataItem : ScrollDataItem
{
    [SerializeField]
    protected RalvovikStoreBox m_BarbieStoreBox;

    public RalvovikStoreBox BarbieStoreBox
    {
        get { return m_BarbieStoreBox; }
    }
}
