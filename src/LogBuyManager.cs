/*
 * Static entry point that lazily creates one persistent LogBuyBehaviour and forwards purchase
 * records to it.
 */
using UnityEngine;

public static class LogBuyManager {
	
	private static LogBuyBehaviour _loggerObject;
	
	public static void LogEvent (string orderId, string packageName, string productId, string purchaseTime, string signature) {		

		// Unity's null check is also true once the object has been destroyed, so a destroyed
		// logger is recreated here.
		if (_loggerObject == null)
		{
			GameObject go = new GameObject("LogBuy", new []{typeof(LogBuyBehaviour)});
			// Kept across scene loads, so a scene change does not destroy the object running the
			// request coroutine.
			GameObject.DontDestroyOnLoad(go);
			_loggerObject = go.GetComponent<LogBuyBehaviour>();
		}

		_loggerObject.LogEvent(orderId, packageName, productId, purchaseTime, signature);
	}
}
