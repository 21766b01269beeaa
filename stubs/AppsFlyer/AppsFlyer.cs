// Stand-in for the AppsFlyer plugin's AppsFlyer class: install attribution, which sends nothing.
public class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
	}

	public static void setAppID(string appleAppId)
	{
	}

	public static void init(string devKey)
	{
	}
}
