// Stands in for the Unity engine's Screen: the size the host gives it.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static int sleepTimeout;
	}
}
