// Stand-in for UnityEngine.AndroidJavaClass: the Android device's Java plug-in classes, which are not here. It keeps every call and answers as a device where nothing is paid.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		/// <summary>One CallStatic call: the Java class, its method and the arguments handed on.</summary>
		public sealed class Call
		{
			public string className;
			public string methodName;
			public object[] args;
		}

		/// <summary>Every CallStatic call made so far, oldest first.</summary>
		public static readonly List<Call> calls = new List<Call>();

		/// <summary>Answers of CallStatic&lt;T&gt; by method name; empty, a test may set its own.</summary>
		public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();

		public readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			calls.Add(new Call { className = className, methodName = methodName, args = args });
		}

		/// <summary>
		/// Keeps the call like CallStatic. Unless a test set an answer, it answers as a device where nothing
		/// is paid: default(T), and "" for a string (callers hash or join it).
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			CallStatic(methodName, args);
			if (answers.TryGetValue(methodName, out object answer))
			{
				return (T)answer;
			}
			return typeof(T) == typeof(string) ? (T)(object)string.Empty : default(T);
		}

		public void Dispose()
		{
		}
	}
}
