// Stand-in for Prime31 Etcetera (Android): the device's toasts, alerts, two-field prompts, progress dialog,
// review prompt and movie player. Each records what it shows; the host gives the person's answer through
// EtceteraAndroidManager.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid {
	public enum ScalingMode { AspectFit, ScaleAspectFit }

	public static readonly List<string> Toasts = new List<string>();
	/// <summary>Each alert: title, message and its button labels.</summary>
	public static readonly List<string[]> Alerts = new List<string[]>();
	/// <summary>Each prompt: title, message, then label and placeholder of both fields, then both buttons.</summary>
	public static readonly List<string[]> Prompts = new List<string[]>();
	/// <summary>Title and message of the progress dialog on screen, null when none.</summary>
	public static string[] ProgressDialog;
	public static readonly List<string[]> ReviewPrompts = new List<string[]>();
	public static readonly List<string> Movies = new List<string>();

	/// <summary>A fresh device: nothing shown, no dialog waiting for an answer.</summary>
	public static void Reset() {
		Toasts.Clear();
		Alerts.Clear();
		Prompts.Clear();
		ProgressDialog = null;
		ReviewPrompts.Clear();
		Movies.Clear();
		EtceteraAndroidManager.Reset();
	}

	public static void showToast(string text, bool useShortDuration) { Toasts.Add(text); }
	public static void showAlert(string title, string message, string positiveButton) { Alerts.Add(new[] { title, message, positiveButton }); }
	public static void showAlert(string title, string message, string positiveButton, string negativeButton) {
		Alerts.Add(new[] { title, message, positiveButton, negativeButton });
	}
	public static void showAlertPromptWithTwoFields(string title, string message, string label1, string placeholder1, string label2, string placeholder2, string positiveButton, string negativeButton) {
		Prompts.Add(new[] { title, message, label1, placeholder1, label2, placeholder2, positiveButton, negativeButton });
	}
	public static void showProgressDialog(string title, string message) { ProgressDialog = new[] { title, message }; }
	public static void hideProgressDialog() { ProgressDialog = null; }
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore) {
		ReviewPrompts.Add(new[] { title, message });
	}
	public static void playMovie(string path, int bgColor, bool showControls, ScalingMode scalingMode, bool closeOnTouch) { Movies.Add(path); }
}

/// <summary>The person's answers to the dialogs: the host calls the Answer/Cancel methods.</summary>
public static class EtceteraAndroidManager {
	public static event Action alertCancelledEvent;
	public static event Action<string> alertButtonClickedEvent;
	public static event Action twoFieldPromptCancelledEvent;
	public static event Action<string, string> twoFieldPromptFinishedWithTextEvent;

	internal static void Reset() {
		alertCancelledEvent = null;
		alertButtonClickedEvent = null;
		twoFieldPromptCancelledEvent = null;
		twoFieldPromptFinishedWithTextEvent = null;
	}

	/// <summary>The person taps the alert button with this label.</summary>
	public static void AnswerAlert(string button) { alertButtonClickedEvent?.Invoke(button); }
	public static void CancelAlert() { alertCancelledEvent?.Invoke(); }
	public static void AnswerPrompt(string text1, string text2) { twoFieldPromptFinishedWithTextEvent?.Invoke(text1, text2); }
	public static void CancelPrompt() { twoFieldPromptCancelledEvent?.Invoke(); }
}
