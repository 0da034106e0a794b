// Stand-in for the SimpleJSON parser (namespace SimpleJSON), written from the calls in src/:
// JSON.Parse, nodes read by key and index, Count, AsInt, Value, assignment from a string, and
// ToString() writing the JSON back (it is the body the feedback form posts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		enum Kind { Object, Array, String, Number, Bool, Null }

		Kind mKind;
		string mValue = "";
		readonly List<KeyValuePair<string, JSONNode>> mFields = new List<KeyValuePair<string, JSONNode>>();
		readonly List<JSONNode> mItems = new List<JSONNode>();

		JSONNode(Kind kind, string value = "") { mKind = kind; mValue = value; }

		public static implicit operator JSONNode(string s) { return new JSONNode(Kind.String, s); }

		public JSONNode this[string key]
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> f in mFields) if (f.Key == key) return f.Value;
				// A missing key gives a new Null node that is not attached to this object, so
				// assigning into it changes nothing here; real SimpleJSON returns a lazy creator
				// that adds the key to its parent once a value is assigned into it.
				return new JSONNode(Kind.Null);
			}
			set
			{
				for (int i = 0; i < mFields.Count; i++)
					if (mFields[i].Key == key) { mFields[i] = new KeyValuePair<string, JSONNode>(key, value); return; }
				mKind = Kind.Object;
				mFields.Add(new KeyValuePair<string, JSONNode>(key, value));
			}
		}

		public JSONNode this[int index]
		{
			get { return index >= 0 && index < mItems.Count ? mItems[index] : new JSONNode(Kind.Null); }
			set { if (index >= 0 && index < mItems.Count) mItems[index] = value; else mItems.Add(value); }
		}

		public int Count { get { return mKind == Kind.Array ? mItems.Count : mFields.Count; } }
		public string Value { get { return mKind == Kind.Null ? "" : mValue; } }
		public int AsInt
		{
			get
			{
				double d;
				return double.TryParse(mValue, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		void Write(StringBuilder sb)
		{
			switch (mKind)
			{
				case Kind.Object:
					sb.Append('{');
					for (int i = 0; i < mFields.Count; i++)
					{
						if (i > 0) sb.Append(',');
						Quote(sb, mFields[i].Key);
						sb.Append(':');
						mFields[i].Value.Write(sb);
					}
					sb.Append('}');
					break;
				case Kind.Array:
					sb.Append('[');
					for (int i = 0; i < mItems.Count; i++)
					{
						if (i > 0) sb.Append(',');
						mItems[i].Write(sb);
					}
					sb.Append(']');
					break;
				case Kind.String: Quote(sb, mValue); break;
				case Kind.Null: sb.Append("null"); break;
				default: sb.Append(mValue); break;
			}
		}

		static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		internal static JSONNode Parse(string text, ref int i)
		{
			SkipSpace(text, ref i);
			if (i >= text.Length) throw new FormatException("JSON: unexpected end");
			char c = text[i];
			if (c == '{')
			{
				JSONNode node = new JSONNode(Kind.Object);
				i++;
				SkipSpace(text, ref i);
				if (text[i] == '}') { i++; return node; }
				while (true)
				{
					SkipSpace(text, ref i);
					string key = ReadString(text, ref i);
					SkipSpace(text, ref i);
					Expect(text, ref i, ':');
					node.mFields.Add(new KeyValuePair<string, JSONNode>(key, Parse(text, ref i)));
					SkipSpace(text, ref i);
					if (text[i] == ',') { i++; continue; }
					Expect(text, ref i, '}');
					return node;
				}
			}
			if (c == '[')
			{
				JSONNode node = new JSONNode(Kind.Array);
				i++;
				SkipSpace(text, ref i);
				if (text[i] == ']') { i++; return node; }
				while (true)
				{
					node.mItems.Add(Parse(text, ref i));
					SkipSpace(text, ref i);
					if (text[i] == ',') { i++; continue; }
					Expect(text, ref i, ']');
					return node;
				}
			}
			if (c == '"') return new JSONNode(Kind.String, ReadString(text, ref i));
			int start = i;
			while (i < text.Length && ",]} \t\r\n".IndexOf(text[i]) < 0) i++;
			string word = text.Substring(start, i - start);
			if (word == "true" || word == "false") return new JSONNode(Kind.Bool, word);
			if (word == "null") return new JSONNode(Kind.Null);
			double d;
			if (!double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) throw new FormatException("JSON: bad value " + word);
			return new JSONNode(Kind.Number, word);
		}

		static void SkipSpace(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: expected " + c);
			i++;
		}

		static string ReadString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			StringBuilder sb = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			i++;
			return sb.ToString();
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int i = 0;
			return JSONNode.Parse(text, ref i);
		}
	}
}
