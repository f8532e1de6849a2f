// The start: a console host that does the engine's and the phone app's part. It builds the scene,
// sends Start, then reads standard input a line at a time: "touch PHASE X Y [PHASE X Y]" puts one or
// two fingers on the screen until the next touch line, and "MESSAGE [ARG]" is the app's message to
// Main. After each line it runs one frame and prints the scene.
using System;
using System.IO;
using com.ixridex;
using com.unity3d.player;
using UnityEngine;

public static class Program {
	static Transform plane;
	static Camera camera;

	public static void Main(string[] args){
		GameObject main = NewScene(args.Length > 0 ? args[0] : ".");
		string line = "Start";
		do {
			Step(main, line);
			PrintScene();
		} while((line = Console.ReadLine()) != null);
	}

	/// <summary>An empty scene with the camera, the background plane and Main, as the scene file holds them.</summary>
	public static GameObject NewScene(string dataDir){
		Screen.width = 640;
		Screen.height = 960;
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		Editview.ev = new Editview();
		UnityPlayer.currentActivity = Editview.ev;
		GameObject.scene.Clear();
		Input.touches = new Touch[0];
		camera = new GameObject("Main Camera").AddComponent<Camera>();
		plane = new GameObject("Plane").transform;
		plane.gameObject.AddComponent<Renderer>();
		MoveWashMashine1 script = new GameObject("Main").AddComponent<MoveWashMashine1>();
		script.plane = plane;
		script.mainCamera = camera;
		script.textures = Placeholders("bg");
		script.darkTextures = Placeholders("dark");
		script.maxModuleCount = 5;
		script.scaleRate = 0.1f;
		script.minScale = 5;
		script.maxScale = 30;
		return script.gameObject;
	}

	/// <summary>Blank placeholders for the background art: PREFIX0, PREFIX1 and PREFIX2.</summary>
	static Texture[] Placeholders(string prefix){
		Texture[] placeholders = new Texture[3];
		for(int i = 0; i < placeholders.Length; i++){
			placeholders[i] = new Texture2D(2, 2);
			placeholders[i].name = prefix + i;
		}
		return placeholders;
	}

	/// <summary>Takes one input line, touches or the app's message to Main, then runs one frame.</summary>
	public static void Step(GameObject main, string line){
		string[] words = line.Split(' ');
		if(words[0] == "touch"){
			Input.touches = new Touch[words.Length / 3];
			for(int i = 0; i < Input.touches.Length; i++){
				Input.touches[i].phase = Enum.Parse<TouchPhase>(words[3 * i + 1]);
				Input.touches[i].position = new Vector2(float.Parse(words[3 * i + 2]), float.Parse(words[3 * i + 3]));
			}
		}else{
			Send(main, words[0], words.Length > 1 ? line.Substring(words[0].Length + 1) : null);
		}
		Send(main, "Update", null);
	}

	/// <summary>An exception is logged, as the engine logs it, and the Player goes on.</summary>
	static void Send(GameObject main, string method, string value){
		try {
			main.SendMessage(method, value);
		} catch(Exception e) {
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
		}
	}

	static void PrintScene(){
		Console.WriteLine("background: " + Describe(plane.renderer.material.mainTexture) + ", camera tilt " + camera.transform.rotation.eulerAngles.x);
		foreach(GameObject model in GameObject.scene){
			if(model.transform.parent != null || model.transform.renderer == null || model.transform == plane){
				continue;
			}
			string textures = "";
			foreach(Renderer part in model.transform.GetComponentsInChildren<Renderer>()){
				textures += " " + Describe(part.material.mainTexture);
			}
			Console.WriteLine("model " + model.name + " at " + model.transform.position + ", scale " + model.transform.localScale.x
				+ ", yaw " + model.transform.rotation.eulerAngles.y + ", textures" + textures);
		}
	}

	static string Describe(Texture texture){
		return texture == null ? "none" : texture.name + " " + texture.width + "x" + texture.height;
	}
}
