// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: calls are recorded, nothing runs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Calls.Add(className + "." + methodName); }

        /// <summary>
        /// Every call returns default(T) and runs no Java, where Unity calls the method through
        /// JNI.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Calls.Add(className + "." + methodName);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            Calls.Add(className + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Calls.Add(className + "." + methodName);
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args) { Calls.Add(className + "." + methodName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
