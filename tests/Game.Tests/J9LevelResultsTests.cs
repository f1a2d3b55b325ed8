/*
 * Covers the results scene. ShowResults writes a slot and one level's statistics, restarts, and
 * loads the statistics scene for a frame. Coin and crystal totals come from the balance calculator
 * plus 12 kill-bonus coins; the badge depends on remaining life. The slot is paid, the gift opens,
 * the services get scores when signed in, and a loss pays only kill coins. After the last level
 * the outro plays and the main menu loads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J9LevelResultsTests : LevelTest {
	static StatisticsLoaderBehaviour ShowResults(int slotLevel, int level, float life) {
		SetUpSlot(slotLevel, s => { s._coins = 10; s._gas = 1; });
		LevelStatisticsElement stats = LevelStatistics.Instance().GetLevelStatisticsElement();
		// With a start life of 100, the life value is also the percentage shown, such as 60 giving
		// "60%".
		stats._level = level; stats._kills = 6; stats._kills_bonus_coins = 12; stats._life = life; stats._startlife = 100; stats._hasKilledSomething = true;
		// The statistics are saved before the restart so the new scene reads them back.
		LevelStatistics.Instance().SaveStatistics();
		Restart();
		LevelScene.Register();
		Application.LoadLevel("StatisticsScene");
		Host.Step();
		return Object.FindObjectOfType<StatisticsLoaderBehaviour>();
	}

	[Fact]
	public void J9_ResultsAreShownAddedToTheSlotAndTheGiftIsOpened() {
		PlayGameServices.SignedIn = true;
		FB.IsLoggedIn = true;
		StatisticsLoaderBehaviour s = ShowResults(3, 2, 60);
		// Level and life bonuses for level 2 at 60 life, plus the 12 kill-bonus coins.
		int coins = BalanceCalculator.calcBonusCoinsLevel(2, 60, false) + BalanceCalculator.calcBonusCoinsLife(60, 2) + 12;
		int crystals = BalanceCalculator.calcBonusCrystalsLevel(2, 60, false, true) + BalanceCalculator.calcBonusCrystalsLife(60);
		Assert.Equal("6", s._kills_text.Text);
		Assert.Equal("2", s._level_text.Text);
		Assert.Equal("60%", s._life_text.Text);
		Assert.Equal("" + coins, s._total_coins_text.Text);
		Assert.Equal("" + crystals, s._total_crystals_text.Text);
		Assert.Equal(Language.Get("successdamagetaken"), s._successText.Text);
		// At 60% no badge animation plays.
		Assert.Null(s._badgeSuccess.GetCurAnim());
		Assert.Equal(10 + coins, Slot._coins);
		// The slot's coins and crystals are the starting 10 and 1 plus the totals.
		Assert.Equal(1 + crystals, Slot._gas);
		Assert.Equal("open", s._giftbox.GetCurAnim().name);
		// Opening the gift leaves 2 or 3 mines in PlayerPrefs.
		Assert.InRange(PlayerPrefs.GetInt(StatisticsLoaderBehaviour.EXTRA_MINES_0), 2, 3);
		Assert.NotEmpty(PlayGameServices.Increments);
		Assert.NotEmpty(PlayGameServices.Scores);
		// The Facebook score posted is the level, 2.
		Assert.Contains(FB.Scores, kv => kv.Value == 2);
		s._rewardContinue.Tap();
		Host.Step();
		Assert.Equal("levelmap", Application.loadedLevelName);
	}

	[Fact]
	public void TheBadgeIsSilverAbove70AndGoldAbove90PercentOfTheStartLife() {
		// 80 of 100 gives silver and 95 gives gold.
		Assert.Equal("silver", ShowResults(3, 2, 80)._badgeSuccess.GetCurAnim().name);
		Restart();
		Assert.Equal("gold", ShowResults(3, 2, 95)._badgeSuccess.GetCurAnim().name);
	}

	[Fact]
	public void ALostLevelPaysNothingAndTheLastLevelPlaysTheOutro() {
		StatisticsLoaderBehaviour s = ShowResults(2, 2, 0);
		Assert.Equal("0", s._total_crystals_text.Text);
		// At 0 life only the 12 kill-bonus coins are paid and no crystals.
		Assert.Equal("12", s._total_coins_text.Text);
		// The success text is false here, so it is null or destroyed.
		Assert.False(s._successText);
		Assert.Empty(PlayGameServices.Increments);

		Restart();
		// The last level plays its outro movie, and the next frame loads the main menu.
		ShowResults(GoogleLevelManager.GetLevelSettings()._levelSettings.Count, 5, 50);
		Assert.Equal("02_Outro.mp4", EtceteraAndroid.Movies.Single());
		Host.Step();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}
}
