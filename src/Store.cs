using UnityEngine;
using June.Payments;

/// <summary>
/// A product offered by the billing library, with its price as the store shows it.
/// </summary>
public class StoreItem {
	public string Identifier;
	public string CurrencySymbol;
	public string CurrentPrice;
}

/// <summary>
/// In-app purchases through the billing library. A successful purchase of the unlock-all-worlds
/// product is recorded in Settings; callers broadcast "ITEM_PURCHASE" themselves.
/// </summary>
public static class Store {

	/// <summary>
	/// The product with that id, or null when the billing library does not offer it.
	/// </summary>
	public static StoreItem GetStoreItemByIdentifier(string identifier)
	{
		Product product = PurchaseManager.Instance.GetProduct(identifier);
		if (product == null)
			return null;
		StoreItem item = new StoreItem();
		item.Identifier = product.Identifier;
		item.CurrencySymbol = product.CurrencySymbol;
		item.CurrentPrice = product.Price;
		return item;
	}

	/// <summary>
	/// Buys the item and calls back with Success, or with Failure and a message.
	/// </summary>
	public static void Purchase(StoreItem item, Callback<PurchaseStatus, string> callback)
	{
		PurchaseManager.Instance.Purchase(item.Identifier, ok =>
		{
			if (ok)
			{
				if (item.Identifier == Constants.InAppProductIds.unlockAllWorlds)
					Settings.get().UnlockAllWorlds = true;
				callback(PurchaseStatus.Success, null);
			}
			else
			{
				callback(PurchaseStatus.Failure, "Purchase of " + item.Identifier + " failed.");
			}
		});
	}
}
