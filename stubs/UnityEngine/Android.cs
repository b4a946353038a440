// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy): there is no Java side, so calls only log.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		/// <summary>Stand-in only: the arguments the object was made with (a callback proxy among them), as the Java side keeps them.</summary>
		public readonly object[] constructorArgs;

		public AndroidJavaObject(string className, params object[] args) : this(className)
		{
			constructorArgs = args;
			Debug.Log("Android: new " + className + "(" + string.Join(", ", args) + ")");
		}

		internal AndroidJavaObject(string className)
		{
			this.className = className;
		}

		void Log(string member, object[] args)
		{
			Debug.Log("Android: " + className + "." + member + "(" + string.Join(", ", args) + ")");
		}

		public void Call(string methodName, params object[] args)
		{
			Log(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Log(methodName, args);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Log(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Log(methodName, args);
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("Android: " + className + "." + fieldName);
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
			Debug.Log("Android: class " + className);
		}
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface)
		{
		}

		/// <summary>What the Java side does on a callback: calls the proxy's C# method of that name and argument count.</summary>
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			method.Invoke(this, args);
			return null;
		}
	}
}
