/*
 * Column of buttons, one per entry in scenesToLoad. Each starts an asynchronous load of its scene
 * directly, without uxLoadingPlane.
 */
using UnityEngine;

public class uxSceneList : MonoBehaviour 
{
	public string[] scenesToLoad;

	void OnGUI () 
	{
		GUI.depth = GuiLayerManager.HUD;

		// This changes the shared skin's button style, so every later button drawn with it also
		// gets a height of 50.
		GUI.skin.button.fixedHeight = 50;
		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		GUILayout.BeginVertical(GUILayout.Width(150));
		GUILayout.Space(100);
		foreach (string scene in scenesToLoad)
		{
			if (GUILayout.Button(string.Format("Load {0}", scene)))
			{
				Application.LoadLevelAsync(scene);
			}
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
}
