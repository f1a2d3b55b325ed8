/*
 * Sends a purchase record to a remote endpoint as a GET request carrying an MD5 digest. LogEvent
 * starts the request coroutine only when none is running, so records passed in during a request
 * are dropped, not queued.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;


public class LogBuyBehaviour : MonoBehaviour {
	
	const string EventUrl = "http://payments.example/dinodefender/logPayments.php";
	/// <summary>
	/// True from LogEvent until the coroutine ends, on success or on error.
	/// </summary>
	bool _logging = false;
	
	public void LogEvent(string orderId, string packageName, string productId, string purchaseTime, string signature)
	{	
		if (!_logging)
		{
			_logging = true;
			StartCoroutine(InternalLogEvent(orderId, packageName, productId, purchaseTime, signature));
		}
	}
	
	
	IEnumerator InternalLogEvent(string orderId, string packageName, string productId, string purchaseTime, string signature)
	{	
		
		string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
		// The digest covers orderId, productId, purchaseTime and the shared key, in that order.
		// Only the lowercased digest is sent, in the secretKey parameter.
		string hash = PlayerSettingsManagerBehaviour.CalculateMD5 (orderId + productId + purchaseTime + secretKey);
		hash = hash.ToLower ();
		
		
		string requestAdUrl = EventUrl;
		// Each value is URL-escaped before it is appended.
		requestAdUrl += "?orderId=" + WWW.EscapeURL(orderId);
		requestAdUrl += "&packageName=" + WWW.EscapeURL(packageName);
		requestAdUrl += "&productId=" + WWW.EscapeURL(productId);
		requestAdUrl += "&purchaseTime=" + WWW.EscapeURL(purchaseTime);
		requestAdUrl += "&signature=" + WWW.EscapeURL(signature);
		requestAdUrl += "&action=save";
		requestAdUrl += "&secretKey=" + WWW.EscapeURL(hash);

		WWW hs_get = new WWW(requestAdUrl);
		
		// Polls every 0.2 seconds until the request completes.
		while (!hs_get.isDone) {	
			yield return new WaitForSeconds(0.2f);		
		}
		
		if (hs_get.error != null) {
			Debug.LogWarning("Error logging");
		} else {
			Debug.Log(hs_get.text);
			Debug.Log("Logging done");
		}
		
		_logging = false;
	}
}
