/*
 * SimpleJSON's base node, its value node and the lazy creator. JSONNode gives every node the same
 * surface (indexers, Value, AsInt, AsObject, Childs, Count, Add, Remove, text and binary output), so
 * callers can walk parsed data without checking types. JSONData holds one value as text. A lookup
 * that misses hands back a JSONLazyCreator, which reads as empty and whose own lookups miss again.
 * Parse reads JSON text into these nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// Every member here gives an empty answer, so a subclass overrides only what it holds. A node
	/// with no children gives null from its indexers, and a further lookup on that null throws.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get
			{
				return null;
			}
			// Assigning through the indexer on a node without children has no effect.
			set
			{
			}
		}

		public virtual JSONNode this[string aKey]
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public virtual string Value
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual int Count
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// The sequence yields nothing, so a foreach over a childless node runs zero times.
		/// </summary>
		public virtual IEnumerable<JSONNode> Childs
		{
			get
			{
				yield break;
			}
		}

		/// <summary>
		/// The value read as an integer; text that is no number gives 0.
		/// </summary>
		public virtual int AsInt
		{
			get
			{
				int result;
				// Whole numbers are tried first, in the invariant culture, so "42" gives 42
				// whatever the machine's locale.
				if (int.TryParse(this.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				double number;
				// If the value is not a whole number, it is read as a double and cast, which
				// truncates toward zero: "3.7" gives 3, "-2.9" gives -2 and "1e3" gives 1000.
				if (double.TryParse(this.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					return (int)number;
				}
				// Text such as "true", "null" or the empty Value of a childless node gives 0.
				return 0;
			}
		}

		public virtual JSONClass AsObject
		{
			get
			{
				// The cast gives null for any node that is not a JSONClass.
				return this as JSONClass;
			}
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		/// <summary>
		/// The base class removes nothing and hands back the node it was given.
		/// </summary>
		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public virtual string ToString(string aPrefix)
		{
			return this.ToString();
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}

		/// <summary>
		/// A null node converts to a null string; any other node converts to its Value.
		/// </summary>
		public static implicit operator string(JSONNode aNode)
		{
			return aNode == null ? null : aNode.Value;
		}

		public static string Escape(string aText)
		{
			StringBuilder result = new StringBuilder();
			// Only the backslash, the quote and five control characters are escaped; every other
			// character, including other control characters, is copied as it is.
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': result.Append("\\\\"); break;
					case '"': result.Append("\\\""); break;
					case '\n': result.Append("\\n"); break;
					case '\r': result.Append("\\r"); break;
					case '\t': result.Append("\\t"); break;
					case '\b': result.Append("\\b"); break;
					case '\f': result.Append("\\f"); break;
					default: result.Append(c); break;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Reads one JSON value. Objects become JSONClass, arrays JSONArray, and strings, numbers,
		/// true, false and null become JSONData holding their text. Malformed text throws.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			int pos = 0;
			// Only whitespace may follow the value. For "1 2", ParseValue stops at position 1,
			// SkipSpace moves on to 2, and the check throws at 2.
			JSONNode result = ParseValue(aJSON, ref pos);
			SkipSpace(aJSON, ref pos);
			if (pos < aJSON.Length)
			{
				throw new FormatException("JSON: unexpected text at " + pos);
			}
			return result;
		}

		private static void SkipSpace(string aJSON, ref int aPos)
		{
			while (aPos < aJSON.Length && char.IsWhiteSpace(aJSON[aPos]))
			{
				aPos++;
			}
		}

		private static void Expect(string aJSON, ref int aPos, char aChar)
		{
			SkipSpace(aJSON, ref aPos);
			// Whitespace before the expected character is skipped first, so { "a" : 1 } reads like
			// {"a":1}.
			if (aPos >= aJSON.Length || aJSON[aPos] != aChar)
			{
				throw new FormatException("JSON: '" + aChar + "' expected at " + aPos);
			}
			aPos++;
		}

		private static JSONNode ParseValue(string aJSON, ref int aPos)
		{
			SkipSpace(aJSON, ref aPos);
			if (aPos >= aJSON.Length)
			{
				throw new FormatException("JSON: value expected at " + aPos);
			}
			char c = aJSON[aPos];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				aPos++;
				SkipSpace(aJSON, ref aPos);
				if (aPos < aJSON.Length && aJSON[aPos] == '}')
				{
					aPos++;
					return obj;
				}
				while (true)
				{
					SkipSpace(aJSON, ref aPos);
					// A trailing comma, as in {"a":1,}, leads here with the position on '}', and
					// ParseString throws.
					string key = ParseString(aJSON, ref aPos);
					Expect(aJSON, ref aPos, ':');
					obj.Add(key, ParseValue(aJSON, ref aPos));
					SkipSpace(aJSON, ref aPos);
					if (aPos < aJSON.Length && aJSON[aPos] == ',')
					{
						aPos++;
						continue;
					}
					Expect(aJSON, ref aPos, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				JSONArray array = new JSONArray();
				aPos++;
				SkipSpace(aJSON, ref aPos);
				if (aPos < aJSON.Length && aJSON[aPos] == ']')
				{
					aPos++;
					return array;
				}
				while (true)
				{
					array.Add(null, ParseValue(aJSON, ref aPos));
					SkipSpace(aJSON, ref aPos);
					if (aPos < aJSON.Length && aJSON[aPos] == ',')
					{
						aPos++;
						continue;
					}
					Expect(aJSON, ref aPos, ']');
					return array;
				}
			}
			if (c == '"')
			{
				// Quoted and bare values both become JSONData, so "5" and 5 give the same Value,
				// "5".
				return new JSONData(ParseString(aJSON, ref aPos));
			}
			int start = aPos;
			// Letters, digits, '-', '+' and '.' are gathered without checking the form, so true,
			// null, 1.2.3 and abc each become JSONData with that text; null is the text "null",
			// not a null node.
			while (aPos < aJSON.Length && (char.IsLetterOrDigit(aJSON[aPos]) || aJSON[aPos] == '-' || aJSON[aPos] == '+' || aJSON[aPos] == '.'))
			{
				aPos++;
			}
			// A character that starts no value, such as a stray ':' or '}', throws here.
			if (aPos == start)
			{
				throw new FormatException("JSON: unexpected '" + c + "' at " + aPos);
			}
			return new JSONData(aJSON.Substring(start, aPos - start));
		}

		private static string ParseString(string aJSON, ref int aPos)
		{
			if (aPos >= aJSON.Length || aJSON[aPos] != '"')
			{
				throw new FormatException("JSON: string expected at " + aPos);
			}
			aPos++;
			StringBuilder text = new StringBuilder();
			// An escaped quote is used up in the escape branch, so the loop ends only at an
			// unescaped quote: the input a\"b gives a"b.
			while (aPos < aJSON.Length && aJSON[aPos] != '"')
			{
				char c = aJSON[aPos++];
				if (c != '\\')
				{
					text.Append(c);
					continue;
				}
				// A backslash as the last character ends the loop, and the check below then throws
				// for an unterminated string.
				if (aPos >= aJSON.Length)
				{
					break;
				}
				char e = aJSON[aPos++];
				switch (e)
				{
					case 'n': text.Append('\n'); break;
					case 'r': text.Append('\r'); break;
					case 't': text.Append('\t'); break;
					case 'b': text.Append('\b'); break;
					case 'f': text.Append('\f'); break;
					case 'u':
						text.Append((char)int.Parse(aJSON.Substring(aPos, 4), NumberStyles.HexNumber));
						aPos += 4;
						break;
					// Any other escaped character stands for itself: \" gives ", \/ gives /, and
					// \q gives q.
					default: text.Append(e); break;
				}
			}
			if (aPos >= aJSON.Length)
			{
				throw new FormatException("JSON: unterminated string");
			}
			// This steps past the closing quote, so the caller continues after the string.
			aPos++;
			return text.ToString();
		}
	}

	public class JSONData : JSONNode
	{
		private string m_Data;

		public JSONData(string aData)
		{
			this.m_Data = aData;
		}

		public override string Value
		{
			get
			{
				return this.m_Data;
			}
		}
	}

	/// <summary>
	/// Both constructors ignore their arguments, so the node stays empty: Value is "", Count is 0
	/// and AsInt is 0. Its setters are the base ones, so assigning through it has no effect.
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		public JSONLazyCreator(JSONNode aNode)
		{
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				// Each lookup makes a new creator, so a chain of missing keys or indexes never
				// reaches null.
				return new JSONLazyCreator(this);
			}
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				return new JSONLazyCreator(this, aKey);
			}
		}
	}
}
