// Stand-in for Fabric's Answers: records nothing.
using System.Collections.Generic;

namespace Fabric.Answers
{
	/// <summary>Analytics with no service behind it.</summary>
	public static class Answers
	{
		/// <summary>Does nothing.</summary>
		public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes)
		{
		}

		/// <summary>Does nothing.</summary>
		public static void LogLevelEnd(string levelName, double? score, bool? success, Dictionary<string, object> customAttributes)
		{
		}
	}
}
