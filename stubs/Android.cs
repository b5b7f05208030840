// Stand-in for the Android device bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable). The activity runs a runnable at once, a toast prints its text when shown,
// and a date picker answers its listener as a user pressing OK on the date it was opened on.
using System;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject
	{
		protected string className;
		object[] args;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
		}

		public T GetStatic<T>(string field) where T : class
		{
			if (field == "currentActivity") return new AndroidJavaObject("android.app.Activity") as T;
			return null;
		}

		public T CallStatic<T>(string method, params object[] callArgs) where T : class
		{
			if (className == "android.widget.Toast" && method == "makeText") return new AndroidJavaObject(className, callArgs) as T;
			return null;
		}

		public void Call(string method, params object[] callArgs)
		{
			if (method == "runOnUiThread") ((AndroidJavaRunnable)callArgs[0])();
			if (method != "show") return;
			if (className == "android.widget.Toast") {
				Debug.Log("Toast: " + ((AndroidJavaObject)args[1]).args[0]);
			} else if (className == "android.app.DatePickerDialog") {
				Debug.Log("Date picker: " + args[2] + "-" + args[3] + "-" + args[4]);
				((AndroidJavaProxy)args[1]).invoke("onDateSet", null, args[2], args[3], args[4]);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	/// <summary>Calls its subclass's method of the Java interface by name.</summary>
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }

		internal void invoke(string method, params object[] callArgs)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, callArgs);
		}
	}
}
