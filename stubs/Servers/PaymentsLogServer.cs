// Stand-in for the game's payments log server (logPayments.php, LogBuyBehaviour): action=save keeps a payment
// (orderId, packageName, productId, purchaseTime, signature) when its secretKey is the lower-case MD5 of
// orderId + productId + purchaseTime + the secret both sides share, and answers "OK"; a wrong hash, a missing
// field or an order already logged answers "ERROR".
// The host registers it: WWW.Servers["payments.example"] = new PaymentsLogServer(secret).Handle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class PaymentsLogServer {
	static readonly string[] Fields = { "orderId", "packageName", "productId", "purchaseTime", "signature" };
	readonly string _secret;
	/// <summary>The payments logged, each by field name.</summary>
	public readonly List<Dictionary<string, string>> Payments = new List<Dictionary<string, string>>();

	public PaymentsLogServer(string secret) { _secret = secret; }

	public WebResponse Handle(Uri uri, WWWForm form) {
		if (!uri.AbsolutePath.EndsWith("/logPayments.php")) return new WebResponse { Error = "404 Not Found" };
		Dictionary<string, string> q = uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)
			.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
		if (!q.TryGetValue("action", out string action) || action != "save") return new WebResponse { Text = "ERROR: unknown action" };
		if (Fields.Any(f => string.IsNullOrEmpty(q.GetValueOrDefault(f)))) return new WebResponse { Text = "ERROR: missing field" };
		byte[] md5 = MD5.HashData(Encoding.UTF8.GetBytes(q["orderId"] + q["productId"] + q["purchaseTime"] + _secret));
		if (q.GetValueOrDefault("secretKey") != Convert.ToHexString(md5).ToLowerInvariant()) return new WebResponse { Text = "ERROR: wrong hash" };
		if (Payments.Any(p => p["orderId"] == q["orderId"])) return new WebResponse { Text = "ERROR: order already logged" };
		Payments.Add(Fields.ToDictionary(f => f, f => q[f]));
		return new WebResponse { Text = "OK" };
	}
}
