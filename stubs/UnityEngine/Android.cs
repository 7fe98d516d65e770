// Stand-in for the Unity engine's Android bridge: there is no phone here. The objects keep what is
// called on them; java.io.File's exists answers from the file system, Uri.fromFile gives a file://
// URI, and the activity's startActivity prints the intent that the phone's share sheet would get.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;
        internal readonly object[] args;
        readonly List<string> calls = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "startActivity")
                Console.WriteLine("startActivity " + args[0]);
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            if (methodName == "exists")
                return (T)(object)File.Exists((string)this.args[0]);
            return (T)(object)this;
        }

        public override string ToString() =>
            className + "(" + string.Join(", ", args) + ")" + string.Concat(calls.Select(c => "." + c));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>ACTION_X and EXTRA_X name Android's intent constants; currentActivity is the activity.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            int cut = fieldName.IndexOf('_');
            return (T)(object)("android.intent." + fieldName.Substring(0, cut).ToLower() + "." + fieldName.Substring(cut + 1));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            var file = (AndroidJavaObject)args[0];
            return (T)(object)new AndroidJavaObject("android.net.Uri", "file://" + file.args[0]);
        }
    }
}
