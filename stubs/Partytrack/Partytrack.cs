// Stand-in of the Partytrack install-tracking service: it only records the start.
public static class Partytrack
{
	public static int startCount = 0;
	public static int appId;
	public static string appKey;

	public static void start(int id, string key)
	{
		startCount++;
		appId = id;
		appKey = key;
	}
}
