/*
 * A mutable string-keyed map of JSON values. It is built empty, parsed from text with
 * System.Text.Json, or wrapped around an existing dictionary. Parsing turns objects into
 * Dictionary<string, object>, arrays into List<object>, and numbers into the narrowest of int,
 * long or double. Getters return null for a missing key instead of throwing.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace ElviLix
{
	public class JsonObject
	{
		public Dictionary<string, object> m_dict;

		public JsonObject ()
		{
			m_dict = new Dictionary<string, object> ();
		}

		public JsonObject (string json)
		{
			using (JsonDocument doc = JsonDocument.Parse (json)) {
				// The root must be a JSON object; an array root makes this cast throw, and
				// malformed text makes Parse throw JsonException.
				m_dict = (Dictionary<string, object>)read (doc.RootElement);
			}
		}

		public JsonObject (Dictionary<string, object> dict)
		{
			m_dict = dict;
		}

		public object this [string key] {
			get {
				object v;
				// A missing key and a stored JSON null both read as null; keyExist tells them
				// apart.
				return m_dict.TryGetValue (key, out v) ? v : null;
			}
			set {
				m_dict [key] = value;
			}
		}

		public void clear ()
		{
			m_dict.Clear ();
		}

		public bool keyExist (string key)
		{
			return m_dict.ContainsKey (key);
		}

		public string GetString (string key)
		{
			object v = this [key];
			return v == null ? null : v.ToString ();
		}

		public JsonObject GetJsonObject (string key)
		{
			object v = this [key];
			// A string-to-string dictionary is copied into a new object map, so edits to the
			// result do not reach the original.
			if (v is Dictionary<string, string>) {
				Dictionary<string, object> d = new Dictionary<string, object> ();
				foreach (KeyValuePair<string, string> kv in (Dictionary<string, string>)v) {
					d [kv.Key] = kv.Value;
				}
				return new JsonObject (d);
			}
			Dictionary<string, object> dict = v as Dictionary<string, object>;
			// An object map is wrapped without copying, so edits through the returned JsonObject
			// also change this one.
			return dict == null ? null : new JsonObject (dict);
		}

		public string Serialize ()
		{
			return JsonSerializer.Serialize (m_dict);
		}

		static object read (JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				Dictionary<string, object> d = new Dictionary<string, object> ();
				foreach (JsonProperty p in e.EnumerateObject ()) {
					d [p.Name] = read (p.Value);
				}
				return d;
			case JsonValueKind.Array:
				List<object> l = new List<object> ();
				foreach (JsonElement i in e.EnumerateArray ()) {
					l.Add (read (i));
				}
				return l;
			case JsonValueKind.String:
				return e.GetString ();
			case JsonValueKind.Number:
				int n;
				long ln;
				// 42 becomes int, 3000000000 becomes long, and 1.5 becomes double.
				if (e.TryGetInt32 (out n)) {
					return n;
				}
				if (e.TryGetInt64 (out ln)) {
					return ln;
				}
				return e.GetDouble ();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			}
			// JSON null, and any other kind, maps to null.
			return null;
		}
	}
}
