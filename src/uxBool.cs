using UnityEngine;

/// <summary>
/// A value that several controls share.
/// </summary>
public class uxBool : MonoBehaviour, uxIDescriptable
{
	public bool m_value;

	public bool Value
	{
		get { return m_value; }
		set { m_value = value; }
	}

	public string Description
	{
		get { return string.Format("{0} = {1}", name, m_value); }
	}
}
