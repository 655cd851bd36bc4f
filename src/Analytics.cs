/// <summary>
/// Holds the game's one analytics client, which AdManager takes in Start.
/// </summary>
public static class Analytics
{
	public static readonly GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}
