/*
 * Builds small UI effect objects in one scene and checks them at fixed times. Alert and success
 * texts get translated at start, a shown alert scales, and a pressed button's label takes the
 * pressed colour and returns to white. The wobble, vanish, move-down and success fade progress
 * over time. The second test checks that a weapon-unlocked popup shows the matching icon, grows,
 * fades and hides, and does not show again for the same weapon in that slot.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static J10SaveSlotsTests;

public class J31UiEffectsTests : GameTest {
	[Fact]
	public void J31_AlertPressedWobbleVanishMoveAndFadeRun() {
		AlertTextBehaviour alert = null;
		UIButton button = null;
		SpriteText label = null;
		PackedSprite wobble = null, vanish = null, success = null;
		Transform moving = null;
		Host.Build(() => {
			var a = new GameObject("Alert");
			a.AddComponent<SpriteText>().Text = "CRIT";
			alert = a.AddComponent<AlertTextBehaviour>();
			button = new GameObject("Button").AddComponent<UIButton>();
			var pressed = button.gameObject.AddComponent<PressedButtonTextColorBehaviour>();
			pressed._text = label = Child<SpriteText>(button, "Label");
			pressed._pressedColor = Color.red;
			wobble = new GameObject("Wobble").AddComponent<PackedSprite>();
			wobble.gameObject.AddComponent<Wobblebehaviour>();
			vanish = new GameObject("Vanish").AddComponent<PackedSprite>();
			var v = vanish.gameObject.AddComponent<ImgVanish>();
			v.mySprite = vanish;
			v.duration = 2f;
			moving = new GameObject("MoveDown").AddComponent<MoveDownBehaviour>().transform;
			success = new GameObject("Success").AddComponent<PackedSprite>();
			var s = success.gameObject.AddComponent<LevelSuccessBehaviour>();
			s._ptext = Child<SpriteText>(success, "Text");
			s._ptext.Text = "successperfect";
		});
		Host.Step();
		Assert.Equal("Critical!", alert._text.Text);
		Assert.Equal("Perfect!", success.GetComponent<LevelSuccessBehaviour>()._ptext.Text);
		alert.ShowText("Saved");
		Host.Step();
		Assert.Equal("Saved", alert._text.Text);
		Assert.Equal(0.74f, alert.transform.localScale.x, 3);
		button.Send(POINTER_INFO.INPUT_EVENT.PRESS);
		Assert.Equal(Color.red, label.Color);
		button.Send(POINTER_INFO.INPUT_EVENT.RELEASE_OFF);
		Assert.Equal(Color.white, label.Color);

		// the wobble shrinks to 0.9 at a quarter turn and grows back
		Assert.True(Host.RunUntil(() => wobble.transform.localScale.x < 0.901f, 50));
		// Runs up to an absolute time of 1.5 seconds, wherever the wobble wait ended, so the
		// following checks see one fixed moment.
		Host.RunFor(1.5f - Time.time);
		Assert.InRange(wobble.transform.localScale.x, 0.99f, 1f);
		Assert.False(alert.gameObject.activeSelf);
		// These are mid-animation values at 1.5 seconds. After 3.1 more seconds the final state is
		// checked: the vanish component is gone, the mover is at y -400 and the success object is
		// destroyed.
		Assert.Equal(0.2f, vanish.Color.a, 1);
		Assert.InRange(moving.localPosition.y, -305f, -290f);
		Assert.Equal(0.5f, success.Color.a, 1);
		Assert.Equal(0.5f, success.GetComponent<LevelSuccessBehaviour>()._ptext.Color.a, 1);

		Host.RunFor(3.1f);
		Assert.Null(vanish.GetComponent<ImgVanish>());
		Assert.Equal(0f, vanish.Color.a);
		Assert.Equal(new Vector3(0, -400, 0), moving.localPosition);
		// Assert.False on a Unity object passes once it is destroyed, through Unity's overloaded
		// bool conversion.
		Assert.False(success);
	}

	[Fact]
	public void WeaponUnlockedPopsOncePerSlot() {
		WeaponUnlockedBehaviour pop = null;
		Host.Build(() => {
			new GameObject("Settings").AddComponent<PlayerSettingsManagerBehaviour>();
			pop = new GameObject("WeaponUnlocked").AddComponent<WeaponUnlockedBehaviour>();
			pop._icon = Child<PackedSprite>(pop, "Icon");
			pop._icon.animations = Enumerable.Range(0, 12).Select(i => new SpriteAnimation("weapon" + i, 1, 0)).ToArray();
			pop._text = Child<SpriteText>(pop, "Text");
			pop._darken = Child<UIButton>(pop, "Darken");
		});
		Host.Step();
		Assert.False(pop._icon.gameObject.activeSelf);

		EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(2);
		Assert.True(pop._icon.gameObject.activeSelf && pop._darken.gameObject.activeSelf);
		// Weapon 2 shows the animation named weapon7 out of the twelve set up, weapon0 to
		// weapon11.
		Assert.Equal("weapon7", pop._icon.GetCurAnim().name);
		Host.RunFor(2f);
		Assert.InRange(pop.transform.localScale.x, 1.4f, 1.6f);
		Host.RunFor(0.5f);
		Assert.InRange(pop._text.Color.a, 0.4f, 0.6f);
		Host.RunFor(0.6f);
		Assert.False(pop._icon.gameObject.activeSelf || pop._text.gameObject.activeSelf);

		EventAggregator.GetEvent<WeaponUnlockedEvent>().Publish(2);
		Assert.False(pop._icon.gameObject.activeSelf);
	}
}
