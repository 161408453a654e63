// Host scene registration: every scene builder the host knows, registered with the engine stand-in.
public static class HostScenes
{
	public static void RegisterAll()
	{
		MenuScenes.Register();
		RaceScenes.Register();
	}
}
