/// <summary>
/// Shows and hides the device's progress dialog through the Etcetera Android plugin.
/// </summary>
public static class LoadingIndicatorHelper {
	public static void ShowIndicator(string title, string message) {
		EtceteraAndroid.showProgressDialog(title, message);
	}

	public static void HideIndicator() {
		EtceteraAndroid.hideProgressDialog();
	}
}
