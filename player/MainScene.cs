using UnityEngine;
using UnityEngine.UI;

// Scene 1, the main scene, built in code as a Unity scene would hold it.
public static class MainScene
{
	// for now a placeholder: a camera and a canvas with the title
	public static void Build()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		GameObject title = new GameObject("Title");
		title.transform.SetParent(canvas.transform, false);
		title.AddComponent<Text>().text = "Valranor";
	}
}
