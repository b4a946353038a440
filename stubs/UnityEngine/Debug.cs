// Stand-in for Unity's UnityEngine.Debug and LogType: one line each on standard output, also raised as Application.logMessageReceived.
using System;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(Text(message), "", LogType.Log, "");
		}

		public static void LogWarning(object message)
		{
			Write(Text(message), "", LogType.Warning, "Warning: ");
		}

		public static void LogError(object message)
		{
			Write(Text(message), "", LogType.Error, "Error: ");
		}

		/// <summary>Prints "Exception: Type: message (at Class.Method)", the place being where it was thrown.</summary>
		public static void LogException(Exception exception)
		{
			string condition = exception.GetType().Name + ": " + exception.Message;
			MethodBase thrower = new StackTrace(exception).GetFrame(0)?.GetMethod();
			string place = thrower == null ? "" : " (at " + thrower.DeclaringType?.FullName + "." + thrower.Name + ")";
			Console.Out.WriteLine("Exception: " + condition + place);
			Application.RaiseLog(condition, exception.StackTrace ?? "", LogType.Exception);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		static void Write(string condition, string stackTrace, LogType type, string prefix)
		{
			Console.Out.WriteLine(prefix + condition);
			Application.RaiseLog(condition, stackTrace, type);
		}
	}
}
