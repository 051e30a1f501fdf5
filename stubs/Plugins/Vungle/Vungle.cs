// Stand-in for the Vungle ads plug-in: an ad is always available.

public static class Vungle
{
	public static bool isAdvertAvailable() { return true; }
}
