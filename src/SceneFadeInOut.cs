/*
 * Fades a full-screen GUITexture toward opaque white or toward transparent. The flags are set
 * through SetToWhite and SetToClear messages, and white takes priority when both are on.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour
{
	public bool toWhite;
	public bool toClear;
	public float fadeSpeed = 1.5f;
	
	void Start()
	{
		transform.parent = null;
		transform.position = Vector3.zero;
		guiTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
	}
	
	void SetToWhite(bool state)
	{
		toWhite = state;
	}
	
	void SetToClear(bool state)
	{
		toClear = state;
	}
	
	void Update()
	{
		if (toWhite)
		{
			FadeToWhite();
			return;
		}
		else if (toClear)
		{
			FadeToClear();
			return;
		}
	}
	
	void FadeToClear()
	{
		guiTexture.color = Color.Lerp(guiTexture.color, Color.clear, fadeSpeed * Time.deltaTime);
		// Lerp only nears its target, so this alpha cutoff ends the fade and removes the overlay.
		if (guiTexture.color.a <= 0.05f)
		{
			toClear = false;
			Destroy(this.gameObject);
		}
	}
	
	void FadeToWhite()
	{
		guiTexture.color = Color.Lerp(guiTexture.color, Color.white, fadeSpeed * Time.deltaTime);
		if (guiTexture.color.a >= 0.95f)
			toWhite = false;
	}
}
