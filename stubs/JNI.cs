// Stand-in for the JNI bridge into the phone app (no Java VM runs here). A Java class is the C#
// class whose full name is the JNI name with '/' turned to '.'; classes, objects and strings cross
// as IntPtr handles, and field and method IDs are ints.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

public static class JNI {
	static readonly List<object> handles = new List<object>();
	static readonly List<MemberInfo> members = new List<MemberInfo>();
	static readonly Dictionary<IntPtr, int> arrayLengths = new Dictionary<IntPtr, int>();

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

	public static void CallVoidMethod(IntPtr obj, int methodID, params IntPtr[] args){
		Call(obj, methodID, args);
	}

	/// <summary>A byte[] result comes back as a pointer to an unmanaged copy; GetArrayLength gives its length.</summary>
	public static IntPtr CallObjectMethod(IntPtr obj, int methodID, params IntPtr[] args){
		object result = Call(obj, methodID, args);
		byte[] bytes = result as byte[];
		if(bytes == null){
			return Handle(result);
		}
		IntPtr array = Marshal.AllocHGlobal(bytes.Length);
		Marshal.Copy(bytes, 0, array, bytes.Length);
		arrayLengths[array] = bytes.Length;
		return array;
	}

	public static int GetArrayLength(IntPtr array){
		return arrayLengths[array];
	}

	/// <summary>Hands each argument as its parameter's type: an int, a string handle's string, or the IntPtr.</summary>
	static object Call(IntPtr obj, int methodID, IntPtr[] args){
		MethodInfo method = (MethodInfo)members[methodID];
		ParameterInfo[] parameters = method.GetParameters();
		object[] values = new object[args.Length];
		for(int i = 0; i < args.Length; i++){
			Type type = parameters[i].ParameterType;
			values[i] = type == typeof(int) ? (int)args[i] : type == typeof(string) ? Value(args[i]) : args[i];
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
