// Stands in for the June.Payments billing library. It answers unpaid: it offers any product at a price,
// and a purchase fails unless a test's own call has set SucceedPurchases.
using System;

namespace June.Payments
{
	public class Product
	{
		public string Identifier;
		public string CurrencySymbol = "$";
		public string Price = "0.99";
	}

	public class PurchaseManager
	{
		static PurchaseManager instance;
		public static PurchaseManager Instance { get { return instance ?? (instance = new PurchaseManager()); } }

		/// <summary>Set only by a test's own call; nothing in the game sets it.</summary>
		public bool SucceedPurchases { get; set; }

		public void RequestProductData()
		{
			Console.WriteLine("[billing] request product data");
		}

		public Product GetProduct(string id)
		{
			return new Product { Identifier = id };
		}

		public void Purchase(string id, Action<bool> done)
		{
			Console.WriteLine("[billing] purchase " + id + ": " + (SucceedPurchases ? "paid" : "unpaid"));
			done(SucceedPurchases);
		}
	}
}
