using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J11BackupRestoreTests : GameTest {
	readonly SaveGameServer _server = new SaveGameServer();
	readonly List<Uri> _asked = new List<Uri>();

	public J11BackupRestoreTests() { WWW.Servers["savegames.example"] = (uri, form) => { _asked.Add(uri); return _server.Handle(uri, form); }; }

	/// <summary>
	/// The latest alert as its strings: title, message, then the buttons.
	/// </summary>
	static string[] LastAlert { get { return EtceteraAndroid.Alerts.Last(); } }

	static void Backup(J10SaveSlotsTests.MainMenu m, int slot, string id, string pass) {
		Assert.True(m.Backup[slot].Tap());
		EtceteraAndroidManager.AnswerPrompt(id, pass);
	}
	static void Restore(J10SaveSlotsTests.MainMenu m, int slot, string id, string pass) {
		Assert.True(m.Restore[slot].Tap());
		EtceteraAndroidManager.AnswerPrompt(id, pass);
	}

	[Fact]
	public void J11_SlotIsBackedUpAndRestoredIntoAnotherSlot() {
		var m = J10SaveSlotsTests.LoadMainMenu((0, 0), (3, 250));
		m.Play.Tap();

		m.Backup[1].Tap();
		Assert.Equal("Back the slot to the server", EtceteraAndroid.Prompts.Last()[0]);
		EtceteraAndroidManager.AnswerPrompt("anna", "secret");
		Assert.Equal("Backup Finished", LastAlert[0]);
		// No progress dialog is left open after the backup finishes.
		Assert.Null(EtceteraAndroid.ProgressDialog);

		Restore(m, 2, "anna", "secret");
		Assert.Equal(new[] { "Succes", "Success loading slot: 22 restores left", "Continue" }, LastAlert);
		PlayerSlotSettings restored = J10SaveSlotsTests.Saved(2);
		Assert.Equal(3, restored._level);
		Assert.Equal(250, restored._coins);
		Assert.Equal("3", m.Slots[2]._textStage.Text);
		// the password goes in the body of an encrypted request, never in the address
		Assert.All(_asked, u => Assert.True(u.Scheme == "https" && !u.Query.Contains("secret")));
	}

	[Fact]
	public void BackupRefusesEmptyFieldsTakenIdAndServerError() {
		var m = J10SaveSlotsTests.LoadMainMenu((0, 0), (3, 250));
		m.Play.Tap();

		// An empty id sends nothing. The answer after it, and the one after a cancelled prompt,
		// find no open prompt, so the server stays empty and no alert appears.
		Backup(m, 1, "", "secret");
		EtceteraAndroidManager.AnswerPrompt("anna", "secret");
		m.Backup[1].Tap();
		EtceteraAndroidManager.CancelPrompt();
		EtceteraAndroidManager.AnswerPrompt("anna", "secret");
		Assert.Equal(0, _server.Count);
		Assert.Empty(EtceteraAndroid.Alerts);

		Backup(m, 1, "anna", "secret");
		// Another slot may not reuse an id that is already backed up, even with a different
		// password.
		Backup(m, 0, "anna", "other");
		Assert.Equal(new[] { "Error doing backup", "This slot name is already in use, please use another one", "Continue" }, LastAlert);

		// Without a handler for the host the request fails: an error alert appears and the
		// progress dialog is closed.
		WWW.Servers.Remove("savegames.example");
		Backup(m, 1, "bert", "secret");
		Assert.Equal(new[] { "Error", "Slot could not be backuped to server, please try again later.", "Continue" }, LastAlert);
		Assert.Null(EtceteraAndroid.ProgressDialog);
	}

	[Fact]
	public void RestoreRefusesWrongPasswordFourthRestoreAndServerError() {
		var m = J10SaveSlotsTests.LoadMainMenu((0, 0), (3, 250));
		m.Play.Tap();
		Backup(m, 1, "anna", "secret");

		int alerts = EtceteraAndroid.Alerts.Count;
		Restore(m, 0, "", "secret");
		Assert.Equal(alerts, EtceteraAndroid.Alerts.Count);
		// A wrong password gets the same refusal text as too many restores and leaves slot 0 at
		// level 0.
		Restore(m, 0, "anna", "wrong");
		Assert.Equal("Slot could not be restored. Max numbers of restores reached.", LastAlert[1]);
		Assert.Equal(0, m.Manager.GetSlot(0)._level);

		Restore(m, 0, "anna", "secret");
		Restore(m, 0, "anna", "secret");
		Restore(m, 0, "anna", "secret");
		Assert.Equal("Success loading slot: 00 restores left", LastAlert[1]);
		// Three restores use up the backup. The coins are changed in memory only, so finding 5
		// still there after the fourth restore and after the offline attempt shows the slot was
		// not overwritten.
		m.Manager.GetSlot(0)._coins = 5;
		Restore(m, 0, "anna", "secret");
		Assert.Equal(new[] { "Failure", "This backup file was already used 3 times. No more restoring possible", "Continue" }, LastAlert);
		Assert.Equal(5, m.Manager.GetSlot(0)._coins);

		WWW.Servers.Remove("savegames.example");
		Restore(m, 0, "anna", "secret");
		Assert.Equal(new[] { "Error", "Error loading slot Could not resolve host", "Continue" }, LastAlert);
		Assert.Equal(5, m.Manager.GetSlot(0)._coins);
	}
}
