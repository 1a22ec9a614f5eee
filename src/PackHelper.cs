/*
 * Dispatches store purchase events to callbacks registered per pack ID. Initialize subscribes to
 * Store.PurchaseSucceeded. Each success runs the callbacks for the product's ID and then for each
 * child product's ID, passing the matched ID to every callback. Each ID has its own callback list,
 * created on first registration and kept even after it empties.
 */
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using System;
using System.Collections.Generic;

public class PackHelper : Singleton<PackHelper>
{
	private Dictionary<string, List<Action<string>>> m_PackDelegateMap = new Dictionary<string, List<Action<string>>>();

	~PackHelper()
	{
		// Unsubscribes only while a Store instance still exists. Being a finalizer, this runs at
		// garbage collection rather than at a fixed point.
		if(!SingletonComponent<Store>.IsInstanceNull)
		{
			Store.PurchaseSucceeded -= OnPurchaseSucceeded;
		}
	}

	protected override void Initialize()
	{
		base.Initialize();

		Store.PurchaseSucceeded += OnPurchaseSucceeded;
	}

	public void RegisterPackPurchased(string packName, Action<string> callback)
	{
		if(!string.IsNullOrEmpty(packName))
		{
			if(!m_PackDelegateMap.ContainsKey(packName))
			{
				m_PackDelegateMap[packName] = new List<Action<string>>();
			}
			// a duplicate may result from player entering and exiting a store more than once
			// be careful
			if(callback != null && !m_PackDelegateMap[packName].Contains(callback))
			{
				m_PackDelegateMap[packName].Add(callback);
			}
		}
	}

	public void UnregisterPackPurchased(string packName, Action<string> callback)
	{
		// Unknown pack IDs and callbacks that were never registered are ignored.
		if(!string.IsNullOrEmpty(packName) && m_PackDelegateMap != null && m_PackDelegateMap.ContainsKey(packName) && m_PackDelegateMap[packName] != null && callback != null)
		{
			m_PackDelegateMap[packName].Remove(callback);
		}
	}

    private void OnPurchaseSucceeded(StoreProduct product)
    {
		if(product != null)
		{
			string productName = product.ID;

			CallPackActions(productName);

			// Bundle purchases also fire the callbacks registered for each contained product ID.
			foreach(StoreProduct childProduct in product.ChildProducts)
			{
				CallPackActions(childProduct.ID);
			}
		}
	}

	private void CallPackActions(string productName)
	{
		if(!string.IsNullOrEmpty(productName) && m_PackDelegateMap.ContainsKey(productName))
		{
			List<Action<string>> delegateListForName = m_PackDelegateMap[productName];
			if(delegateListForName != null)
			{
				// Callbacks run in registration order, each receiving the ID it was registered
				// under.
				for(int i=0; i<delegateListForName.Count; ++i)
				{
					Action<string> callback = delegateListForName[i];
					if(callback != null)
					{
						callback(productName);
					}
				}
			}
		}
	}
};
