using UnityEngine;

/// <summary>
/// Holds its object at startPosition under its parent, turned as the main camera.
/// </summary>
public class CopyRotation : MonoBehaviour
{
	[HideInInspector]
	public Vector3 startPosition;

	void Awake()
	{
		startPosition = transform.localPosition;
	}

	void Update()
	{
		transform.localPosition = startPosition;
		if (Camera.main)
		{
			transform.rotation = Camera.main.transform.rotation;
		}
	}
}
