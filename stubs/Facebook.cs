// Stand-in for the Facebook SDK (sign-in and sharing). There is no Facebook service here: Init marks
// the SDK initialised and calls back, and Feed prints the post to the console.
using System;

namespace Facebook
{
	public delegate void InitDelegate ();

	public delegate void HideUnityDelegate (bool isGameShown);

	public static class FB
	{
		public static bool IsInitialized;
		public static string lastPost;

		public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void Feed (string linkCaption)
		{
			lastPost = linkCaption;
			Console.WriteLine("shared: " + linkCaption);
		}
	}
}

namespace Facebook.MiniJSON
{
	// Holds nothing: the scripts only name the namespace.
	static class Json
	{
	}
}
