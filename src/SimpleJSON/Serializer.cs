/*
 * SimpleJSON's array and object nodes, plus a small static JSON helper. JSONArray keeps its
 * children in a list and JSONClass keeps them in a string-keyed dictionary. Both can render
 * themselves as compact text, as indented text through a prefix that grows by three spaces per
 * level, or as binary output that writes a tag byte, the child count and then each child.
 * JSON.Parse hands parsing to JSONNode, and ConvertJson builds a flat object string from a
 * dictionary.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		private List<JSONNode> m_List = new List<JSONNode>();

		/// <summary>
		/// Reads outside 0..Count-1 return a new JSONLazyCreator bound to this array instead of
		/// null or an exception. Writes outside that range append rather than grow the list to the
		/// index, so setting [10] on an empty array stores the value at index 0.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= this.m_List.Count)
				{
					return new JSONLazyCreator(this);
				}
				return this.m_List[aIndex];
			}
			set
			{
				if (aIndex < 0 || aIndex >= this.m_List.Count)
				{
					this.m_List.Add(value);
				}
				else
				{
					this.m_List[aIndex] = value;
				}
			}
		}

		/// <summary>
		/// An array has no keys, so a keyed read always yields a lazy creator and a keyed write
		/// appends.
		/// </summary>
		public override JSONNode this[string aKey]
		{
			get
			{
				return new JSONLazyCreator(this);
			}
			set
			{
				this.m_List.Add(value);
			}
		}

		public override int Count
		{
			get
			{
				return this.m_List.Count;
			}
		}

		/// <summary>
		/// The key is ignored, so the item always goes to the end of the list.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			this.m_List.Add(aItem);
		}

		/// <summary>
		/// An out-of-range index returns null and leaves the list unchanged.
		/// </summary>
		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= this.m_List.Count)
			{
				return null;
			}
			JSONNode result = this.m_List[aIndex];
			this.m_List.RemoveAt(aIndex);
			return result;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			this.m_List.Remove(aNode);
			return aNode;
		}

		/// <summary>
		/// Iterates lazily, so changing m_List while enumerating makes the underlying list
		/// enumerator throw.
		/// </summary>
		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (JSONNode node in this.m_List)
				{
					yield return node;
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (JSONNode node in this.m_List)
			{
				yield return node;
			}
		}

		public override string ToString()
		{
			string text = "[ ";
			foreach (JSONNode node in this.m_List)
			{
				// The text starts as "[ " (length 2), so the comma is skipped only before the
				// first element.
				if (text.Length > 2)
				{
					text += ", ";
				}
				text += node.ToString();
			}
			return text + " ]";
		}

		public override string ToString(string aPrefix)
		{
			string text = "[ ";
			foreach (JSONNode node in this.m_List)
			{
				// The check is against 3 because the text starts as "[ ", and after the first
				// element a newline and indent have made it longer.
				if (text.Length > 3)
				{
					text += ", ";
				}
				text = text + "\n" + aPrefix + "   ";
				text += node.ToString(aPrefix + "   ");
			}
			return text + "\n" + aPrefix + "]";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			// The tag byte comes first, followed by the count and then each child's own Serialize
			// output in list order.
			aWriter.Write((byte)1);
			aWriter.Write(this.m_List.Count);
			for (int i = 0; i < this.m_List.Count; i++)
			{
				this.m_List[i].Serialize(aWriter);
			}
		}
	}
	public class JSONClass : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		/// <summary>
		/// Reading a missing key returns a JSONLazyCreator that carries the key, while writing to a
		/// key inserts it or overwrites the existing value.
		/// </summary>
		public override JSONNode this[string aKey]
		{
			get
			{
				if (this.m_Dict.ContainsKey(aKey))
				{
					return this.m_Dict[aKey];
				}
				return new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (this.m_Dict.ContainsKey(aKey))
				{
					this.m_Dict[aKey] = value;
				}
				else
				{
					this.m_Dict.Add(aKey, value);
				}
			}
		}

		/// <summary>
		/// A positional index follows the dictionary's enumeration order, and out-of-range reads
		/// return null rather than a lazy creator. Out-of-range writes are silently ignored.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= this.m_Dict.Count)
				{
					return null;
				}
				return this.m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (aIndex < 0 || aIndex >= this.m_Dict.Count)
				{
					return;
				}
				string key = this.m_Dict.ElementAt(aIndex).Key;
				this.m_Dict[key] = value;
			}
		}

		public override int Count
		{
			get
			{
				return this.m_Dict.Count;
			}
		}

		/// <summary>
		/// Gives a shallow copy with each child's Value, so nested nodes are flattened to whatever
		/// their Value property returns.
		/// </summary>
		public Dictionary<string, object> GetData()
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			foreach (string key in this.m_Dict.Keys)
			{
				dictionary[key] = this.m_Dict[key].Value;
			}
			return dictionary;
		}

		/// <summary>
		/// A duplicate key replaces the old item. A null or empty key stores the item under a fresh
		/// GUID string, so keyless items pile up instead of overwriting each other.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			if (!string.IsNullOrEmpty(aKey))
			{
				if (this.m_Dict.ContainsKey(aKey))
				{
					this.m_Dict[aKey] = aItem;
				}
				else
				{
					this.m_Dict.Add(aKey, aItem);
				}
			}
			else
			{
				this.m_Dict.Add(Guid.NewGuid().ToString(), aItem);
			}
		}

		public override JSONNode Remove(string aKey)
		{
			if (!this.m_Dict.ContainsKey(aKey))
			{
				return null;
			}
			JSONNode result = this.m_Dict[aKey];
			this.m_Dict.Remove(aKey);
			return result;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= this.m_Dict.Count)
			{
				return null;
			}
			KeyValuePair<string, JSONNode> entry = this.m_Dict.ElementAt(aIndex);
			this.m_Dict.Remove(entry.Key);
			return entry.Value;
		}

		/// <summary>
		/// When no entry holds aNode, First throws, and the catch turns that into a null result.
		/// Only the first matching key is removed.
		/// </summary>
		public override JSONNode Remove(JSONNode aNode)
		{
			JSONNode result;
			try
			{
				string key = (
					from k in this.m_Dict
					where k.Value == aNode
					select k.Key).First();
				this.m_Dict.Remove(key);
				result = aNode;
			}
			catch
			{
				result = null;
			}
			return result;
		}

		public override IEnumerable<JSONNode> Childs
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> entry in this.m_Dict)
				{
					yield return entry.Value;
				}
			}
		}

		/// <summary>
		/// Unlike Childs, plain enumeration yields KeyValuePair&lt;string, JSONNode&gt; items
		/// rather than the nodes themselves.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<string, JSONNode> entry in this.m_Dict)
			{
				yield return entry;
			}
		}

		public override string ToString()
		{
			string text = "{";
			foreach (KeyValuePair<string, JSONNode> entry in this.m_Dict)
			{
				// The text starts as "{" (length 1), and the first entry always pushes it past 2,
				// so every later entry gets a leading comma.
				if (text.Length > 2)
				{
					text += ", ";
				}
				text += "\"" + JSONNode.Escape(entry.Key) + "\":" + entry.Value.ToString();
			}
			return text + "}";
		}

		public override string ToString(string aPrefix)
		{
			string text = "{ ";
			foreach (KeyValuePair<string, JSONNode> entry in this.m_Dict)
			{
				if (text.Length > 3)
				{
					text += ", ";
				}
				text = text + "\n" + aPrefix + "   ";
				text += "\"" + JSONNode.Escape(entry.Key) + "\" : " + entry.Value.ToString(aPrefix + "   ");
			}
			return text + "\n" + aPrefix + "}";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			// Each entry is written as its key string followed by its node's serialized form.
			aWriter.Write((byte)2);
			aWriter.Write(this.m_Dict.Count);
			foreach (string key in this.m_Dict.Keys)
			{
				aWriter.Write(key);
				this.m_Dict[key].Serialize(aWriter);
			}
		}
	}
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}

		/// <summary>
		/// Every value is written inside quotes, so numbers and booleans come out as JSON strings.
		/// For {a:1} the loop builds {"a":"1", and the trailing comma is trimmed before the closing
		/// brace; an empty dictionary gives {}.
		/// </summary>
		public static string ConvertJson(Dictionary<object, object> data)
		{
			string text = "{";
			foreach (KeyValuePair<object, object> entry in data)
			{
				text += "\"" + JSONNode.Escape(entry.Key.ToString()) + "\":\"" + JSONNode.Escape(Convert.ToString(entry.Value)) + "\",";
			}
			return text.Trim(',') + "}";
		}
	}
}
