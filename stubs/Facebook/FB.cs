// Stand-in for the Facebook Unity SDK (FB, FBResult, Facebook.HttpMethod): a local sign-in. The host sets the
// account (id, name), friends, granted permissions, scores and the person's answers to the login and dialogs;
// Graph API calls are answered from that state as JSON text.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { GET, POST, DELETE }
}

public class FBResult {
	public FBResult(string text, string error) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB {
	public static string AccountId = "100001", AccountName = "Player";
	/// <summary>Friends: id to first name.</summary>
	public static readonly Dictionary<string, string> Friends = new Dictionary<string, string>();
	public static readonly List<string> Permissions = new List<string> { "public_profile" };
	/// <summary>Scores by user id, the account's own ones posted through /me/scores.</summary>
	public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	/// <summary>False: the person cancels the login, feed and request dialogs.</summary>
	public static bool AcceptDialogs = true;
	/// <summary>The friend ids the person picks in a request dialog.</summary>
	public static readonly List<string> InviteAnswer = new List<string>();
	public static bool IsLoggedIn;
	/// <summary>Posted feeds (to, link, name, caption, description, picture), request messages, uploaded photos.</summary>
	public static readonly List<string[]> Feeds = new List<string[]>();
	public static readonly List<string> Requests = new List<string>();
	public static readonly List<WWWForm> Photos = new List<WWWForm>();

	public static string UserId { get { return IsLoggedIn ? AccountId : ""; } }

	/// <summary>A fresh device: logged out, the default account without friends, scores or posts.</summary>
	public static void Reset() {
		AccountId = "100001";
		AccountName = "Player";
		IsLoggedIn = false;
		AcceptDialogs = true;
		Friends.Clear();
		Permissions.Clear();
		Permissions.Add("public_profile");
		Scores.Clear();
		InviteAnswer.Clear();
		Feeds.Clear();
		Requests.Clear();
		Photos.Clear();
	}

	/// <summary>
	/// Calls onInitComplete at once and ignores onHideUnity, unlike the SDK, which reports
	/// completion only after its own setup finishes.
	/// </summary>
	public static void Init(Action onInitComplete, Action<bool> onHideUnity) { onInitComplete(); }
	/// <summary>
	/// The scope is ignored and adds nothing to Permissions, unlike the SDK, whose login asks for
	/// those permissions. A cancelled login keeps an earlier sign-in.
	/// </summary>
	public static void Login(string scope, Action<FBResult> callback) {
		IsLoggedIn |= AcceptDialogs;
		Reply(callback, new Dictionary<string, object> { { "is_logged_in", IsLoggedIn }, { "user_id", UserId } }, null);
	}
	public static void Logout() { IsLoggedIn = false; }

	public static void API(string query, HttpMethod method, Action<FBResult> callback) { API(query, method, callback, null, null); }
	public static void API(string query, HttpMethod method, Action<FBResult> callback, WWWForm form) { API(query, method, callback, form.Fields, form); }
	public static void API(string query, HttpMethod method, Action<FBResult> callback, Dictionary<string, string> formData) { API(query, method, callback, formData, null); }
	/// <summary>
	/// Nothing goes over the network: only the listed paths are answered from local state, the
	/// query string is dropped, and any other request gets an error reply. The SDK passes such
	/// calls to the Graph API.
	/// </summary>
	static void API(string query, HttpMethod method, Action<FBResult> callback, Dictionary<string, string> fields, WWWForm upload) {
		string path = query.TrimStart('/').Split('?')[0];
		object answer = null;
		if (!IsLoggedIn) {
		} else if (path == "me") {
			answer = new Dictionary<string, object> { { "id", AccountId }, { "first_name", AccountName }, { "friends", FriendList() } };
		} else if (path == "me/friends") {
			answer = FriendList();
		} else if (path == "me/permissions") {
			answer = Data(Permissions.Select(p => new Dictionary<string, object> { { "permission", p }, { "status", "granted" } }));
		} else if (path == "me/scores" && method == HttpMethod.POST) {
			Scores[AccountId] = long.Parse(fields["score"]);
			answer = new Dictionary<string, object> { { "success", true } };
		} else if (path == "me/scores" || path == "app/scores") {
			answer = Data(Scores.Where(s => path == "app/scores" || s.Key == AccountId).Select(s => new Dictionary<string, object> {
				{ "score", s.Value }, { "user", new Dictionary<string, object> { { "id", s.Key }, { "name", s.Key == AccountId ? AccountName : Friends.GetValueOrDefault(s.Key) } } }
			}));
		} else if (path == "me/photos" && method == HttpMethod.POST) {
			Photos.Add(upload);
			answer = new Dictionary<string, object> { { "id", "photo" + Photos.Count }, { "post_id", AccountId + "_photo" + Photos.Count } };
		}
		Reply(callback, answer, IsLoggedIn ? "Unsupported request: " + method + " " + query : "Not logged in");
	}

	/// <summary>
	/// Only the recipient, link, texts and picture are kept; the SDK's feed dialog uses the other
	/// arguments, which this stub ignores.
	/// </summary>
	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource,
			string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<FBResult> callback) {
		if (IsLoggedIn && AcceptDialogs) Feeds.Add(new[] { toId, link, linkName, linkCaption, linkDescription, picture });
		Dialog(callback, new Dictionary<string, object> { { "post_id", AccountId + "_" + Feeds.Count } });
	}
	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback) {
		if (IsLoggedIn && AcceptDialogs) Requests.Add(message);
		Dialog(callback, new Dictionary<string, object> { { "request", "request" + Requests.Count }, { "to", InviteAnswer.ToList() } });
	}

	static void Dialog(Action<FBResult> callback, object answer) {
		if (!AcceptDialogs) answer = new Dictionary<string, object> { { "cancelled", true } };
		Reply(callback, IsLoggedIn ? answer : null, "Not logged in");
	}
	static void Reply(Action<FBResult> callback, object answer, string error) {
		if (answer == null) callback(new FBResult(Json.Serialize(new Dictionary<string, object> { { "error", error } }), error));
		else callback(new FBResult(Json.Serialize(answer), null));
	}
	static Dictionary<string, object> FriendList() {
		return Data(Friends.Select(f => new Dictionary<string, object> { { "id", f.Key }, { "first_name", f.Value } }));
	}
	static Dictionary<string, object> Data(IEnumerable<object> items) { return new Dictionary<string, object> { { "data", items.ToList() } }; }
}
