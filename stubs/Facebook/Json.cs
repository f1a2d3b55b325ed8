// Stand-in for Facebook.MiniJSON (the JSON helper shipped with the Facebook SDK): hands on to System.Text.Json.
// Objects read as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON {
	public static class Json {
		/// <summary>Null for text that is not JSON.</summary>
		public static object Deserialize(string json) {
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
			} catch (JsonException) {
				return null;
			}
		}
		static object Read(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object) e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
		public static string Serialize(object obj) { return JsonSerializer.Serialize(obj); }
	}
}
