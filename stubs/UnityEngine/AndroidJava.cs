// Stand-in for the Unity engine: the bridge to Java. A Java class name is bound to a C# class that
// stands in for it (Register), and calls are dispatched by method name and argument count.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal object target;
        internal Type type;

        /// <summary>Stand-in only: wraps a C# object that stands in for a Java object.</summary>
        public AndroidJavaObject(object target)
        {
            this.target = target;
            type = target == null ? null : target.GetType();
        }

        public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(target, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(null, methodName, args)); }
        public void Dispose() { }

        object Invoke(object instance, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo m in type.GetMethods(flags))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != args.Length) continue;
                object[] converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    object a = args[i] is AndroidJavaObject j && !typeof(AndroidJavaObject).IsAssignableFrom(ps[i].ParameterType) ? j.target : args[i];
                    converted[i] = a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : System.Convert.ChangeType(a, ps[i].ParameterType);
                }
                try { return m.Invoke(instance, converted); }
                catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + type.FullName);
        }

        static T Convert<T>(object value)
        {
            if (value == null) return default(T);
            if (value is T t) return t;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();

        /// <summary>Stand-in only: binds a Java class name to the C# class standing in for it.</summary>
        public static void Register(string className, Type standIn) { classes[className] = standIn; }

        public AndroidJavaClass(string className) : base(null)
        {
            if (!classes.TryGetValue(className, out type)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
    }
}
