/*
 * SimpleJSON's base node, its value node and the lazy creator. JSONNode gives every node the same
 * surface (indexers, Value, AsInt, AsObject, Childs, Count, Add, Remove, text and binary output), so
 * callers can walk parsed data without checking types. JSONData holds one value as text. A lookup
 * that misses hands back a JSONLazyCreator bound to the container (and key) that missed: it reads
 * as empty, and a value written into it is added to that container. Parse reads JSON text into
 * these nodes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		public virtual string Value
		{
			get { return string.Empty; }
			set { }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		/// <summary>
		/// The value read as an integer; text that is no number gives 0.
		/// </summary>
		public virtual int AsInt
		{
			get
			{
				int result;
				if (int.TryParse(this.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
				{
					return result;
				}
				double number;
				if (double.TryParse(this.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				{
					return (int)number;
				}
				return 0;
			}
			set { this.Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual JSONClass AsObject
		{
			get { return this as JSONClass; }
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

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public override string ToString()
		{
			return "JSONNode";
		}

		public virtual string ToString(string aPrefix)
		{
			return this.ToString();
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s);
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public static string Escape(string aText)
		{
			StringBuilder result = new StringBuilder();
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
			JSONNode result = ParseValue(aJSON, ref pos);
			SkipSpace(aJSON, ref pos);
			if (pos < aJSON.Length)
			{
				throw new FormatException("JSON: unexpected text at " + pos);
			}
			return result;
		}

		static void SkipSpace(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}

		static void Expect(string s, ref int pos, char c)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length || s[pos] != c)
			{
				throw new FormatException("JSON: '" + c + "' expected at " + pos);
			}
			pos++;
		}

		static JSONNode ParseValue(string s, ref int pos)
		{
			SkipSpace(s, ref pos);
			if (pos >= s.Length)
			{
				throw new FormatException("JSON: value expected at " + pos);
			}
			char c = s[pos];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				pos++;
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == '}')
				{
					pos++;
					return obj;
				}
				while (true)
				{
					SkipSpace(s, ref pos);
					string key = ParseString(s, ref pos);
					Expect(s, ref pos, ':');
					obj.Add(key, ParseValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ',')
					{
						pos++;
						continue;
					}
					Expect(s, ref pos, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				JSONArray array = new JSONArray();
				pos++;
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == ']')
				{
					pos++;
					return array;
				}
				while (true)
				{
					array.Add(null, ParseValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ',')
					{
						pos++;
						continue;
					}
					Expect(s, ref pos, ']');
					return array;
				}
			}
			if (c == '"')
			{
				return new JSONData(ParseString(s, ref pos));
			}
			int start = pos;
			while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
			{
				pos++;
			}
			if (pos == start)
			{
				throw new FormatException("JSON: unexpected '" + c + "' at " + pos);
			}
			return new JSONData(s.Substring(start, pos - start));
		}

		static string ParseString(string s, ref int pos)
		{
			if (pos >= s.Length || s[pos] != '"')
			{
				throw new FormatException("JSON: string expected at " + pos);
			}
			pos++;
			StringBuilder text = new StringBuilder();
			while (pos < s.Length && s[pos] != '"')
			{
				char c = s[pos++];
				if (c != '\\')
				{
					text.Append(c);
					continue;
				}
				if (pos >= s.Length)
				{
					break;
				}
				char e = s[pos++];
				switch (e)
				{
					case 'n': text.Append('\n'); break;
					case 'r': text.Append('\r'); break;
					case 't': text.Append('\t'); break;
					case 'b': text.Append('\b'); break;
					case 'f': text.Append('\f'); break;
					case 'u':
						text.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber));
						pos += 4;
						break;
					default: text.Append(e); break;
				}
			}
			if (pos >= s.Length)
			{
				throw new FormatException("JSON: unterminated string");
			}
			pos++;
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
			get { return this.m_Data; }
			set { this.m_Data = value; }
		}

		public override string ToString()
		{
			return "\"" + JSONNode.Escape(this.m_Data) + "\"";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)3);
			aWriter.Write(this.m_Data);
		}
	}

	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode)
		{
			this.m_Node = aNode;
			this.m_Key = null;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			this.m_Node = aNode;
			this.m_Key = aKey;
		}

		/// <summary>
		/// Puts the written node where the lookup missed: under the key in an object, at the end of
		/// an array.
		/// </summary>
		private void Set(JSONNode aVal)
		{
			if (this.m_Key == null)
			{
				this.m_Node.Add(null, aVal);
			}
			else
			{
				this.m_Node[this.m_Key] = aVal;
			}
			this.m_Node = null;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set
			{
				JSONArray array = new JSONArray();
				array.Add(null, value);
				this.Set(array);
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass obj = new JSONClass();
				obj.Add(aKey, value);
				this.Set(obj);
			}
		}

		public override string Value
		{
			get { return string.Empty; }
			set { this.Set(new JSONData(value)); }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			JSONClass obj = new JSONClass();
			obj.Add(aKey, aItem);
			this.Set(obj);
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
