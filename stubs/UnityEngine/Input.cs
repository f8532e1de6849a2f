// Stand-in for the engine's screen, touch input, paths and log (the engine does not run here):
// the host sets the screen size, the data path and the current frame's touches.
using System;

namespace UnityEngine {
	public static class Screen {
		public static int width;
		public static int height;
	}

	public static class Application {
		public static string persistentDataPath;
	}

	public enum TouchPhase {
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index){
			return touches[index];
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}

		/// <summary>There is no scene view to draw in, so the ray is written as a line.</summary>
		public static void DrawRay(Vector3 start, Vector3 direction, Color color){
			Console.WriteLine("ray from " + start + " along " + direction + " in " + color);
		}
	}
}
