/*
 * At start, drops the object onto the first collider below a point 2 units above it, and draws a
 * 1×2×1 gizmo box standing on that spot.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
	void Start()
	{
		// let it drop to terrain/floor
		RaycastHit hitInfo;
		if( Physics.Raycast( transform.position + Vector3.up * 2f, Vector3.down, out hitInfo ) )
		{
			transform.position = hitInfo.point;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawCube( transform.position + new Vector3( 0f, 1f, 0f ), new Vector3( 1f, 2f, 1f ) );
	}
}
