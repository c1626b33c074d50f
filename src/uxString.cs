using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A localisation key; as a string, its text in the localisation table, or the key itself where the
/// table has none.
/// </summary>
[System.Serializable]
public class uxString
{
	private static Dictionary<string, string> s_table;

	public string m_value;

	public uxString()
	{
	}

	public uxString(string key)
	{
		m_value = key;
	}

	/// <summary>
	/// The table is Resources/localization.txt, one "key = text" a line.
	/// </summary>
	private static Dictionary<string, string> Table
	{
		get
		{
			if (s_table == null)
			{
				s_table = new Dictionary<string, string>();
				var asset = Resources.Load("localization") as TextAsset;
				foreach (string line in asset ? asset.text.Split('\n') : new string[0])
				{
					int separator = line.IndexOf('=');
					if (separator > 0)
					{
						s_table[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
					}
				}
			}
			return s_table;
		}
	}

	public override string ToString()
	{
		string text;
		if (string.IsNullOrEmpty(m_value))
		{
			return string.Empty;
		}
		return Table.TryGetValue(m_value, out text) ? text : m_value;
	}

	public override bool Equals(object obj)
	{
		var other = obj as uxString;
		return other != null && other.m_value == m_value;
	}

	public override int GetHashCode()
	{
		return m_value != null ? m_value.GetHashCode() : 0;
	}

	public static implicit operator uxString(string key)
	{
		return new uxString(key);
	}

	public static implicit operator string(uxString value)
	{
		return value != null ? value.ToString() : string.Empty;
	}

	public static implicit operator bool(uxString value)
	{
		return value != null && !string.IsNullOrEmpty(value.m_value);
	}
}
