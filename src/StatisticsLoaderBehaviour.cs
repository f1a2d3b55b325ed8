/*
 * Drives the post-level results screen. On start it reads the finished level's statistics, fills
 * the labels, credits the earned coins and crystals to the current save slot, and then opens a
 * random gift of extra mines, poison and traps for the next level. The same pass posts the level
 * number to Facebook when logged in and pushes achievements and leaderboard totals to Google Play
 * Game Services when signed in. When the player's level is a multiple of the level count, Start
 * itself calls OnRewardContinue to load the main menu and plays the outro video.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StatisticsLoaderBehaviour : MonoBehaviour {
			
	public SpriteText _kills_bonus_coins_text;
	public SpriteText _kills_text;
	public SpriteText _level_bonus_coins_text;
	public SpriteText _level_bonus_crystals_text;
	public SpriteText _level_text;
	public SpriteText _life_bonus_coins_text;
	public SpriteText _life_bonus_crystals_text;
	public SpriteText _life_text;
	public SpriteText _total_coins_text;
	public SpriteText _total_crystals_text;
	private int _totalCoins;
	private int _totalCrystals;
	
	public PackedSprite _badgeSuccess;
	public GameObject _explosionParticles;
	public Transform _statisticsAssets, _rewardAssets;
	
	public PackedSprite _giftbox;
	public SpriteText _rewardText;
	
	public UIButton _rewardContinue, _levelContinue, _randomReward;
	
	public SpriteText _clickToOpenText, _continueButtonText, _continueButtonText2, _successText;

	private LevelStatisticsElement _statisticsElem;

	/// <summary>
	/// PlayerPrefs keys for gift-box rewards, with one set of mines, poison and traps for each save
	/// slot 0, 1 and 2. OnContinueClick writes the set that matches the current slot.
	/// </summary>
	public static string EXTRA_MINES_0 = "EXTRA_MINES_0";
	public static string EXTRA_POISON_0 = "EXTRA_POISON_0";
	public static string EXTRA_TRAPS_0 = "EXTRA_TRAPS_0";
	public static string EXTRA_MINES_1 = "EXTRA_MINES_1";
	public static string EXTRA_POISON_1 = "EXTRA_POISON_1";
	public static string EXTRA_TRAPS_1 = "EXTRA_TRAPS_1";
	public static string EXTRA_MINES_2 = "EXTRA_MINES_2";
	public static string EXTRA_POISON_2 = "EXTRA_POISON_2";
	public static string EXTRA_TRAPS_2 = "EXTRA_TRAPS_2";
	
	void Start ()
	{
		// FillTexts must run first. It loads _statisticsElem, which PostSuccessFB reads, and it
		// also saves the rewards and opens the gift box.
		FillTexts();
		PostSuccessFB();
		
		if(IsEndGame())
		{
			OnRewardContinue();
			Debug.Log("playing endgame vid");
			EtceteraAndroid.playMovie("02_Outro.mp4", 0, false, EtceteraAndroid.ScalingMode.ScaleAspectFit, true);
		}
	}
	
	/// <summary>
	/// Initialises Facebook, asks FBInitGlobal to ensure a login, then posts again. _statisticsElem
	/// must already have been filled by Start.
	/// </summary>
	public void testFBPostSuccess()
	{
		FBInitGlobal.CallFBInit();
	
		FBInitGlobal.EnsureFbLoggedin(string.Empty);
		PostSuccessFB();
	}

	void PostSuccessFB()
	{
		// Posts the level number as the score to the Graph API /me/scores endpoint. When not
		// logged in, nothing is sent and no retry is scheduled; the callback only logs the
		// response text.
		if(FB.IsLoggedIn)
		{
			Debug.Log("posting success level: " + _statisticsElem._level);
			var data = new Dictionary<string,string>() { { "score", _statisticsElem._level+"" } };
			FB.API("/me/scores", Facebook.HttpMethod.POST, delegate(FBResult r) {
				Util.Log("Result: " + r.Text);
			}, data);
		}
	}
	
	private void FillTexts()
	{
		_statisticsElem = LevelStatistics.Instance().GetLevelStatisticsElement();
		Debug.Log("should fill levelStat Texts now for level: " + _statisticsElem._level + "" + _statisticsElem._kills);
		
		_giftbox.PlayAnim("closed");
		
		_kills_text.Text = "" + _statisticsElem._kills;
		_level_text.Text = "" + _statisticsElem._level;
		// The percent is life over starting life, scaled to 100 and truncated by the int cast; for
		// example, a ratio of 0.925 becomes 92.5 and then 92%.
		_life_text.Text = "" + (int)((_statisticsElem._life / _statisticsElem._startlife) * 100) + "%";
		
		_kills_bonus_coins_text.Text = "" + _statisticsElem._kills_bonus_coins;
		_level_bonus_coins_text.Text = "" + BalanceCalculator.calcBonusCoinsLevel(_statisticsElem._level, _statisticsElem._life, LevelLoadHelper._playPreviousLevel);
		_level_bonus_crystals_text.Text = "" + BalanceCalculator.calcBonusCrystalsLevel(_statisticsElem._level, _statisticsElem._life, LevelLoadHelper._playPreviousLevel, _statisticsElem._hasKilledSomething);
		_life_bonus_coins_text.Text = "" + BalanceCalculator.calcBonusCoinsLife(_statisticsElem._life, _statisticsElem._level);
		_life_bonus_crystals_text.Text = "" + BalanceCalculator.calcBonusCrystalsLife(_statisticsElem._life);
		
		// Coins are level bonus plus life bonus plus kill bonus, and crystals are level bonus plus
		// life bonus, using the same calls shown on the individual labels; for example, 20 + 15 +
		// 30 gives 65 coins.
		_totalCoins = BalanceCalculator.calcBonusCoinsLevel(_statisticsElem._level, _statisticsElem._life, LevelLoadHelper._playPreviousLevel) + BalanceCalculator.calcBonusCoinsLife(_statisticsElem._life, _statisticsElem._level) + _statisticsElem._kills_bonus_coins;
		_total_coins_text.Text = "" + _totalCoins;
		
		_totalCrystals = BalanceCalculator.calcBonusCrystalsLevel(_statisticsElem._level, _statisticsElem._life, LevelLoadHelper._playPreviousLevel, _statisticsElem._hasKilledSomething) + BalanceCalculator.calcBonusCrystalsLife(_statisticsElem._life);
		_total_crystals_text.Text = "" + _totalCrystals;

		_clickToOpenText.Text = Language.Get("Click to open");
		_continueButtonText.Text = Language.Get("Continue");
		_continueButtonText2.Text = Language.Get("Continue");

		int lifePercent = (int)((_statisticsElem._life / _statisticsElem._startlife) * 100);
		// Thresholds are checked from the top, so the first one met wins: 92 gives
		// successverygood, 60 gives successdamagetaken, and anything under 15 gives
		// successalmostdead.
		if(lifePercent >= 99)
			_successText.Text = Language.Get("successperfect");		
		else if(lifePercent >= 90)
			_successText.Text = Language.Get("successverygood");		
		else if(lifePercent >= 70)
			_successText.Text = Language.Get("successwelldone");		
		else if(lifePercent >= 50)
			_successText.Text = Language.Get("successdamagetaken");		
		else if(lifePercent >= 15)
			_successText.Text = Language.Get("successnarrowescape");		
		else
			_successText.Text = Language.Get("successalmostdead");		

		// At zero or negative life, the SpriteText component of the success label is destroyed.
		if(lifePercent <= 0)
			Destroy(_successText);

		// Crystals go to the slot's _gas field. Both totals are saved in one SaveSlot call, which
		// runs once per results screen because only Start calls FillTexts.
		UpgradeHelper.GetPlayerSlotSettings()._gas += _totalCrystals;
		UpgradeHelper.GetPlayerSlotSettings()._coins += _totalCoins;
		UpgradeHelper.SaveSlot();
		
		// ShowSuccess ends by calling OnContinueClick, so the gift box opens and its rewards are
		// stored without any player input.
		ShowSuccess(_badgeSuccess);
		
		GAStatisticsElement(_statisticsElem);
		GPGSaveLevel(_statisticsElem, _totalCoins, _totalCrystals);
	}
	
	protected void ShowSuccess(PackedSprite badgeSuccess)
	{
		// The checks do not use else. Above 0.9, the silver animation starts and is then replaced
		// by gold, which also spawns particles offset by -5 on z.
		if(_statisticsElem._life / _statisticsElem._startlife > .7f)
		{
			badgeSuccess.PlayAnim("silver");
		}
		if(_statisticsElem._life / _statisticsElem._startlife > .9f)
		{
			badgeSuccess.PlayAnim("gold");
			Instantiate(_explosionParticles, badgeSuccess.transform.position - new Vector3(0,0,5), Quaternion.identity);	
		}
		if(_statisticsElem._life <= 0)
		{
			_badgeSuccess.Delete();
			GameObject.Destroy(_badgeSuccess);
		}		
		OnContinueClick();
	}
	
	private bool IsEndGame()
	{
		// The end game falls on every multiple of the level count: with 10 levels, levels 10 and
		// 20 qualify, and so does level 0, since 0 % 10 is 0. A level count of zero throws
		// DivideByZeroException.
		int levelcount = GoogleLevelManager.GetLevelSettings()._levelSettings.Count;
		if(UpgradeHelper.GetPlayerSlotSettings()._level % levelcount == 0)
			return true;
		
		return false;
	}
	
	public void OnRewardContinue()
	{ 
		// Both branches show the loading indicator before the load. The end game returns to the
		// main menu; any other level goes to the level map.
		if(IsEndGame())
		{
			LoadingIndicatorHelper.ShowIndicator(string.Empty,"Loading...");
			Application.LoadLevel("MainMenuScene");
		}
		else
		{
			LoadingIndicatorHelper.ShowIndicator(string.Empty,"Loading...");
			Application.LoadLevel("levelmap");
		}
	}
	
	public void OnContinueClick()
	{
		_randomReward.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		_rewardContinue.Hide(false);
		
		_giftbox.PlayAnim("open");
		Instantiate(_explosionParticles, _giftbox.transform.position - new Vector3(0,0,5), Quaternion.identity);	
		
		// Random.Range with ints excludes its upper bound, so mines roll 1 to 3 and poison and
		// traps roll 0 to 3. A roll of 1 for mines or traps is raised to 2, leaving mines at 2 or
		// 3 and traps at 0, 2 or 3, while poison keeps its roll.
		int minesWon = UnityEngine.Random.Range(1,4);
		int poisonWon = UnityEngine.Random.Range(0,4);
		int trapsWon = UnityEngine.Random.Range(0,4);
		
		if(minesWon == 1) // only give extra, if player has to purchase with money
			minesWon = 2;
		if(trapsWon == 1) // only give extra, if player has to purchase with money
			trapsWon = 2;	
		
		int currentSlot = UpgradeHelper.GetPlayerSlotSettings()._slotNr;
		// Only slots 0, 1 and 2 have keys; any other slot number stores no reward.
		if(currentSlot == 0)
		{
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0, minesWon);
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_POISON_0, poisonWon);
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_0, trapsWon);
		}
		else if(currentSlot == 1)
		{
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_1, minesWon);
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_POISON_1, poisonWon);
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_1, trapsWon);
		}
		else if(currentSlot == 2)
		{
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_MINES_2, minesWon);
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_POISON_2, poisonWon);
			PlayerPrefs.SetInt(StatisticsLoaderBehaviour.EXTRA_TRAPS_2, trapsWon);
		}
		
		// The text names mines and traps only; the poison count is stored but not shown.
		_rewardText.Text = Language.Get("You gained") 
					+ " \n" 
					+ minesWon 
					+ " " 
					+ Language.Get ("mines") 
					+ ", " 
					+ trapsWon 
					+ " " 
					+ Language.Get ("traps") 
					+ " \n" 
					+ Language.Get ("for the next level!");
	}
	
	private void GAStatisticsElement (LevelStatisticsElement elem)
	{
		Debug.Log("should fill levelStat Texts now for level: " + _statisticsElem._level);

		float killedSomething = 0;
		if(elem._hasKilledSomething)
			killedSomething = 1;
		
		float previous = 0;
		if(LevelLoadHelper._playPreviousLevel)
			previous = 1;

	}
	
	private void GPGSaveLevel(LevelStatisticsElement elem, int lvlCoins, int lvlChemicals)
	{
		int winCount = 0;
		int lossCount = 0;
			
		// Win or loss is set before the sign-in check, by whether the level ended with life above
		// zero.
		if(_statisticsElem._life > 0)
			winCount = 1;
		else
			lossCount = 1;
		
		if(!PlayGameServices.isSignedIn())
			return;
		
		// Per-level counts go to the incremental achievements, and then the cumulative
		// GlobalStatistics totals go to the leaderboards.
		GPGLevelBehaviour.PushLevelSuccess(elem._kills, elem._killsBosses, elem._bullets, elem._crit, elem._specials, winCount, lossCount, lvlCoins, lvlChemicals);

		StatisticsElement glob = GlobalStatistics.Instance().GetStatisticsElement();
		
		GPGLevelBehaviour.PushLeaderboardSuccess(glob.enemiesKilled, glob.bossesKilled, glob.gunFired, glob.critHits, glob.specialsUsed, glob.levelsSucceeded, glob.levelsFailed, glob.totalCoins, glob.totalCrystals);
	}
}
