// Stand-in for the engine's Android bridge (AndroidJavaClass / AndroidJavaObject): calls are accepted and printed, and do nothing else.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Print(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Nothing<ReturnType>(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Nothing<ReturnType>(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Nothing<FieldType>(fieldName);
        }

        public void Dispose()
        {
        }

        // What the device would act on (the file handed to an intent, the activity started), as OpenURL prints its address.
        void Print(string method, object[] args)
        {
            System.Console.WriteLine("Android: " + className + "." + method + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return className;
        }

        // A Java object result is a new, equally inert object; anything else is the type's default.
        T Nothing<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
