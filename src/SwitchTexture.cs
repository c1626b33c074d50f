/*
 * Swaps the main texture between texture1 and texture2 every 0.1 seconds.
 */
using UnityEngine;

public class SwitchTexture : MonoBehaviour 
{	
	public Texture texture1;
	public Texture texture2;
	
	private float canSwitch;

	void Start() 
	{
		canSwitch = Time.time;
	}
	
	void Update() 
	{
		if (Time.time > canSwitch)
		{
			if (renderer.material.mainTexture == texture1)
			    renderer.material.mainTexture = texture2;
			else
				renderer.material.mainTexture = texture1;
			
			// Stepping the old deadline keeps the average rate steady across slow frames.
			canSwitch += 0.1f;
		}
	}
}
