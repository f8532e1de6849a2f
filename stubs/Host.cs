// Stand-in for the phone app that hosts the engine view (the app does not run here): its activity
// prints each call from the scripts as "host: NAME(ARGS)" and keeps the same text in calls.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.unity3d.player {
	public class UnityPlayer {
		public static object currentActivity;
	}
}

namespace com.ixridex {
	public class Editview {
		public static Editview ev;
		public readonly List<string> calls = new List<string>();

		void Record(string call){
			Console.WriteLine("host: " + call);
			calls.Add(call);
		}

		public void openCamera(){
			Record("openCamera()");
		}

		/// <summary>The stand-in camera: the bytes of camera.jpg in the data folder.</summary>
		public byte[] getCameraData(){
			Record("getCameraData()");
			return File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "camera.jpg"));
		}

		public void nextScreenCallBack(){
			Record("nextScreenCallBack()");
		}

		/// <summary>Records the arrays as one x,y pair per slot.</summary>
		public void giveMeAllCoordinateInScreenCallback(float[] x, float[] y){
			string[] pairs = new string[x.Length];
			for(int i = 0; i < x.Length; i++){
				pairs[i] = (int)x[i] + "," + (int)y[i];
			}
			Record("giveMeAllCoordinateInScreenCallback(" + string.Join(" ", pairs) + ")");
		}

		public void giveMeCurrentSelectedModuleIndexInArray(int index){
			Record("giveMeCurrentSelectedModuleIndexInArray(" + index + ")");
		}

		public void didLoadedAssetBundleWithFileName(string fileName){
			Record("didLoadedAssetBundleWithFileName(" + fileName + ")");
		}

		public void giveMeSelectedCoordinateInScreenCallback(int x, int y){
			Record("giveMeSelectedCoordinateInScreenCallback(" + x + "," + y + ")");
		}

		public void screenshotTooken(){
			Record("screenshotTooken()");
		}
	}
}
