/*
 * Asks for an ID and password in a native two-field Android prompt and, if both are filled in,
 * passes the slot at _slotIndex to PlayerSettingsManagerBehaviour.SaveSlotToInternet. OnBackup
 * subscribes both prompt handlers just before showing the prompt, and cancel, empty input and a
 * save each unsubscribe them again.
 */
using System;
using UnityEngine;

public class BackupSlotBehaviour : MonoBehaviour {
	
	public int _slotIndex;
	
	private string _name;
	private string _pass;
	
	public void OnBackup() {
		EtceteraAndroidManager.twoFieldPromptCancelledEvent += OnCancelled;
		EtceteraAndroidManager.twoFieldPromptFinishedWithTextEvent += OnFinishedWithText;
		EtceteraAndroid.showAlertPromptWithTwoFields("Back the slot to the server", "Choose unique ID and password for this file", "ID", "ID", "pass", "pass", "ok", "cancel");
	}
	
	private void OnCancelled() {
		UnhookEvents();
	}
	
	private void OnFinishedWithText(string name, string pass) {
		// A null or empty ID or password counts as a cancel, so nothing is sent.
		if(String.IsNullOrEmpty(name) || String.IsNullOrEmpty(pass))
		{
			UnhookEvents();
			return;
		}
		
		PlayerSettingsManagerBehaviour manager = (PlayerSettingsManagerBehaviour)FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));
		manager.SaveSlotToInternet(_slotIndex, name, pass);
		
		UnhookEvents();
	}
	
	private void UnhookEvents() {
		EtceteraAndroidManager.twoFieldPromptCancelledEvent -= OnCancelled;
		EtceteraAndroidManager.twoFieldPromptFinishedWithTextEvent -= OnFinishedWithText;
	}
}
