// Stand-in for the native splash-screen plugin. There is no native splash here, so hiding it does nothing.
public static class SplashScreen
{
	public static void Hide ()
	{
	}
}
