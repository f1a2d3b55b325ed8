// Stand-in for the Unity engine (immediate-mode GUI): not the engine and draws nothing. A button or toggle
// reports a click when the host has put its label in Host.ClickedGUI for this frame's OnGUI pass; a text field
// takes what the host put in GUI.Typed under the label drawn before it.
using System.Collections.Generic;

namespace UnityEngine {

	public static class GUI {
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		/// <summary>The labels drawn on the last OnGUI pass, for the host to read.</summary>
		public static readonly List<string> Drawn = new List<string>();
		static bool Clicked(string text) { Drawn.Add(text); return Host.ClickedGUI.Remove(text); }
		public static bool Button(Rect position, string text) { return Clicked(text); }
		public static bool Toggle(Rect position, bool value, string text) { return Clicked(text) ? !value : value; }
		public static void Label(Rect position, string text) { Drawn.Add(text); }
		/// <summary>What the person types into the text field drawn after a label, by that label; taken by the next OnGUI pass.</summary>
		public static readonly Dictionary<string, string> Typed = new Dictionary<string, string>();
		public static string TextField(Rect position, string text) {
			return Drawn.Count > 0 && Typed.Remove(Drawn[Drawn.Count - 1], out string typed) ? typed : text;
		}
		public static void DrawTexture(Rect position, Texture image) { }
	}
}
