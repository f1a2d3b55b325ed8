/*
 * Displays an upgradable property's coin and gas costs and its current value on a button,
 * colouring a cost with _outofmoneycolor when the player's slot settings hold less than it. Awake
 * must run first, because it caches the UIButton and registers OnPressed, and both
 * SetUpgradeProperty and OnPressed rely on that. On pointer release, OnPressed hands the property
 * to UpgradeSettingsBehaviour.OnDoRealUpgrade and then calls SetUpgradeProperty again to redraw
 * from the new balances.
 */
using UnityEngine;

public class UpgradeButtonBehaviour : MonoBehaviour {

	public UpgradablePropertyV3 _property;
		
	private UIButton		_button;
	public  SpriteText    	_costTextCoins;
	public  SpriteText    	_costTextCrystals;
	public  PackedSprite 	_coinSprite;
	public  PackedSprite    _crystalSprite;
	public 	PackedSprite	_notEnoughResourcesOverlay;
	public	SpriteText		_currentValue;
	
	private UnityEngine.Vector3 _startScale;
	private UnityEngine.Color  _normalcolor   = UnityEngine.Color.white;
	public UnityEngine.Color    	_outofmoneycolor = UnityEngine.Color.red;
		
	// Use this for initialization
	public void Awake () 
	{
		_startScale = gameObject.transform.localScale;

		_button = GetComponent<UIButton>();
		// The delegate receives every pointer event, and OnPressed acts only on release.
		_button.SetInputDelegate(OnPressed);	
		
		// Hide all the labels initially.
		_coinSprite.gameObject.SetActive(false);
		_crystalSprite.gameObject.SetActive(false);
		
		_costTextCoins.Text = string.Empty;
    	_costTextCrystals.Text = string.Empty;
	}
	
	public void SetUpgradeProperty( UpgradablePropertyV3 prop)
	{
		PlayerSlotSettings playerSettings = UpgradeHelper.GetPlayerSlotSettings();
		
		
		this._property = prop;
		// A null property disables the button, and the else branch below blanks the costs and
		// hides the icons.
		_button.controlIsEnabled = (_property != null);
		
		bool outOfMoney = false;

		if(_property != null)
		{
			_coinSprite.gameObject.SetActive(true);
			_crystalSprite.gameObject.SetActive(true);
			
			_costTextCoins.Text = prop.GetCoinCost().ToString();
			_costTextCrystals.Text = prop.GetGasCost().ToString();			
			_currentValue.Text = prop.Value.ToString();

			// A shortfall in either resource counts: with 100 coins, a coin cost of 150 marks the
			// button out of money even if there is enough gas.
			if(prop.GetCoinCost() > playerSettings._coins || prop.GetGasCost() > playerSettings._gas)
			{
				outOfMoney = true;
			}
			
			if(outOfMoney)
			{
                _notEnoughResourcesOverlay.gameObject.SetActive(true);
                _costTextCoins.SetColor(_normalcolor);
                _costTextCrystals.SetColor(_normalcolor);
                // Only one cost turns red, and when both are short the coin text takes priority.
                if (prop.GetCoinCost() > playerSettings._coins)
                {
                    _costTextCoins.SetColor(_outofmoneycolor);
                }
                else
                {
                    _costTextCrystals.SetColor(_outofmoneycolor);
                }
			}
			else
			{
                _notEnoughResourcesOverlay.gameObject.SetActive(false);
                _costTextCoins.SetColor(_normalcolor);
                _costTextCrystals.SetColor(_normalcolor);
			}
		}
		else
		{
			// Turn off the text and icons
			_costTextCoins.Text = string.Empty;
			_costTextCrystals.Text = string.Empty;
			
			_coinSprite.gameObject.SetActive(false);
			_crystalSprite.gameObject.SetActive(false);
			_notEnoughResourcesOverlay.gameObject.SetActive(false);
		}
		
	}
	
	public void OnPressed(ref POINTER_INFO ptr) 
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			UpgradeSettingsBehaviour upgradeSettings = (UpgradeSettingsBehaviour)FindObjectOfType(typeof(UpgradeSettingsBehaviour));
			upgradeSettings.OnDoRealUpgrade(_property);
			
			// Reapplying the same property re-reads the costs, the value and the player's balances
			// after the upgrade.
			SetUpgradeProperty(_property);
		}
	}
}
