/*
 * Connects Unity scripts to a host Java Editview object through JNI. Init reads the Editview
 * instance from its static field, pins it with a global reference and caches method IDs in static
 * fields. Every other public method except getFloatArray attaches the thread, converts its
 * arguments to Java values and invokes one cached method on that object. Each of these then frees
 * the local references it created itself. GetCameraData is the only one that reads a result back
 * from Java.
 */
using UnityEngine;
using System;

/// <summary>
/// Static bridge into the host screen object; Init must run once before any other call, since every
/// call uses EditviewObject and the method IDs it fills.
/// </summary>
public class openCameraPlugIn : MonoBehaviour {
	
	private static IntPtr EditviewObject;
	private static int m_OpenCamera;
	private static int m_GetCameraData;
	private static int m_NextScreenCallBack;
	private static int m_GiveMeAllCoordinateInScreenCallback;
	private static int m_GiveMeCurrentSelectedModuleIndexInArray;
	private static int m_DidLoadedAssetBundleWithFileName;
	private static int m_GiveMeSelectedCoordinateInScreenCallback;
	private static int m_ScreenShotTooken;

	public static void Init(){
		IntPtr mainActivityClass = JNI.FindClass("com/unity3d/player/UnityPlayer");
		int fieldID = JNI.GetStaticFieldID(mainActivityClass, "currentActivity", "Landroid/app/Activity;");
		IntPtr obj_Activity = JNI.GetStaticObjectField(mainActivityClass, fieldID);
		Debug.Log("obj_Activity = "+obj_Activity);
		
		IntPtr editviewClass = JNI.FindClass("com/ixridex/Editview");
		fieldID = JNI.GetStaticFieldID(editviewClass, "ev", "Lcom/ixridex/Editview;");
		IntPtr editview = JNI.GetStaticObjectField(editviewClass, fieldID);
		Debug.Log("JavaClass object = "+editview);
		// A global reference keeps the Editview object valid across later calls and threads, which
		// a local reference from GetStaticObjectField would not.
		EditviewObject = JNI.NewGlobalRef(editview);
		
		// Method IDs are looked up on the Editview class; the descriptor strings
		// must match the host signatures exactly or the lookup fails.
		m_OpenCamera = JNI.GetMethodID (editviewClass, "openCamera", "()V");
		m_GetCameraData = JNI.GetMethodID (editviewClass, "getCameraData", "()[B");
		m_NextScreenCallBack = JNI.GetMethodID (editviewClass, "nextScreenCallBack", "()V");
		m_GiveMeAllCoordinateInScreenCallback = JNI.GetMethodID (editviewClass, "giveMeAllCoordinateInScreenCallback", "([F[F)V");
		m_GiveMeCurrentSelectedModuleIndexInArray = JNI.GetMethodID (editviewClass, "giveMeCurrentSelectedModuleIndexInArray", "(I)V");
		m_DidLoadedAssetBundleWithFileName = JNI.GetMethodID (editviewClass, "didLoadedAssetBundleWithFileName", "(Ljava/lang/String;)V");
		m_GiveMeSelectedCoordinateInScreenCallback = JNI.GetMethodID (editviewClass, "giveMeSelectedCoordinateInScreenCallback", "(II)V");
		m_ScreenShotTooken = JNI.GetMethodID (editviewClass, "screenshotTooken", "()V");

	}
	
	public static void OpenCamera(){
		// A thread must be attached to the Java VM before it makes JNI calls, so each wrapper
		// attaches first.
		JavaVM.AttachCurrentThread();
		JNI.CallVoidMethod(EditviewObject, m_OpenCamera);
	}
	
	public static byte[] GetCameraData(){
		JavaVM.AttachCurrentThread();

		IntPtr retval = JNI.CallObjectMethod(EditviewObject, m_GetCameraData);
		
		// The managed buffer is sized from the Java array's length, so an empty array gives a
		// zero-length result. The copy must finish before DeleteLocalRef releases the array.
		byte[] data = new byte[JNI.GetArrayLength(retval)];
		JNI.GetByteArrayRegion(retval, 0, data.Length, data);
		JNI.DeleteLocalRef(retval);
		
		return data;
	}	
	
	public static void GiveMeAllCoordinateInScreenCallback(float[] xArray, float[] yArray){
		JavaVM.AttachCurrentThread();
		// Both arrays become new local references and are deleted after the call, so repeated
		// calls do not build up references.
		IntPtr p1 = getFloatArray(xArray);
		IntPtr p2 = getFloatArray(yArray);
		JNI.CallVoidMethod(EditviewObject, m_GiveMeAllCoordinateInScreenCallback, p1, p2);
		JNI.DeleteLocalRef(p1);
		JNI.DeleteLocalRef(p2);
	}

	/// <summary>
	/// Copies the floats into a new Java float array and returns its local reference, which the
	/// caller deletes.
	/// </summary>
	public static IntPtr getFloatArray(float[] farr)
	{
		IntPtr p = JNI.NewFloatArray(farr.Length);
		JNI.SetFloatArrayRegion(p, 0, farr.Length, farr);
		return p;
	}
	
	public static void NextScreenCallBack(){
		JavaVM.AttachCurrentThread();
		JNI.CallVoidMethod(EditviewObject, m_NextScreenCallBack);
	}
	
	public static void GiveMeCurrentSelectedModuleIndexInArray(int _index){
		JavaVM.AttachCurrentThread();
		// The index is passed wrapped in an IntPtr to fill the single int parameter of the (I)V
		// descriptor.
		IntPtr p1 = new IntPtr(_index);

		JNI.CallVoidMethod(EditviewObject, m_GiveMeCurrentSelectedModuleIndexInArray, p1);
	}
	
	public static void DidLoadedAssetBundleWithFileName(string _filename){
		JavaVM.AttachCurrentThread();
		
		// NewStringUTF creates a Java string that lives only as a local reference, released right
		// after the call.
		IntPtr p = JNI.NewStringUTF(_filename);
		
		JNI.CallVoidMethod(EditviewObject, m_DidLoadedAssetBundleWithFileName, p);
		JNI.DeleteLocalRef(p);
	}
	
	public static void GiveMeSelectedCoordinateInScreenCallback(float x, float y){
		JavaVM.AttachCurrentThread();

		// The casts truncate toward zero to match the (II)V descriptor, so 12.9 becomes 12 and
		// -3.7 becomes -3.
		IntPtr p1 = new IntPtr((int)x);
		IntPtr p2 = new IntPtr((int)y);
		JNI.CallVoidMethod(EditviewObject, m_GiveMeSelectedCoordinateInScreenCallback, p1, p2);
	}
	
	public static void ScreenShotTooken(){
		JavaVM.AttachCurrentThread();
		JNI.CallVoidMethod(EditviewObject, m_ScreenShotTooken);
	}
	
	
}
