// The host's part, in place of Unity: registers the scenes, loads "Main Menu", and runs frames with the
// commands read from standard input: frames N, click X Y (screen pixels, y down), key NAME N, tree,
// quit. After each it prints what the last frame drew; a command it can't read gets one line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Main Menu");
		Engine.Frame();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) { continue; }
			Console.WriteLine("> " + line);
			try
			{
				switch (words[0])
				{
					case "frames":
						Engine.Frames(int.Parse(words[1]));
						break;
					case "click":
						Input.mousePosition = new Vector3(float.Parse(words[1]), Screen.height - float.Parse(words[2]), 0);
						Input.SetMouseButton(0, true);
						Engine.Frame();
						Input.SetMouseButton(0, false);
						Engine.Frame();
						break;
					case "key":
						var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
						int count = int.Parse(words[2]);
						Input.SetKey(key, true);
						Engine.Frames(count);
						Input.SetKey(key, false);
						break;
					case "tree":
						foreach (Transform t in Resources.FindObjectsOfTypeAll(typeof(Transform)).Cast<Transform>().Where(t => !t.parent)) { PrintTree(t, ""); }
						continue;
					case "quit":
						return;
					default:
						throw new FormatException();
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("not understood: " + line + " (frames N, click X Y, key NAME N, tree, quit)");
				continue;
			}
			Print();
		}
	}

	static void Print()
	{
		Console.WriteLine(string.Format("[{0}] time {1:F2}", Application.loadedLevelName, Time.time));
		foreach (DrawCall d in GUI.drawn) { Console.WriteLine("  " + d); }
	}

	static void PrintTree(Transform t, string indent)
	{
		Renderer renderer = t.renderer;
		Texture texture = renderer && renderer.sharedMaterial ? renderer.sharedMaterial.mainTexture : null;
		Console.WriteLine(string.Format("{0}{1} {2}{3}{4}", indent, t.name, t.position, texture ? " " + texture.name : string.Empty, t.gameObject.activeSelf ? string.Empty : " (inactive)"));
		foreach (Transform child in t) { PrintTree(child, indent + "  "); }
	}
}
