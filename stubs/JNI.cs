// Stand-in for the JNI bridge into the phone app (no Java VM runs here). A Java class is the C#
// class whose full name is the JNI name with '/' turned to '.'; classes, objects, strings and arrays
// cross as IntPtr handles, and field and method IDs are ints.
using System;
using System.Collections.Generic;
using System.Reflection;

public static class JNI {
	static readonly List<object> handles = new List<object>();
	static readonly List<MemberInfo> members = new List<MemberInfo>();

	static IntPtr Handle(object value){
		handles.Add(value);
		return new IntPtr(handles.Count);
	}

	static object Value(IntPtr handle){
		return handles[(int)handle - 1];
	}

	static int Id(MemberInfo member){
		members.Add(member);
		return members.Count - 1;
	}

	public static IntPtr FindClass(string name){
		foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()){
			Type type = assembly.GetType(name.Replace('/', '.'));
			if(type != null){
				return Handle(type);
			}
		}
		return IntPtr.Zero;
	}

	public static int GetStaticFieldID(IntPtr clazz, string name, string signature){
		return Id(((Type)Value(clazz)).GetField(name));
	}

	public static IntPtr GetStaticObjectField(IntPtr clazz, int fieldID){
		return Handle(((FieldInfo)members[fieldID]).GetValue(null));
	}

	public static IntPtr NewGlobalRef(IntPtr obj){
		return obj;
	}

	public static int GetMethodID(IntPtr clazz, string name, string signature){
		return Id(((Type)Value(clazz)).GetMethod(name));
	}

	public static IntPtr NewStringUTF(string text){
		return Handle(text);
	}

	public static IntPtr NewFloatArray(int length){
		return Handle(new float[length]);
	}

	public static void SetFloatArrayRegion(IntPtr array, int start, int length, float[] buffer){
		Array.Copy(buffer, 0, (float[])Value(array), start, length);
	}

	public static void GetByteArrayRegion(IntPtr array, int start, int length, byte[] buffer){
		Array.Copy((byte[])Value(array), start, buffer, 0, length);
	}

	public static int GetArrayLength(IntPtr array){
		return ((Array)Value(array)).Length;
	}

	public static void DeleteLocalRef(IntPtr obj){
		handles[(int)obj - 1] = null;
	}

	public static void CallVoidMethod(IntPtr obj, int methodID, params IntPtr[] args){
		Call(obj, methodID, args);
	}

	public static IntPtr CallObjectMethod(IntPtr obj, int methodID, params IntPtr[] args){
		return Handle(Call(obj, methodID, args));
	}

	/// <summary>Hands each argument as its parameter's type: an int, else the object of its handle.</summary>
	static object Call(IntPtr obj, int methodID, IntPtr[] args){
		MethodInfo method = (MethodInfo)members[methodID];
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for(int i = 0; i < args.Length; i++){
			values[i] = parameters[i].ParameterType == typeof(int) ? (int)args[i] : Value(args[i]);
		}
		return method.Invoke(Value(obj), BindingFlags.DoNotWrapExceptions, null, values, null);
	}
}

public static class JavaVM {
	/// <summary>There is one thread to attach.</summary>
	public static int AttachCurrentThread(){
		return 0;
	}
}
