// Stands in for Unity's UnityEngine.AndroidJavaObject: records every call in Calls; returns default values (a stand-in object for AndroidJavaObject fields).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<(string className, string member, object[] args)> Calls = new List<(string, string, object[])>();

        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("<init>", args);
        }

        protected void Record(string member, object[] args)
        {
            lock (Calls)
            {
                Calls.Add((className, member, args));
            }
        }

        protected T Result<T>(string member)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default;
        }

        /// <summary>
        /// Releases nothing; Unity's Dispose releases the Java object reference the instance holds.
        /// </summary>
        public void Call(string methodName, params object[] args) { Record(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { Record(methodName, args); return Result<T>(methodName); }
        public T Get<T>(string fieldName) { Record(fieldName, new object[0]); return Result<T>(fieldName); }
        public T GetStatic<T>(string fieldName) { Record(fieldName, new object[0]); return Result<T>(fieldName); }

        public void Dispose()
        {
        }
    }
}
