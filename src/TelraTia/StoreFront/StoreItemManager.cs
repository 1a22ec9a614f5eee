using UnityEngine;

namespace TelraTia.StoreFront
{
    /// <summary>The item manager of the store's scrolling list of packs.</summary>
    public class StoreItemManager : ItemManager
    {
        [SerializeField]
        protected ScrollItemController m_ScrollItemController;
    }
}
