/*
 * Restores a slot from the server: a native two-field Android prompt asks for an ID and password
 * and, when both are filled in, passes them to PlayerSettingsManagerBehaviour.LoadSlotFromInternet
 * for slot _slotIndex, then calls _slotBehaviour.SetupSlot. The prompt handlers are subscribed
 * just before the prompt opens and removed on cancel, empty input or a load.
 */
using System;
using UnityEngine;

public class LoadFromBackupSlotBehaviour : MonoBehaviour {
	
	public int _slotIndex;
	public SlotActivationBehaviour _slotBehaviour;
	
	public void OnRestore() {
		EtceteraAndroidManager.twoFieldPromptCancelledEvent += OnCancelled;
		EtceteraAndroidManager.twoFieldPromptFinishedWithTextEvent += OnFinishedWithText;
		EtceteraAndroid.showAlertPromptWithTwoFields("Load the backup from the server", "Enter your name and password to load the slot", "ID", "ID", "pass", "pass", "ok", "cancel");
	}
	
	private void OnCancelled() {
		UnhookEvents();
	}
	
	private void OnFinishedWithText(string name, string pass) {
		// A null or empty field is treated like a cancel, so nothing is loaded.
		if(String.IsNullOrEmpty(name) || String.IsNullOrEmpty(pass))
		{
			UnhookEvents();
			return;
		}
		
		// Removing the handlers before the load detaches them even if the load or setup throws.
		UnhookEvents();
		PlayerSettingsManagerBehaviour manager = (PlayerSettingsManagerBehaviour)FindObjectOfType(typeof(PlayerSettingsManagerBehaviour));
		manager.LoadSlotFromInternet(_slotIndex, name, pass);
		// Called right after LoadSlotFromInternet returns, so _slotBehaviour must be assigned.
		_slotBehaviour.SetupSlot();
	}
	
	private void UnhookEvents() {
		EtceteraAndroidManager.twoFieldPromptCancelledEvent -= OnCancelled;
		EtceteraAndroidManager.twoFieldPromptFinishedWithTextEvent -= OnFinishedWithText;
	}
}
