// Stand-in for Unity's Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Logging, as Unity's Debug; every line is written to standard output.
	/// </summary>
	public static class Debug
	{
		/// <summary>Writes the message as a line ("Null" for null, as Unity).</summary>
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }

		/// <summary>Writes a warning line.</summary>
		public static void LogWarning(object message) { Console.Out.WriteLine(Text(message)); }

		/// <summary>Writes an error line.</summary>
		public static void LogError(object message) { Console.Out.WriteLine(Text(message)); }

		private static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
