using UnityEngine;

/// <summary>
/// A component of which a scene holds one: the scene's, or else one on a new object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (!s_instance)
			{
				s_instance = FindObjectOfType<T>();
			}
			if (!s_instance)
			{
				s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_instance;
		}
	}
}
