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
		DateTime d = default(DateTime);
		string @string = PlayerPrefs.GetString(_WELCOMEBACKLASTLOGIN, string.Empty);
		if (@string != string.Empty)
		{
			DateTime.TryParse(@string, out d);
		}
		double totalMinutes = (today - d).TotalMinutes;
		double num = totalMinutes / 60.0 / 24.0;
		if (num < 100.0)
		{
			if (num > 15.0)
			{
				num = 15.0;
			}
			FBInitGlobal._daysSinceLastLogin = (int)num;
		}
		UnityEngine.Debug.Log("minutes since last: " + totalMinutes);
		PlayerPrefs.SetString(_WELCOMEBACKLASTLOGIN, today.ToShortDateString());
		PlayerPrefs.Save();
	}

	private void Update()
	{
		if (!_alreadyShown && FBInitGlobal._username != string.Empty)
		{
			_alertTextWelcomeback.ShowText(Language.Get("Welcome back") + " " + FBInitGlobal._username);
			_alreadyShown = true;
		}
	}
}
