// Stand-in for SimpleJSON: JSON.Parse and JSONNode read through System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>
		/// Input that is not strict JSON makes JsonDocument throw a JsonException here, whereas
		/// SimpleJSON's own parser also accepts unquoted values.
		/// </summary>
		public static JSONNode Parse(string text) { return new JSONNode(JsonDocument.Parse(text).RootElement); }
	}

	public class JSONNode
	{
		readonly JsonElement e;
		readonly bool present;

		internal JSONNode(JsonElement element) { e = element; present = true; }
		JSONNode() { }

		public JSONNode this[string key]
		{
			get { JsonElement v; return present && e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out v) ? new JSONNode(v) : new JSONNode(); }
		}

		public JSONNode this[int index]
		{
			get { return present && e.ValueKind == JsonValueKind.Array && index >= 0 && index < e.GetArrayLength() ? new JSONNode(e[index]) : new JSONNode(); }
		}

		public string Value
		{
			get
			{
				if (!present || e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Object || e.ValueKind == JsonValueKind.Array) return "";
				return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			}
		}

		public int AsInt { get { double d; return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }

		public override string ToString() { return present ? e.GetRawText() : ""; }
	}
}
