/// <summary>
/// The number of the level being played; AdManager reports level 99 as "Free flight".
/// </summary>
public static class Tutorial
{
	public static int LevelNumber;
}
