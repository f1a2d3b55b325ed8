/*
 * On Start, works out the days since the last stored login date, caps them at 15, hands the count
 * to FBInitGlobal, and stores today's date. Later, once a username is known, it shows a localized
 * welcome message one time.
 */
using System;
using UnityEngine;

public class WelcomeBack : MonoBehaviour
{
	public static string _WELCOMEBACKLASTLOGIN = "WELCOMEBACKLASTLOGIN";

	private bool _alreadyShown;

	public AlertTextBehaviour _alertTextWelcomeback;

	private void Start()
	{
		DateTime today = DateTime.Today;
		DateTime lastLogin = default(DateTime);
		string lastLoginText = PlayerPrefs.GetString(_WELCOMEBACKLASTLOGIN, string.Empty);
		if (lastLoginText != string.Empty)
		{
			DateTime.TryParse(lastLoginText, out lastLogin);
		}
		// With no stored date, or one that fails to parse, lastLogin keeps DateTime's default. The
		// resulting huge gap, like any gap of 100 days or more, skips the assignment.
		double totalMinutes = (today - lastLogin).TotalMinutes;
		double daysSinceLastLogin = totalMinutes / 60.0 / 24.0;
		if (daysSinceLastLogin < 100.0)
		{
			if (daysSinceLastLogin > 15.0)
			{
				daysSinceLastLogin = 15.0;
			}
			FBInitGlobal._daysSinceLastLogin = (int)daysSinceLastLogin;
		}
		UnityEngine.Debug.Log("minutes since last: " + totalMinutes);
		// The date is written as a short date string and read back with DateTime.TryParse in the
		// current culture.
		PlayerPrefs.SetString(_WELCOMEBACKLASTLOGIN, today.ToShortDateString());
		PlayerPrefs.Save();
	}

	private void Update()
	{
		// The message shows once per component instance, on the first frame where the username is
		// non-empty.
		if (!_alreadyShown && FBInitGlobal._username != string.Empty)
		{
			_alertTextWelcomeback.ShowText(Language.Get("Welcome back") + " " + FBInitGlobal._username);
			_alreadyShown = true;
		}
	}
}
