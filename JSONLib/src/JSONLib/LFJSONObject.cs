/*
 * Holds a JSON tree in LFJSONObject nodes and converts it to and from text. Parse lets
 * System.Text.Json read the text, then copies each element into a node and keeps numbers as their
 * raw text. Write walks the tree back to text, either compact or tab-indented. A node changes kind
 * when it is used: AddField makes it an object and Add makes it an array, whatever it was before.
 * Keys are never checked for duplicates, and lookups scan Keys from the front.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace JSONLib
{
	/// <summary>A JSON value of one of the kinds in JSONType. An object keeps its keys in Keys and their values, in the same order, in Items.</summary>
	public class LFJSONObject
	{
		/// <summary>
		/// A new node is NULL and writes as null until AddField or Add changes its kind.
		/// </summary>
		private JSONType type = JSONType.NULL;
		/// <summary>
		/// A string's value, or a number as it is written.
		/// </summary>
		private string text;

		/// <summary>
		/// An object fills Keys and Items in step; an array uses Items alone, and Keys stays empty.
		/// </summary>
		public List<string> Keys { get; } = new List<string>();
		public List<LFJSONObject> Items { get; } = new List<LFJSONObject>();

		/// <summary>
		/// Behaves like GetField: it gives null for a missing key, and also for arrays and scalars,
		/// whose Keys are empty.
		/// </summary>
		public LFJSONObject this[string key]
		{
			get { return GetField(key); }
		}

		public JSONType GetJSONType()
		{
			return type;
		}

		public void AddField(string key, string value)
		{
			// A null string becomes a JSON null node, not an empty string.
			AddField(key, value == null ? new LFJSONObject() : new LFJSONObject { type = JSONType.String, text = value });
		}

		public void AddField(string key, float value)
		{
			// The R format round-trips the float, so GetField(key, 0f) reads back exactly the
			// value written; for example, 0.1f is written as 0.1.
			AddField(key, new LFJSONObject { type = JSONType.Number, text = value.ToString("R", CultureInfo.InvariantCulture) });
		}

		public void AddField(string key, int value)
		{
			AddField(key, new LFJSONObject { type = JSONType.Number, text = value.ToString(CultureInfo.InvariantCulture) });
		}

		public void AddField(string key, LFJSONObject value)
		{
			// Sets the kind to Object on every call. A repeated key appends a second entry, which
			// GetField never reaches because the first match wins.
			type = JSONType.Object;
			Keys.Add(key);
			// A null value is stored as a NULL node, so Items never holds null and Write can call
			// into every item.
			Items.Add(value ?? new LFJSONObject());
		}

		public void Add(LFJSONObject value)
		{
			// Makes the node an array on every call; Keys is left untouched.
			type = JSONType.Array;
			Items.Add(value ?? new LFJSONObject());
		}

		public bool HasField(string key)
		{
			return Keys.Contains(key);
		}

		public LFJSONObject GetField(string key)
		{
			// Linear search: the first matching key wins.
			int index = Keys.IndexOf(key);
			return index < 0 ? null : Items[index];
		}

		public string GetField(string key, string fallback)
		{
			LFJSONObject field = GetField(key);
			// Returns the fallback when the field is missing or is not a string; for example, a
			// number field with fallback "x" gives "x".
			return field != null && field.type == JSONType.String ? field.text : fallback;
		}

		public float GetField(string key, float fallback)
		{
			LFJSONObject field = GetField(key);
			// Only Number nodes are parsed. Their text is the raw JSON number, so 1e3 reads as
			// 1000.
			return field != null && field.type == JSONType.Number ? float.Parse(field.text, CultureInfo.InvariantCulture) : fallback;
		}

		public string ToString(bool pretty)
		{
			StringBuilder sb = new StringBuilder();
			// Pretty output starts from a bare newline, so the root has no leading break and each
			// nesting level adds one tab.
			Write(sb, pretty ? "\n" : null);
			return sb.ToString();
		}

		/// <summary>
		/// newLine is null for compact text, else the line break and indentation this value starts at.
		/// </summary>
		private void Write(StringBuilder sb, string newLine)
		{
			if (type == JSONType.NULL) { sb.Append("null"); return; }
			if (type == JSONType.Number) { sb.Append(text); return; }
			if (type == JSONType.String) { WriteString(sb, text); return; }

			bool isObject = type == JSONType.Object;
			// The inner string is the line break plus one more tab, written before each child;
			// compact mode appends null, which adds nothing. For example, {"a":[1]} in pretty form
			// becomes {, newline, tab, "a": [, newline, two tabs, 1, newline, tab, ], newline, }.
			string inner = newLine == null ? null : newLine + "\t";
			sb.Append(isObject ? '{' : '[');
			for (int i = 0; i < Items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(inner);
				if (isObject)
				{
					WriteString(sb, Keys[i]);
					// Pretty mode adds a space after the colon.
					sb.Append(newLine == null ? ":" : ": ");
				}
				Items[i].Write(sb, inner);
			}
			// The closing bracket goes on the parent's indentation, so an empty object or array
			// stays as {} or [] on one line.
			if (Items.Count > 0) sb.Append(newLine);
			sb.Append(isObject ? '}' : ']');
		}

		private static void WriteString(StringBuilder sb, string value)
		{
			sb.Append('"');
			foreach (char c in value)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			sb.Append('"');
		}

		/// <summary>
		/// Reads JSON text. Throws FormatException for text that is not JSON, and for true and false, which no kind holds.
		/// </summary>
		public static LFJSONObject Parse(string text)
		{
			try
			{
				// The document is disposed on return, so FromElement first copies every string and
				// number out of it into the new nodes.
				using (JsonDocument document = JsonDocument.Parse(text))
				{
					return FromElement(document.RootElement);
				}
			}
			catch (JsonException e)
			{
				// Keeps the reader's error as the inner exception, so callers only need to catch
				// FormatException.
				throw new FormatException(e.Message, e);
			}
		}

		private static LFJSONObject FromElement(JsonElement element)
		{
			LFJSONObject result = new LFJSONObject();
			switch (element.ValueKind)
			{
				// JSON null needs no change, because a new node is already NULL.
				case JsonValueKind.Null:
					break;
				case JsonValueKind.String:
					result.type = JSONType.String;
					result.text = element.GetString();
					break;
				case JsonValueKind.Number:
					result.type = JSONType.Number;
					// GetRawText keeps the number as written, for example 1.50 or 2e3, so ToString
					// writes it back unchanged.
					result.text = element.GetRawText();
					break;
				case JsonValueKind.Object:
					result.type = JSONType.Object;
					// Properties are copied in document order, so Keys follows the order of the
					// text.
					foreach (JsonProperty property in element.EnumerateObject())
						result.AddField(property.Name, FromElement(property.Value));
					break;
				case JsonValueKind.Array:
					result.type = JSONType.Array;
					foreach (JsonElement item in element.EnumerateArray())
						result.Add(FromElement(item));
					break;
				default:
					throw new FormatException("JSON booleans are not a kind of LFJSONObject: " + element.GetRawText());
			}
			return result;
		}
	}
}
