using System.Linq;
using UnityEngine;

/// <summary>
/// Something that can say what it is or does, for the toolkit's descriptions.
/// </summary>
public interface uxIDescriptable
{
	string Description { get; }
}

public interface uxICallbackHolder
{
	uxCallbackCollection_t Callbacks { get; }
}

public delegate void uxLoadingPlaneClosedEventHandler();

/// <summary>
/// The name of a control, as set in the inspector.
/// </summary>
[System.Serializable]
public class uxComponentName_t
{
	public string m_value;
}

/// <summary>
/// The callbacks that a control runs when it is used; true when it holds one.
/// </summary>
public class uxCallbackCollection_t : uxIDescriptable
{
	private readonly uxCallback[] m_callbacks;

	public uxCallbackCollection_t(uxCallback[] callbacks)
	{
		m_callbacks = callbacks ?? new uxCallback[0];
	}

	public string Description
	{
		get
		{
			return string.Join(", ", m_callbacks.OfType<uxIDescriptable>().Select(x => x.Description).Where(x => !string.IsNullOrEmpty(x)).ToArray());
		}
	}

	public void OnCallback(Component sender, string name)
	{
		foreach (uxCallback callback in m_callbacks)
		{
			if (callback)
			{
				callback.OnCallback(sender, name);
			}
		}
	}

	public static implicit operator uxCallbackCollection_t(uxCallback[] callbacks)
	{
		return new uxCallbackCollection_t(callbacks);
	}

	public static implicit operator bool(uxCallbackCollection_t collection)
	{
		return collection != null && collection.m_callbacks.Any(x => x);
	}
}
