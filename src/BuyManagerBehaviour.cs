/*
 * Runs the in-app purchase flow for three coin packs and three crystal packs on Google Play
 * billing. OnEnable listens for BuyEvent. When the device is online it also starts billing and
 * attaches the billing callbacks; once billing is reported as supported, the inventory is queried
 * and an owned pack is consumed. OnBuy turns a menu product id into a SKU and starts the purchase.
 * A successful purchase is logged remotely and then consumed, and only the consume callback
 * credits the player, saves all slots and publishes BuyCompleteEvent. Escape or OnBack leaves the
 * shop, either by publishing an event or by changing scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BuyManagerBehaviour : MonoBehaviour
{
	

	private const string Coins7000 = "coins7000";
	private const string Coins25000 = "coins25000";
	private const string Coins70000 = "coins70000";
	private const string Crystals30 = "crystals30";
	private const string Crystals90 = "crystals90";
	private const string Crystals270 = "crystals270";
	
	public List<LevelChangeParameters> _levelChangeParameters;
	PlayerSettingsManagerBehaviour _settingsManager;
	PlayerSlotSettings	_playerSlotSettings;
	public AlertTextBehaviour _alertTextThanks;
	/// <summary>
	/// Maps each SKU to the (coins, crystals) credited when a purchase of that SKU is consumed. The
	/// crystal amount is added to the player's _gas.
	/// </summary>
	Dictionary<String, KeyValuePair<int, int>> _skuMapping = new Dictionary<string, KeyValuePair<int, int>>();
	/// <summary>
	/// Holds the menu product id from the last OnBuy call. It is echoed in BuyCompleteEvent when a
	/// consume finishes, whichever SKU was consumed.
	/// </summary>
	private int _wantingToBuyProductId;
	/// <summary>
	/// When set, OnBack publishes CloseBuyMenu instead of changing scene.
	/// </summary>
	public bool _onBackSendCloseEvent;
	
	public string _publicKey =
		"YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	// Use this for initialization
	public void Awake()
	{
		// Looked up once here; consumePurchaseSucceededEvent saves through it, so a
		// PlayerSettingsManagerBehaviour must be in the scene.
		_settingsManager = (PlayerSettingsManagerBehaviour) FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));
		_playerSlotSettings = UpgradeHelper.GetPlayerSlotSettings();
		
		
		// Keys must match the SKU strings passed to purchaseProduct and queryInventory. The
		// consume callback indexes this dictionary by purchase.productId, and an unknown id throws
		// KeyNotFoundException.
		_skuMapping[Coins7000] = new KeyValuePair<int, int>(7000, 0);
		_skuMapping[Coins25000] = new KeyValuePair<int, int>(25000, 0);
		_skuMapping[Coins70000] = new KeyValuePair<int, int>(70700, 0);
		_skuMapping[Crystals30] = new KeyValuePair<int, int>(0, 300);
		_skuMapping[Crystals90] = new KeyValuePair<int, int>(0, 900);
		_skuMapping[Crystals270] = new KeyValuePair<int, int>(0, 2700);
	}

	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	
	public void OnEnable()
	{
		//events
		EventAggregator.GetEvent<BuyEvent>().Subscribe(OnBuy);

		// When offline, billing is not initialised and no billing callbacks are attached; only the
		// alert is shown.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			
			// prepare market
			GoogleIAB.enableLogging( true );
			GoogleIAB.setAutoVerifySignatures( true );
			GoogleIAB.init( _publicKey );
			
			GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
			GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
			
			// The dialog stays up until billingSupportedEvent or billingNotSupportedEvent hides
			// it.
			EtceteraAndroid.showProgressDialog(Language.Get("Connecting"), Language.Get("to google"));
		} else {
			EtceteraAndroid.showAlert(Language.Get("Not connected"), Language.Get ("Please connect to the internet to start a purchase."), Language.Get ("Ok"));
		}
	}
		
	public void OnDisable()
	{
		// All handlers are removed even when OnEnable skipped adding them; removing a delegate
		// that was never added is a no-op for C# events.
		EventAggregator.GetEvent<BuyEvent>().Unsubscribe(OnBuy);
		
		// allow the billing service to unbind if needed
		GoogleIAB.unbindService();

		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	}
	
	
	
	/// <summary>
	/// on buy
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	public void OnBuy(int productId)
	{
		// Stored before the switch, so an id with no matching case still replaces the remembered
		// id.
		_wantingToBuyProductId = productId;
		// Ids 0–2 are the coin packs and 100–102 the crystal packs; any other id starts nothing.
		// Example: 101 starts Crystals90, and the consume step later adds 900 to _gas.
		switch (productId)
		{
			
		case 0:
			StartBuying(Coins7000, 7000, 0, 0);
			break;
		case 1:
			
			StartBuying(Coins25000, 25000, 0, 1);
			
			break;
		case 2:
			
			StartBuying(Coins70000, 70000, 0, 2);
			
			break;
		case 100:
			StartBuying(Crystals30, 0, 300, 3);

			break;
		case 101:
			
			StartBuying(Crystals90, 0, 900, 4);
			
			
			break;
		case 102:
			StartBuying(Crystals270, 0, 2700, 5);

			break;
			
		}
	}
	
	/// <summary>
	/// Only id reaches the billing call. The amounts actually credited come from _skuMapping in
	/// consumePurchaseSucceededEvent.
	/// </summary>
	void StartBuying(string id, int countCoins, int countCrystals, int productIndex)
	{
		LoggerManager.Info("Buy " + id);
		
			LoggerManager.Info("Calling testwise buy");
			GoogleIAB.purchaseProduct(id, "devPayloadBla");
	}
	
	
	public void Update()
	{
		// Escape, which Unity also reports for the Android back button, leaves the shop through
		// OnBack.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
			
		}
	}
	
	
	/// <summary>
	/// Back to the menu
	/// </summary>
	public void OnBack()
	{
		if (_onBackSendCloseEvent)
		{
			EventAggregator.GetEvent<CloseBuyMenu>().Publish(0);
		}
		else
		{
			// Needs a MenuManagerBehaviour in the scene. A "fromScene" entry in the shared scene
			// parameters picks the target scene; otherwise UpgradeScene is loaded.
			MenuManagerBehaviour menuManager = (MenuManagerBehaviour) FindObjectOfType(typeof(MenuManagerBehaviour));
			if (SceneChangeParameters._parameters.ContainsKey("fromScene"))
				menuManager.StartScene((string) SceneChangeParameters._parameters["fromScene"], _levelChangeParameters);
			else
				menuManager.StartScene("UpgradeScene", _levelChangeParameters);
		}
	}

	
	/// <summary>
	/// initialization finished, now we can use the billing service
	/// </summary>
	void billingSupportedEvent()
	{
		
		LoggerManager.Info( "OnBillingSupported" );
		EtceteraAndroid.hideProgressDialog();
		// Queries all six packs; the result arrives in queryInventorySucceededEvent.
		GoogleIAB.queryInventory(new string[]{ Coins7000, Coins25000, Coins70000, Crystals30, Crystals90, Crystals270 } );
	}
	
	/// <summary>
	/// billing call is not supportet by the device
	/// </summary>
	void billingNotSupportedEvent( string msg )
	{
		
		LoggerManager.Info( "OnBillingNotSupported: " + msg );
		EtceteraAndroid.hideProgressDialog();
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		LoggerManager.Info( "OnQueryInventorySucceededEvent" );
		// Consumes the first owned pack in the list. The consume callback then credits it like a
		// fresh purchase.
		if (purchases.Count > 0)
		{
			GoogleIAB.consumeProduct(purchases[0].productId);			
		}
		
	}
	
	
	void queryInventoryFailedEvent( string error )
	{
		LoggerManager.Info( "OnQueryInventoryFailed: "  + error );
	}
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		
		LoggerManager.Info( "OnPurchaseCompleteAwaitingVerificationEvent: " + purchaseData + "/" + signature );
		
		
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		
		LoggerManager.Info( "OnPurchaseSucceededEvent" );
		// Sent before consuming. LogBuyManager drops this record if an earlier log request is
		// still running.
		LogBuyManager.LogEvent(purchase.orderId, purchase.packageName, purchase.productId, purchase.purchaseTime.ToString(), purchase.signature);
		// Packs are consumed right away, and crediting waits for the consume callback.
		GoogleIAB.consumeProduct( purchase.productId );
	}
	
	void purchaseFailedEvent( string msg )
	{
		
		LoggerManager.Info( "OnPurchaseFailedEvent: " + msg );
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		LoggerManager.Info( "OnConsumePurchaseSucceededEvent" );
		
		// Example: consuming Coins25000 yields (25000, 0), which adds 25000 coins and 0 gas.
		KeyValuePair<int, int> value = _skuMapping[purchase.productId];

		_playerSlotSettings._coins += value.Key;
		_playerSlotSettings._gas += value.Value;
		
			
		_playerSlotSettings._purchases++;
		
		// A persistent flag recording that at least one purchase has completed.
		PlayerPrefs.SetInt("PURCHASE_DONE", 1);
		
		RemoteEventLogger.LogEvent("DinoDefender", "info", "Buy Coins and Crystals", _playerSlotSettings._level.ToString(), "Purchase ID: " + purchase.productId);
		
		
		// Slots are written before BuyCompleteEvent listeners run.
		_settingsManager.SaveAllSlots();
		EventAggregator.GetEvent<BuyCompleteEvent>().Publish(_wantingToBuyProductId);
		
		MonobehaviourSingleton<GlobalStatistics>.Instance().incTotalCoins(value.Key);
		MonobehaviourSingleton<GlobalStatistics>.Instance().incTotalCrystals(value.Value);
		// Coin packs report coins. Crystal packs have zero coins, so they fall through to the
		// second branch and are labelled Chemicals.
		if (value.Key > 0)
			_alertTextThanks.ShowText(Language.Get("Thank you. You received") + " " + value.Key + Language.Get("Coins"));
		else if (value.Value > 0)
			_alertTextThanks.ShowText(Language.Get("Thank you. You received") + " " + value.Value + Language.Get("Chemicals"));
	}
	
	void consumePurchaseFailedEvent( string msg )
	{
		LoggerManager.Info( "OnConsumePurchaseFailedEvent: " + msg );
	}

	
	public void OnGetFreeCoins()
	{
		Debug.Log("Showing Offers");
		TapJoyManagerBehaviour manager = (TapJoyManagerBehaviour) FindObjectOfType(typeof(TapJoyManagerBehaviour));
	}

	public void OnGetFreeCoinsVungle()
	{
		Debug.Log("Chartboost Click");
		ChartboostManager manager = (ChartboostManager) FindObjectOfType(typeof(ChartboostManager));
		// The ad plays only when a ChartboostManager exists in the scene.
		if (manager != null)
			manager.PlayAd();
	}

}
