// Stand-in for the spreadsheet service the balance and level import reads (BalanceManager, GoogleLevelManager):
// keeps the spreadsheets the host gives it, each a list of sheets (gid, title, CSV) under its key. Without
// output=csv it answers the published page, which shows one sheet (gid, else the first) and links each other
// sheet as `;gid=N">title</a>`; so a one-sheet spreadsheet links none. With output=csv it answers the CSV of
// that sheet, or an HTML page when there is no such sheet. An unknown key or path answers "404 Not Found".
// The host registers it under both host names the game's URLs use:
// WWW.Servers["spreadsheets.google.com"] = WWW.Servers["docs.google.com"] = server.Handle.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpreadsheetServer {
	public class Sheet {
		public int Gid;
		public string Title, Csv;
		public Sheet(int gid, string title, string csv) { Gid = gid; Title = title; Csv = csv; }
	}
	/// <summary>The spreadsheets by key, their sheets in tab order.</summary>
	public readonly Dictionary<string, List<Sheet>> Spreadsheets = new Dictionary<string, List<Sheet>>();

	public WebResponse Handle(Uri uri, WWWForm form) {
		var q = new Dictionary<string, string>();
		foreach (string[] p in uri.Query.TrimStart('?').Split('&').Select(p => p.Split('=', 2)).Where(p => p.Length == 2))
			q[p[0]] = Uri.UnescapeDataString(p[1]);
		if (uri.AbsolutePath != "/spreadsheet/pub" || !q.TryGetValue("key", out string key) || !Spreadsheets.TryGetValue(key, out List<Sheet> sheets))
			return new WebResponse { Error = "404 Not Found" };
		Sheet shown = q.TryGetValue("gid", out string gid) ? sheets.FirstOrDefault(s => s.Gid.ToString() == gid) : sheets.FirstOrDefault();
		if (q.GetValueOrDefault("output") == "csv")
			return new WebResponse { Text = shown != null ? shown.Csv : "<!DOCTYPE html><html><body>This sheet does not exist.</body></html>" };
		string tabs = string.Concat(sheets.Where(s => s != shown)
			.Select(s => "<li><a href=\"pub?key=" + key + "&amp;gid=" + s.Gid + "\">" + System.Net.WebUtility.HtmlEncode(s.Title) + "</a></li>"));
		return new WebResponse { Text = "<!DOCTYPE html><html><body><ul>" + tabs + "</ul><pre>" + System.Net.WebUtility.HtmlEncode(shown?.Csv) + "</pre></body></html>" };
	}
}
