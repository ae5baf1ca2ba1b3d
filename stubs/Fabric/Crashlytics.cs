// Stand-in for Fabric's Crashlytics: records nothing.
namespace Fabric.Crashlytics
{
	/// <summary>Crash reporting with no service behind it.</summary>
	public static class Crashlytics
	{
		/// <summary>Does nothing.</summary>
		public static void SetDebugMode(bool debugMode)
		{
		}
	}
}
