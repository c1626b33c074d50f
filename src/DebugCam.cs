/*
 * Moves the object across the x–z plane each frame, driven by the arrow keys or a held left mouse
 * button, at speedX and speedZ units per second.
 */
using UnityEngine;

public class DebugCam : MonoBehaviour
{
	public float speedX = 1.0f;
	public float speedZ = 1.0f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos = transform.position;

		// Right wins when both arrows are held. Key and mouse steps add together, so using both
		// moves twice as fast.
		if( Input.GetKey( KeyCode.RightArrow ) )
			pos.x += speedX * Time.deltaTime;
		else if( Input.GetKey( KeyCode.LeftArrow ) )
			pos.x -= speedX * Time.deltaTime;

		if( Input.GetKey( KeyCode.UpArrow ) )
			pos.z += speedZ * Time.deltaTime;
		else if( Input.GetKey( KeyCode.DownArrow ) )
			pos.z -= speedZ * Time.deltaTime;

		if( Input.GetMouseButton( 0 ) )
		{
			// Maps the pointer to -1..1, with 0 at screen centre. For example, 70% of the width
			// gives (0.7-0.5)*2 = 0.4, which is past the 0.2 dead zone, so the object moves right.
			float x = ( Input.mousePosition.x / Screen.width - 0.5f ) * 2f;
			float z = ( Input.mousePosition.y / Screen.height - 0.5f ) * 2f;

			if( x > 0.2f )
				pos.x += speedX * Time.deltaTime;
			else if( x < -0.2f )
				pos.x -= speedX * Time.deltaTime;
			
			if( z > 0.2f )
				pos.z += speedZ * Time.deltaTime;
			else if( z < -0.2f )
				pos.z -= speedZ * Time.deltaTime;
		}
	
		transform.position = pos;
	}
}
