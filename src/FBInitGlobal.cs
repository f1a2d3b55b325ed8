/*
 * Holds the Facebook session for the whole game in static fields and drives the SDK calls.
 * CallFBInit starts initialization once; when it completes with a user already logged in, the same
 * login callback used after FB.Login runs, requesting the profile with friends, checking
 * permissions and notifying the push service. The profile response fills _profile, _username and
 * _friends, with up to three retries on failure. Score and permission responses fill the sorted
 * score list and the permission map.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

public static class FBInitGlobal 
{

    public static bool _FBIsInitialized = false;
    /// <summary>
    /// Set before FB.Init is called, so a second call during initialization does nothing;
    /// _FBIsInitialized only becomes true in OnInitComplete.
    /// </summary>
    private static bool _FBInitializeCalled = false;
    public static string _username = string.Empty;


    /// <summary>
    /// Replaced by a fresh map on every permissions response.
    /// </summary>
    private static Dictionary<string, bool> _permissions = new Dictionary<string, bool>();

    public static bool _postActionGranted = false;

    private static List<object> friends = null;


    private static Dictionary<string, string> profile = null;

    private static List<object> scores = null;

    public static Texture2D _friendPicture;

    private static Dictionary<string, Texture> friendImages =
        new Dictionary<string, Texture>();

    private static int _highscore = 0;

    public static Dictionary<string, string> _profile;

    public static List<object> _friends;

    public static Texture _usertexture;
    public static int _daysSinceLastLogin = 0;
    /// <summary>
    /// Counts consecutive failed profile requests; a successful response sets it back to 0.
    /// </summary>
    private static int _profileRetries = 0;

    public static void CallFBInit()
    {
        if (!_FBInitializeCalled)
        {
            _FBInitializeCalled = true;
            FB.Init(OnInitComplete, OnHideUnity);
        }
    }

    private static void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        _FBIsInitialized = true;
        if (FB.IsLoggedIn)
        {
            // Passing null works because LoginCallback only checks FB.IsLoggedIn and never reads
            // its argument.
            LoginCallback(null);
        }
    }

    /// <summary>
    /// Freezes game time while the SDK's interface hides the game and resumes it at normal speed
    /// when shown again.
    /// </summary>
    private static void OnHideUnity(bool isGameShown)
    {
        Util.Log("OnHideUnity");
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Always returns true, whether a login was already active or one has just been started; the
    /// login result arrives later in LoginCallback.
    /// </summary>
    public static bool EnsureFbLoggedin(string wherefrom="")
    {
        if (!FB.IsLoggedIn)
        {
            FB.Login (string.Empty, LoginCallback);
        }
        return true;
    }

    private static void LoginCallback(FBResult result) 
	{
        if (FB.IsLoggedIn)
		{
			// One request returns the first name, id and up to 500 friends, which APICallback
			// splits into profile and friend list.
			FB.API("/me?fields=id,first_name,friends.limit(500).fields(first_name,id)", HttpMethod.GET, APICallback);
            CheckPostPermission();
            PushNotificationService.MyPermissionLoggedInFB();
        }
    }


    public static void APICallback(FBResult result)
    {
		Util.Log("APICallback");
		if (result.Error != null)
		{
			// The post-increment lets counts 0, 1 and 2 through: three retries after the first
			// failure, then no more until a success resets the counter.
			Util.LogError(result.Error);
			// a few more tries, not an endless stream of requests while the error lasts
			if (_profileRetries++ < 3)
				FB.API("/me?fields=id,first_name,friends.limit(500).fields(first_name,id)", HttpMethod.GET, APICallback);
			return;
		}

		_profileRetries = 0;
		// Both parsers read the same response text, so profile and friends always come from one
		// request.
		_profile = Util.DeserializeJSONProfile(result.Text);
		_username = _profile["first_name"];

		_friends = Util.DeserializeJSONFriends(result.Text);
	}

    static void QueryScores()
    {
        FB.API("/app/scores?fields=score,user.limit(500)", HttpMethod.GET, ScoresCallback);
    }

    static void ScoresCallback(FBResult result)
    {
		Util.Log("ScoresCallback");
		if (result.Error != null)
        {
            Util.LogError(result.Error);
            return;
        }

        // The list is rebuilt on each response, so scores never mixes results from two queries.
        scores = new List<object>();
		List<object> list = Util.DeserializeScores(result.Text);
        foreach (object score in list)
        {
            var entry = (Dictionary<string, object>)score;
            var user = (Dictionary<string, object>)entry["user"];

            string userId = (string)user["id"];
            
            // For the local player the score is normalized to an integer string and kept in
            // _highscore.
            if (string.Equals(userId, FB.UserId))
            {
                int s = getScoreFromEntry(entry);
                Util.Log("Local players score on server is " + s);
                entry["score"] = s.ToString();
                _highscore = s;
            }

            scores.Add(entry);
        }

        // Negating the comparison sorts descending: scores 30, 120, 75 end up as 120, 75, 30.
        scores.Sort((firstObj, secondObj) =>
        {
            return -getScoreFromEntry(firstObj).CompareTo(getScoreFromEntry(secondObj));
        });
    }

    private static int getScoreFromEntry(object obj)
    {
        Dictionary<string, object> entry = (Dictionary<string, object>)obj;
        // Convert.ToInt32 accepts both the numeric values from the JSON parser and the string
        // stored for the local player.
        return System.Convert.ToInt32(entry["score"]);
    }

    public static void CheckPostPermission()
    {
        FB.API("/me/permissions", HttpMethod.GET, PermissionCallback);
    }

    static void PermissionCallback(FBResult result)
    {
        Dictionary<string, object> dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        List<object> perms = new List<object>();
        // Cleared before parsing, so an unreadable response leaves no permissions and
        // _postActionGranted false.
        _permissions = new Dictionary<string, bool>();
        _postActionGranted = false;
        if (dict == null)
            return;
        perms = (List<object>)dict["data"];
        if (perms.Count > 0)
        {
            foreach (object perm in perms)
            {
                var permDict = (Dictionary<string, object>)perm;
                // Maps each permission name to whether its status equals "granted"; Dictionary.Add
                // throws if a name appears twice.
                _permissions.Add("" + permDict["permission"], permDict["status"].Equals("granted"));
                if (permDict["permission"].Equals("publish_actions"))
                {
                    _postActionGranted = true;
                }
            }
        }
    }
}
