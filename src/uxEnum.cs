using UnityEngine;

/// <summary>
/// One of a list of options, shared by several controls; Value is the current option, and setting it
/// picks the option equal to it.
/// </summary>
public class uxEnum : MonoBehaviour, uxIDescriptable
{
	public uxString[] m_options;

	public int m_index;

	public int Integer
	{
		get { return m_index; }
		set { m_index = value; }
	}

	public uxString Value
	{
		get { return m_index >= 0 && m_index < m_options.Length ? m_options[m_index] : new uxString(); }
		set
		{
			int index = System.Array.IndexOf(m_options, value);
			if (index >= 0)
			{
				m_index = index;
			}
		}
	}

	public string Description
	{
		get { return string.Format("{0} = {1}", name, Value.m_value); }
	}
}
