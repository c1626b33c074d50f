using UnityEngine;

/// <summary>
/// Hands each published event to every active component that handles its type.
/// </summary>
public class EventRouter : ZalvoBex.Singleton<EventRouter>
{
	public void Publish<T>(T evt)
	{
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
		{
			var handler = behaviour as IHandler<T>;
			if (handler != null && behaviour.enabled)
			{
				handler.Handle(evt);
			}
		}
	}
}
