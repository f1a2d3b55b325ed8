/*
 * Tests the trophy screen and the award count on the level map. Statistics saves the global
 * statistics under the key the game reads, and the awards follow from those values. The main test
 * builds the trophy screen with its element, particle and overlay prefabs and pages through the
 * trophies with the arrow buttons. It then checks the text sent by the share dialog and the
 * "achieved/total" text that MapAwardsText reads after building the level map's texts for one
 * frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;

public class J19TrophiesTests : GameTest {
	/// <summary>
	/// Every GameObject has a Transform, so searching for Transforms finds the objects and allows
	/// duplicate names, which GameObject.Find would return only once.
	/// </summary>
	internal static List<GameObject> Named(string name) {
		return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToList();
	}

	/// <summary>Stores the global statistics as the game keeps them.</summary>
	internal static void Statistics(string json) { PlayerPrefs.SetString("DINODEFGLOBALSTATISTICS", json); }

	/// <summary>
	/// The map's settings manager and texts behaviour share one object; one frame lets the texts
	/// behaviour fill in _awards.
	/// </summary>
	static SpriteText MapAwardsText() {
		SpriteText awards = null;
		Host.Build(() => {
			var map = new GameObject("LevelMap");
			map.AddComponent<PlayerSettingsManagerBehaviour>();
			var texts = map.AddComponent<LevelMapTextsBehaviour>();
			texts._level = Child<SpriteText>(map.transform, "Level");
			awards = texts._awards = Child<SpriteText>(map.transform, "Awards");
		});
		Host.Step();
		return awards;
	}

	[Fact]
	public void J19_TrophyPagesShareTextAndMapCount() {
		// 500 kills reach the first two kill trophies but not the third, whose line reads
		// "(500/1000)".
		Statistics("{\"enemiesKilled\":500,\"bossesKilled\":5}");
		UIButton left = null, right = null, share = null;
		Host.Scenes["MainMenuScene"] = () => { };
		Host.Build(() => {
			var root = new GameObject("Honor");
			var honor = root.AddComponent<HonorBehaviour>();
			root.AddComponent<HonorShareDataBehaviour>();
			// The screen instantiates the prefabs, so the elements it shows are found by their
			// "(Clone)" names.
			GameObject element = honor._honorElement = Host.Prefab("HonorElement");
			foreach (string n in new[] { "Description", "Headline", "Achieved" }) Child<SpriteText>(element.transform, n);
			honor._explosionParticles = Host.Prefab("Particles");
			honor._overlay = Host.Prefab("Overlay");
			honor._backButtonText = Child<SpriteText>(root.transform, "BackText");
			left = Button<UIButton>(root.transform, "Left", honor, "OnLeftClick");
			right = Button<UIButton>(root.transform, "Right", honor, "OnRightClick");
			honor._leftButton = left;
			honor._rightButton = right;
			var dialog = Child<ShareViaShareDialogue>(root.transform, "ShareDialog");
			dialog._shareDialogueI = honor;
			share = Button<UIButton>(root.transform, "Share", dialog, "OnGetValuesAndShare");
		});
		Host.Step();

		List<GameObject> elements = Named("HonorElement(Clone)");
		Assert.Equal(6, elements.Count);
		GameObject first = elements.Single(e => e.transform.Find("Headline").GetComponent<SpriteText>().Text == "Dino killer");
		Assert.Equal(new Vector3(-6.2f, 4.5f, -0.1f), first.transform.position);
		Assert.Equal(new[] { "Achieved!", "Achieved!", "", "Achieved!", "", "" },
			elements.OrderBy(e => e.transform.position.x).ThenByDescending(e => e.transform.position.y)
				.Select(e => e.transform.Find("Achieved").GetComponent<SpriteText>().Text));
		// Particles appear for the three achieved trophies on this page, and the last page, which
		// has none achieved, shows none.
		Assert.Equal(3, Named("Particles(Clone)").Count);
		Assert.Equal(3, Named("Overlay(Clone)").Count);
		Assert.True(left.IsHidden());

		// 21 trophies at 6 per page give pages of 6, 6, 6 and 3, so three right taps reach the
		// last page of three, and the right button hides there.
		for (int i = 0; i < 3; i++) Assert.True(right.Tap());
		Assert.Equal(new[] { "Dino food", "Dino burger", "Dino breakfast" },
			Named("HonorElement(Clone)").Select(e => e.transform.Find("Headline").GetComponent<SpriteText>().Text).OrderBy(t => t.Length));
		Assert.Equal(3, Named("Overlay(Clone)").Count);
		Assert.Empty(Named("Particles(Clone)"));
		Assert.True(right.IsHidden());
		Assert.True(left.Tap());
		Assert.False(right.IsHidden());
		Assert.Equal(6, Named("HonorElement(Clone)").Count);

		share.Tap();
		// A share consists of a subject, a headline with the achieved count, and a body with one
		// "headline - description: status" line per trophy.
		string[] sent = AndroidDevice.Current.Shares.Last();
		Assert.Equal("My Dino Defender Trophies", sent[0]);
		Assert.Equal("I mastered 3 Trophies in Dino Defender:", sent[1]);
		Assert.StartsWith("Dino killer - Kill 100 dinos: Achieved!\nDino terminator - Kill 500 dinos: Achieved!\n"
			+ "Dino anihilator - Kill 1000 dinos: (500/1000)\n", sent[2]);

		Input.KeyDown(KeyCode.Escape);
		Host.Step();
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		// The map counts the same 3 achieved trophies out of 21.
		Assert.Equal("3/21", MapAwardsText().Text);
	}

	[Fact]
	public void AwardIsAchievedAtItsThresholdNotBelow() {
		// Each value sits one step on either side of a threshold; the two counts show that a value
		// equal to its threshold counts as achieved and one below does not.
		Statistics("{\"enemiesKilled\":99,\"levelsFailed\":20,\"gunFired\":999}");
		Assert.Equal("1/21", MapAwardsText().Text);
		Restart();
		Statistics("{\"enemiesKilled\":100,\"levelsFailed\":19,\"gunFired\":1000}");
		Assert.Equal("2/21", MapAwardsText().Text);
	}
}
