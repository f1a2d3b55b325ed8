// Stand-in for Prime31 Google In-App Billing (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo):
// a billing service that answers every purchase UNPAID. PaidAnswer and Owned are internal: only the tests (InternalsVisibleTo) may set them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

public class GooglePurchase {
	public string orderId;
	public string packageName;
	public string productId;
	public long purchaseTime;
	public string signature;
}

public class GoogleSkuInfo {
	public string productId;
}

public static class GoogleIABManager {
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB {
	/// <summary>For tests only: decides whether a purchase of this product is paid. Null (the default): never.</summary>
	internal static Func<string, bool> PaidAnswer;
	public static bool Bound { get; private set; }
	/// <summary>Paid purchases not consumed yet, and those consumed.</summary>
	internal static readonly List<GooglePurchase> Owned = new List<GooglePurchase>(), Consumed = new List<GooglePurchase>();
	static int _orders;

	/// <summary>A fresh device: nothing owned, no paid answers.</summary>
	public static void Reset() {
		PaidAnswer = null;
		Bound = false;
		Owned.Clear();
		Consumed.Clear();
	}

	public static void enableLogging(bool shouldEnable) { }
	public static void setAutoVerifySignatures(bool shouldVerify) { }
	/// <summary>The service binds and reports billing supported on the next frame.</summary>
	public static void init(string publicKey) {
		Bound = true;
		Prime31.NextFrame.Run(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}
	public static void unbindService() { Bound = false; }
	public static void queryInventory(string[] skus) {
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(Owned.ToList(), skus.Select(s => new GoogleSkuInfo { productId = s }).ToList());
	}
	public static void purchaseProduct(string sku, string developerPayload) {
		if (PaidAnswer == null || !PaidAnswer(sku)) {
			GoogleIABManager.purchaseFailedEvent?.Invoke("Purchase of " + sku + " not paid");
			return;
		}
		var p = new GooglePurchase { orderId = "GPA." + ++_orders, packageName = "com.example.game", productId = sku, purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
		p.signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(p.orderId + sku + p.purchaseTime + developerPayload)));
		Owned.Add(p);
		GoogleIABManager.purchaseSucceededEvent?.Invoke(p);
	}
	public static void consumeProduct(string sku) {
		GooglePurchase p = Owned.FirstOrDefault(o => o.productId == sku);
		if (p == null) {
			GoogleIABManager.consumePurchaseFailedEvent?.Invoke("Item not owned: " + sku);
			return;
		}
		Owned.Remove(p);
		Consumed.Add(p);
		GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(p);
	}
}
