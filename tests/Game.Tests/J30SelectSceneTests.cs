/*
 * Checks the save-slot menu and the select scene. Tapping the third savegame button loads
 * SelectScene with playerSlot 2, and Start loads testscene. Selections stored for slot 2
 * beforehand must survive, a selected car key for slot 2 must exist afterwards, and slot 0 gets no
 * selected level key.
 */
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;

public class J30SelectSceneTests : GameTest {
	[Fact]
	public void J30_ChosenSaveIndexKeepsItsSelectionsAndStartLoadsTheLevel() {
		PlayerPrefs.SetInt("_selectedLevel2", 7);
		PlayerPrefs.SetInt("_selectedSpecialPower2", 3);
		UIButton slot2 = null, start = null;
		Host.Scenes["SelectScene"] = () => {
			var select = new GameObject("Select").AddComponent<SelectBehaviour>();
			start = Button<UIButton>(select, "Start", select, "OnStart");
		};
		// An empty scene, so Start has something to load.
		Host.Scenes["testscene"] = () => { };
		Host.Build(() => {
			var menu = new GameObject("Menu").AddComponent<MenuBehaviour>();
			for (int i = 0; i < 3; i++) {
				var b = Button<UIButton>(menu, "Savegame" + i, menu, "OnLoadSavegame" + i);
				if (i == 2) slot2 = b;
			}
		});
		Host.Step();

		slot2.Tap();
		Assert.Equal("SelectScene", Application.loadedLevelName);
		Assert.Equal("2", SceneChangeParameters._parameters["playerSlot"]);
		Host.Step();
		start.Tap();
		Assert.Equal("testscene", Application.loadedLevelName);
		Assert.Equal(7, PlayerPrefs.GetInt("_selectedLevel2"));
		Assert.Equal(3, PlayerPrefs.GetInt("_selectedSpecialPower2"));
		Assert.True(PlayerPrefs.HasKey("_selectedCar2"));
		Assert.False(PlayerPrefs.HasKey("_selectedLevel0"));
	}
}
