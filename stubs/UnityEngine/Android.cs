// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/AndroidJavaObject) and the
// device behind it: intents with action, type and extras, Intent.createChooser, and the current
// activity's startActivity, which prints the intent ("[device] start activity ...").
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly AndroidJavaObject _activity = new AndroidJavaObject("android.app.Activity");
		internal string _className, _action, _type;
		internal List<KeyValuePair<string, object>> _extras = new List<KeyValuePair<string, object>>();

		/// <summary>
		/// The constructor arguments are ignored here, where Unity passes them to the Java
		/// constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			_className = className;
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return (ReturnType)Invoke(methodName, args); }
		/// <summary>
		/// Dispose does nothing in this stub; in Unity it releases the Java object reference.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Intent.ACTION_X is "android.intent.action.X", Intent.EXTRA_X "android.intent.extra.X".
		/// </summary>
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (FieldType)(object)_activity;
			if (_className == "android.content.Intent" && fieldName.StartsWith("ACTION_"))
				return (FieldType)(object)("android.intent.action." + fieldName.Substring(7));
			if (_className == "android.content.Intent" && fieldName.StartsWith("EXTRA_"))
				return (FieldType)(object)("android.intent.extra." + fieldName.Substring(6));
			throw new Exception("java.lang.NoSuchFieldError: " + _className + "." + fieldName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (_className != "android.content.Intent" || methodName != "createChooser")
				throw new Exception("java.lang.NoSuchMethodError: " + _className + "." + methodName);
			AndroidJavaObject chooser = new AndroidJavaObject(_className) { _action = "android.intent.action.CHOOSER" };
			chooser._extras.Add(new KeyValuePair<string, object>("android.intent.extra.INTENT", args[0]));
			chooser._extras.Add(new KeyValuePair<string, object>("android.intent.extra.TITLE", args[1]));
			return (ReturnType)(object)chooser;
		}

		object Invoke(string methodName, object[] args)
		{
			switch (_className + "." + methodName)
			{
				case "android.content.Intent.setAction":
					_action = (string)args[0];
					return this;
				case "android.content.Intent.setType":
					_type = (string)args[0];
					return this;
				case "android.content.Intent.putExtra":
					_extras.Add(new KeyValuePair<string, object>((string)args[0], args[1]));
					return this;
				// Unity would launch the activity on the device; this stub only prints the intent.
				case "android.app.Activity.startActivity":
					Console.WriteLine("[device] start activity " + Describe((AndroidJavaObject)args[0]));
					return null;
			}
			// Unknown methods throw a plain Exception here; Unity throws AndroidJavaException.
			throw new Exception("java.lang.NoSuchMethodError: " + _className + "." + methodName);
		}

		static string Describe(AndroidJavaObject intent)
		{
			List<string> parts = new List<string> { "action=" + intent._action };
			if (intent._type != null)
				parts.Add("type=" + intent._type);
			foreach (KeyValuePair<string, object> e in intent._extras)
			{
				AndroidJavaObject inner = e.Value as AndroidJavaObject;
				parts.Add(e.Key + "=" + (inner != null ? "(" + Describe(inner) + ")" : "\"" + e.Value + "\""));
			}
			return string.Join(" ", parts);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
