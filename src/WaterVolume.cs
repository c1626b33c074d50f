using UnityEngine;

[RequireComponent( typeof(AudioSource) )]
public class WaterVolume : MonoBehaviour {
	/// <summary>
	/// Shared statics, so every water volume reports the same state and the player counts as in
	/// water if any volume sets it.
	/// </summary>
	public static bool s_InWater = false;
	public static bool s_WasInWater;
	// How many volumes the player is inside, so leaving one of two overlapping volumes keeps him in water.
	private static int s_VolumeCount;

	protected vp_FPPlayerEventHandler m_Player;
	protected FPCamera m_fpCamera;
	private vp_Timer.Handle showWeaponTimer = new vp_Timer.Handle();

	//swimming sound vars
	public AudioClip intoWater;
	public AudioClip[] loopWater;

	public AudioClip outofWater;

	protected virtual void Start () 
	{
		m_Player = Singleton<PlayerInstance>.Instance.GetComponent<vp_FPPlayerEventHandler>();
		m_fpCamera = Singleton<PlayerInstance>.Instance.GetComponentInChildren<FPCamera>();
		s_InWater = false;
		s_VolumeCount = 0;
	}

	private void OnDestroy()
	{
		showWeaponTimer.Cancel();
	}

	void Update()
	{
		// detects if the player is in the water
		// if yes, plays the sound: splash sound
		// and loops the sound of swimming
		// when getting out of the water plays a single sound

		if( s_InWater && !s_WasInWater )
		{
			audio.Stop();
			audio.PlayOneShot( intoWater );
			foreach (var child in Object.FindObjectOfType<FPCamera>().Children)
			{
				child.gameObject.SetActive(false);
			}
		}
		else if( s_InWater && s_WasInWater )
		{
			// A new random loop clip starts only after the previous one finishes and while the
			// game isn't paused.
			if( !audio.isPlaying && !m_Player.Pause.Get())
			{
				AudioClip clip = loopWater[ Random.Range( 0, loopWater.Length ) ];
				audio.clip = clip;
				audio.Play();
			}
		}
		else if( !s_InWater && s_WasInWater )
		{
			audio.Stop();
			audio.PlayOneShot( outofWater );
			foreach (var child in Object.FindObjectOfType<FPCamera>().Children)
			{
				child.gameObject.SetActive(true);
			}
		}

		s_WasInWater = s_InWater;
	}

	private void OnTriggerEnter(Collider col)
	{
		if( col.gameObject.tag != "Player" )
			return;

		s_VolumeCount++;
		s_InWater = true;
		// Stops a pending show from a quick exit and re-entry so the gun isn't shown while in
		// water.
		showWeaponTimer.Cancel();
		m_fpCamera.HideGun();
	}
	
	private void OnTriggerExit(Collider col)
	{
		if( col.gameObject.tag != "Player" )
			return;

		s_InWater = --s_VolumeCount > 0;
		
		showWeaponTimer.Cancel();
		if( s_InWater )
			return;
		// The gun returns after a short delay; the handle lets a new entry cancel it.
		vp_Timer.In( 0.3f, delegate() {
			m_fpCamera.ShowGun();
		}, showWeaponTimer );
	}
}
