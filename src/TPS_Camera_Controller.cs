/*
 * Runs an intro fly-in: the camera turns toward a point targetHeight above the player and moves
 * forward until its z passes theirs. Gameplay input stays off meanwhile. Near the player the Fader
 * object whitens the screen. Once the camera is past, input returns, the fader clears and the
 * camera rig is destroyed.
 */
using UnityEngine;

public class TPS_Camera_Controller : MonoBehaviour
{
	public float targetHeight = 2.2f;
	private float newlocalPositionY;
	private float newlocalPositionX;
	private float newlocalPositionZ;
	
	private float newRotationY;
	private float newRotationX;
	private float newRotationZ;
	private float newRotationW;
	
	public float followDamping;
	public float speed;
	
	private GameObject rambo;
	private GameObject fader;
	private FPInputMobile FPInput;
	
	void Start()
	{
		rambo = PlayerInstance.Instance.gameObject;
		fader = GameObject.FindWithTag("Fader");
		FPInput = rambo.GetComponent<FPInputMobile>();
		FPInput.AllowGameplayInput = false;
	}
	
	void Update()
	{
		if (rambo.transform && transform.position.z < rambo.transform.position.z)
		{
			//correct tilt and pan to aim at rambo
			Quaternion newRotation = Quaternion.LookRotation((rambo.transform.position + new Vector3(0, targetHeight, 0)) - transform.position);
			// Slerp by deltaTime times followDamping eases the turn, so a higher damping aims
			// faster.
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * followDamping);
			
			//advance forward
			transform.Translate(transform.forward * Time.deltaTime * speed);
			
			if (transform.position.z > rambo.transform.position.z - 1.5f)
				fader.SendMessage("SetToWhite", true, SendMessageOptions.DontRequireReceiver); //turn the screen to white, mask the camera popping
		}
		else if (transform.position.z > rambo.transform.position.z)
		{	
			FPInput.AllowGameplayInput = true;
			fader.SendMessage("SetToWhite", false, SendMessageOptions.DontRequireReceiver);
			fader.SendMessage("SetToClear", true, SendMessageOptions.DontRequireReceiver);
			// Destroying the parent also removes this camera, so this branch runs once.
			Destroy(transform.parent.gameObject); //DESTROY THIS ENTIRE CAM UNIT!			
		}
	}
}
