/// <summary>
/// Static state shared across scenes: avatar and background counts, selections and lock flags,
/// coins, scores, tutorial and sound flags, and death counters; callers persist several to
/// PlayerPrefs.
/// </summary>
public static class GlobalInfo {
	public static int AVATAR_COUNT = 2;	
	public static int BG_COUNT = 2;	

	public static int avatar_selected;
	public static int[] avatar_locked;

	public static int bg_selected;
	public static int[] bg_locked;
	public static int coin;
	public static bool showSelectScreen;
	public static int tutorial;
	public static int deathCount;
	public static int score;
	public static int best;
	public static int conseqDeathCount;
	public static bool videoWatched;
	public static int soundOnOff;
	public static int fbUsed;
}
