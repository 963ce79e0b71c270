/// <summary>
/// Counters of the level being played: kills, stars collected, whether a mob was thrown, and what
/// the NewStuff window should do once its items are shown.
/// </summary>
public class LevelDataKeeper
{
	public static int MobCount;
	public static int StarCount;
	public static bool isThrowed;
	public static string btnClicked;
	public static string newMobName;
}
