/*
 * Checks that localization components replace text keys with translations at start, on activation
 * and on texts tagged for it, and that the disable-ads text zooms in. One scene holds every kind
 * of text, and a single step translates them. The test then activates the hidden text and runs
 * time for the zoom.
 */
using UnityEngine;
using Xunit;

public class J23LocalizationTests : GameTest {
	/// <summary>
	/// Each case starts from a new object whose text is still an untranslated key.
	/// </summary>
	static SpriteText Text(string name, string text) {
		var t = new GameObject(name).AddComponent<SpriteText>();
		t.Text = text;
		return t;
	}

	[Fact]
	public void J23_TextsAreTranslatedOnStartOnActivationAndByTag() {
		SpriteText auto = null, menu = null, tagged = null, untagged = null, later = null, ads = null;
		Host.Build(() => {
			auto = Text("Auto", "CRIT");
			new GameObject("Autotranslator").AddComponent<Autotranslator>()._texts = new[] { auto };
			menu = Text("Menu", "WEAPONNAME0");
			new GameObject("MainMenuLocalization").AddComponent<MainMenuLocalization>()._texts = new[] { menu };
			tagged = Text("Tagged", "QUADDMG");
			tagged.tag = "inittranslate";
			// Has no tag and no translating component, so it shows the scene localizer only
			// translates tagged texts.
			untagged = Text("Untagged", "QUADDMG");
			new GameObject("SceneLocalization").AddComponent<SceneLocalization>();
			later = Text("Later", "WEAPONNAME1");
			later.gameObject.AddComponent<LocalizeOnActivate>();
			// Deactivated before the first step, so its text stays a key until SetActive(true)
			// below.
			later.gameObject.SetActive(false);
			ads = Text("DisableAds", "successperfect");
			new GameObject("TranslateDisableads").AddComponent<TranslateDisableads>()._text = ads;
		});
		Host.Step();
		Assert.Equal(new[] { "Critical!", "Crossbow", "Quad damage!", "QUADDMG", "WEAPONNAME1", "Perfect!" },
			new[] { auto.Text, menu.Text, tagged.Text, untagged.Text, later.Text, ads.Text });
		later.gameObject.SetActive(true);
		Assert.Equal("Stone thrower", later.Text);

		// the disable-ads text zooms in from three times its size
		Assert.InRange(ads.transform.localScale.x, 2.8f, 3f);
		Host.RunFor(1.1f);
		Assert.InRange(ads.transform.localScale.x, 0.98f, 1.001f);
	}
}
