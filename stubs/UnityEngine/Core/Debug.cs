// Stand-in for UnityEngine.Debug: messages go to the console (errors and warnings to the error stream).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's log, warnings and errors get a text prefix and LogException ignores its
	/// context object.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(ToText(message));
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + ToText(message));
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + ToText(message));
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		private static string ToText(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
