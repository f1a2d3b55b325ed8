// Stand-in for the Unity engine's web requests: not a network client. A request is answered at once by the
// stand-in server that the host registered for the URL's host name; an unknown host fails as without network.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {

	public class WWWForm {
		public readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
		public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
		public void AddField(string fieldName, string value) { Fields[fieldName] = value; }
		public void AddField(string fieldName, int value) { Fields[fieldName] = value.ToString(); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { Files[fieldName] = contents; }
	}

	/// <summary>What a stand-in server answers: a body, or an error text.</summary>
	public class WebResponse {
		public string Text = "";
		public string Error;
	}

	public class WWW : IDisposable {
		/// <summary>Stand-in servers by host name: given the URL and the form (null for a GET).</summary>
		public static readonly Dictionary<string, Func<Uri, WWWForm, WebResponse>> Servers = new Dictionary<string, Func<Uri, WWWForm, WebResponse>>();
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) {
			text = "";
			if (Application.internetReachability == NetworkReachability.NotReachable || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
				|| !Servers.TryGetValue(uri.Host, out Func<Uri, WWWForm, WebResponse> server)) {
				error = "Could not resolve host";
				return;
			}
			WebResponse r = server(uri, form);
			text = r.Text ?? "";
			error = r.Error;
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
		public void Dispose() { }
	}
}
