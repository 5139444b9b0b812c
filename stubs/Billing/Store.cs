// Stand-in for the in-app billing plug-in: unpaid by default (every purchase fails, its dialog written to standard error); only a test's own call sets Paid, then a purchase gives a receipt.
using System;
using UnityEngine;

namespace Billing
{
	public static class Store
	{
		public static bool Paid;

		public static void Init()
		{
		}

		public static void Purchase(string productId, Action<Receipt> onPaid, Action<string> onFail)
		{
			if (!Paid)
			{
				// The store's own dialog tells the player; here it goes to standard error, as the other device dialogs do.
				Console.Error.WriteLine("[store] The purchase of " + productId + " was not paid.");
				Engine.Post(() => onFail("The purchase of " + productId + " was not paid."));
				return;
			}
			PaidReceipt receipt = new PaidReceipt();
			receipt.ProductId = productId;
			receipt.TransactionId = Guid.NewGuid().ToString();
			receipt.PurchaseDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			receipt.Receipt = "{\"productId\":\"" + productId + "\",\"transactionId\":\"" + receipt.TransactionId + "\"}";
			receipt.RawData = receipt.Receipt;
			Engine.Post(() => onPaid(receipt));
		}

		class PaidReceipt : Receipt
		{
			public string ProductId { get; set; }
			public string TransactionId { get; set; }
			public string PurchaseDate { get; set; }
			public string Receipt { get; set; }
			public string RawData { get; set; }
		}
	}

	// An interface, not a class: a class cannot hold a member named like itself (CS0542), an interface can.
	public interface Receipt
	{
		string ProductId { get; }
		string TransactionId { get; }
		string PurchaseDate { get; }
		string Receipt { get; }
		string RawData { get; }
	}
}
