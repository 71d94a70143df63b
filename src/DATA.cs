/// <summary>
/// The game's shared state. What the scripts save to PlayerPrefs is read back at first use, with a new
/// player's values where a key is missing: no cash, car 1 and track 1 owned, music on, tilt steering on the right.
/// </summary>
public class DATA {
    public static bool firstRun = true;
    public static string playerName = UnityEngine.PlayerPrefs.GetString("playerName", "Player");
    public static int selectedCar = 1;
    public static int cash = UnityEngine.PlayerPrefs.GetInt("cash", 0);
    public static int[] carOwnage = PlayerPrefsX.GetIntArray("carOwnage", new int[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
    public static int[] trackOwnage = PlayerPrefsX.GetIntArray("trackOwnage", new int[] { 1, 0, 0, 0, 0, 0 });
    public static int optMusic = UnityEngine.PlayerPrefs.GetInt("optMusic", 1);
    public static int optSteerMode = UnityEngine.PlayerPrefs.GetInt("optSteerMode", 1);
    public static int optSteerPos = UnityEngine.PlayerPrefs.GetInt("optSteerPos", 1);
    public static int levelOpponents;
    public static int levelLaps;
    public static bool levelAutoDrive;
    public static int difficulty;
    public static string levelToLoad;
}
