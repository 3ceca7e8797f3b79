// Stand-in for the MiniJSON helper of the billing plugin: JSON text to Hashtable / ArrayList / string / double / bool / null and back.
using System.Collections;
using System.Globalization;
using System.Text;

public static class MiniJSON
{
	public static string jsonEncode(object json)
	{
		var sb = new StringBuilder();
		Encode(json, sb);
		return sb.ToString();
	}

	// null for malformed text
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		int i = 0;
		try
		{
			object value = Parse(json, ref i);
			Skip(json, ref i);
			return i == json.Length ? value : null;
		}
		catch (System.SystemException) { return null; }
	}

	static void Encode(object o, StringBuilder sb)
	{
		if (o == null) sb.Append("null");
		else if (o is string || o is char) EncodeString(o.ToString(), sb);
		else if (o is bool) sb.Append((bool)o ? "true" : "false");
		else if (o is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in (IDictionary)o)
			{
				if (!first) sb.Append(',');
				first = false;
				EncodeString(e.Key.ToString(), sb);
				sb.Append(':');
				Encode(e.Value, sb);
			}
			sb.Append('}');
		}
		else if (o is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object e in (IEnumerable)o)
			{
				if (!first) sb.Append(',');
				first = false;
				Encode(e, sb);
			}
			sb.Append(']');
		}
		else sb.Append(System.Convert.ToDouble(o, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
	}

	static void EncodeString(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			if (c == '"' || c == '\\') sb.Append('\\').Append(c);
			else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
			else sb.Append(c);
		}
		sb.Append('"');
	}

	static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

	static object Parse(string s, ref int i)
	{
		Skip(s, ref i);
		char c = s[i];
		if (c == '{')
		{
			var table = new Hashtable();
			i++;
			Skip(s, ref i);
			if (s[i] == '}') { i++; return table; }
			while (true)
			{
				Skip(s, ref i);
				string key = ParseString(s, ref i);
				Skip(s, ref i);
				Expect(s, ref i, ':');
				table[key] = Parse(s, ref i);
				Skip(s, ref i);
				if (s[i] == '}') { i++; return table; }
				Expect(s, ref i, ',');
			}
		}
		if (c == '[')
		{
			var list = new ArrayList();
			i++;
			Skip(s, ref i);
			if (s[i] == ']') { i++; return list; }
			while (true)
			{
				list.Add(Parse(s, ref i));
				Skip(s, ref i);
				if (s[i] == ']') { i++; return list; }
				Expect(s, ref i, ',');
			}
		}
		if (c == '"') return ParseString(s, ref i);
		if (Word(s, ref i, "true")) return true;
		if (Word(s, ref i, "false")) return false;
		if (Word(s, ref i, "null")) return null;
		int start = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
		return double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static bool Word(string s, ref int i, string word)
	{
		if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
		i += word.Length;
		return true;
	}

	static void Expect(string s, ref int i, char c)
	{
		if (s[i] != c) throw new System.FormatException();
		i++;
	}

	static string ParseString(string s, ref int i)
	{
		Expect(s, ref i, '"');
		var sb = new StringBuilder();
		while (s[i] != '"')
		{
			char c = s[i++];
			if (c != '\\') { sb.Append(c); continue; }
			c = s[i++];
			switch (c)
			{
				case 'n': sb.Append('\n'); break;
				case 't': sb.Append('\t'); break;
				case 'r': sb.Append('\r'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
				default: sb.Append(c); break;
			}
		}
		i++;
		return sb.ToString();
	}
}
