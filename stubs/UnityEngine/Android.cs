// Stand-in for the Unity engine: the Android bridge (AndroidJavaObject/AndroidJavaClass). There is no Java VM here, as on
// a device without the plugins: objects construct, calls do nothing and return defaults (an object result is a blank
// AndroidJavaObject of the same kind).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_ClassName;
        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Default<T>(methodName);
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Default<T>(methodName);
        public T GetStatic<T>(string fieldName) => Default<T>(fieldName);
        public void Dispose() { }

        T Default<T>(string member) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + member) : default(T);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
