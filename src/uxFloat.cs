using UnityEngine;

/// <summary>
/// A value that several controls share.
/// </summary>
public class uxFloat : MonoBehaviour, uxIDescriptable
{
	public float m_value;

	public float Value
	{
		get { return m_value; }
		set { m_value = value; }
	}

	public string Description
	{
		get { return string.Format("{0} = {1}", name, m_value); }
	}
}
