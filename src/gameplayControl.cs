/*
 * Runs a race's pause menu, cash reward and results screen. The static PAUSE and END flags tie the
 * methods together. Escape or the pause button sets PAUSE and freezes time. Update sets END once
 * the statistics report that the player's car has finished, and that starts finish, which pays out
 * and refreshes the standings every half second until the last driver finishes. OnGUI shows the
 * pause button, the pause window or the results window, and DoMyWindow draws both windows by ID.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class gameplayControl : MonoBehaviour
{
    public GUISkin menuSkin;
    public GUIStyle smallText;
    public GUIStyle fullWindow;
    public Texture lbl_paused;
    public Texture btn_pause;
    public Texture btn_ok;
    public IRDSStatistics statsScript;
    [NonSerialized]
    public static bool PAUSE;
    [NonSerialized]
    public static bool START;
    [NonSerialized]
    public static bool END;
    public int levelWeather;
    public float aiCoef;
    private IRDSCarControllerAI[] allDriversSorted;
    private int cashWon = 0;
    private Rect windowRect;
    private Rect windowRect2;
    private Rect windowRect3;
    public virtual void Start()
    {
        windowRect = new Rect(Screen.width / 12, Screen.height / 12, Screen.width / 6 * 5, Screen.height / 6 * 5);
        windowRect2 = new Rect(Screen.width / 3, Screen.height / 3, Screen.width / 3, Screen.height / 3);
        windowRect3 = new Rect(0, 0, Screen.width, Screen.height);
        // Needs an IRDSStatistics in the scene, since its standings and race state feed every
        // other method.
        statsScript = (IRDSStatistics)((IRDSStatistics)UnityEngine.Object.FindObjectOfType(typeof(IRDSStatistics))).GetComponent(typeof(IRDSStatistics));
        // Static fields keep their values across scene loads, so each race resets them to start
        // unpaused and unfinished.
        END = false;
        PAUSE = false;
        menuSkin.label.fontSize = Screen.width / 40;
        menuSkin.button.fontSize = Screen.width / 40;
    }

    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !PAUSE)
        {
            PAUSE = true;
            // A time scale of 0 halts physics steps and the WaitForSeconds in finish; Escape only
            // pauses, and resuming is left to the GO and pause buttons.
            Time.timeScale = 0f;
        }

        if (statsScript.GetCurrentCarEndRace())
        {
            // END makes finish start only once, even though this check repeats every frame.
            if (!END)
            {
                END = true;
                StartCoroutine_Auto(finish());
            }
        }
    }

    public virtual IEnumerator finish()
    {
        allDriversSorted = statsScript.GetAllDrivers();
        InvokeRepeating("reGetDrivers", 0f, 0.5f);
        // Every operand is an integer, so each division truncates: 50 gives 50, 25 and 16 for
        // places 1 to 3, and the difficulty and laps factors stay 1 below 10 and 100. Second place
        // with difficulty 5, 3 laps and 3 opponents earns 25 × 1 × 1 × 4 = 100, halved to 50 with
        // auto drive.
        cashWon = 50 / statsScript.GetCurrentCarPosition() * (1 + DATA.difficulty / 10) * (1 + DATA.levelLaps / 100) * (DATA.levelOpponents + 1);
        if (DATA.levelAutoDrive)
            cashWon /= 2;
        DATA.cash += cashWon;
        PlayerPrefs.SetInt("cash", DATA.cash);
        yield return new WaitForSeconds(2f);
        // The integer Range excludes 11, so 9 or 10 out of 1 to 10 gives a one-in-five chance;
        // when no ad is ready, this call only preloads one.
        if (UnityEngine.Random.Range(1, 11) > 8)
        {
            if (AppLovin.HasPreloadedInterstitial())
                AppLovin.ShowInterstitial();
            else
                AppLovin.PreloadInterstitial();
        }
    }

    public virtual void reGetDrivers()
    {
        allDriversSorted = statsScript.GetAllDrivers();
        // Polling stops once the last driver in the list has finished, and CancelInvoke stops
        // every Invoke on this component.
        if (allDriversSorted[allDriversSorted.Length - 1].GetEndRace() == true)
        {
            CancelInvoke();
        }
    }

    /// <summary>
    /// Formats seconds as minutes, a colon and seconds to one decimal, or "--:--" for 0; for
    /// example 75.36 gives "1:15.4" and 65 gives "1:05.0".
    /// </summary>
    public virtual string convertTime(float time)
    {
        string s;
        if (time == 0)
            s = "--:--";
        else
        {
            time = Mathf.Round(time * 10) / 10;
            int min = (int)(time / 60);
            float sec = time % 60;
            sec = Mathf.Round(sec * 10) / 10;
            string result = sec.ToString();
            if (sec < 10)
            {
                result = "0" + result;
            }

            // Whole seconds print without a decimal, so ".0" is appended to keep one fixed format.
            if ((sec % 1) == 0)
            {
                result = result + ".0";
            }

            s = min + ":" + result;
        }

        return s;
    }

    public virtual void DoMyWindow(int windowID)
    {
        if (windowID == 0)
        {
            GUILayout.Space(Screen.height / 30);
            GUILayout.BeginHorizontal();
            GUILayout.Label("Race results");
            GUILayout.EndHorizontal();
            GUILayout.Space(Screen.height / 15);
            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical(GUILayout.Width(7 * (Screen.width / 10)));
            // Rank comes from list position, so entry i-1 is shown as place i, and drivers who
            // have not finished show dashes.
            for (int i = 1; i <= allDriversSorted.Length; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.Label(i + ".", GUILayout.Width(Screen.width / 15));
                GUILayout.Label(allDriversSorted[i - 1].GetDriverName(), GUILayout.Width(Screen.width / 6));
                if (allDriversSorted[i - 1].GetEndRace())
                    GUILayout.Label(convertTime(allDriversSorted[i - 1].GetTotalTime()), GUILayout.Width(Screen.width / 6));
                else
                    GUILayout.Label("--:--", GUILayout.Width(Screen.width / 6));
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            }

            GUILayout.EndVertical();
            GUILayout.BeginVertical(GUILayout.Width(3 * (Screen.width / 10)));
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("You won: " + cashWon + "$");
            GUILayout.Space(Screen.width / 20);
            GUILayout.EndHorizontal();
            GUILayout.Space(Screen.height / 15);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Leaving goes through the levelload scene, which loads DATA.levelToLoad.
            if (GUILayout.Button(btn_ok, GUILayout.Width(Screen.width / 6), GUILayout.Height(Screen.width / 12)))
            {
                DATA.levelToLoad = "mainMenu";
                Application.LoadLevel("levelload");
            }

            GUILayout.Space(Screen.width / 20);
            GUILayout.EndHorizontal();
            GUILayout.Space(Screen.height / 30);
            GUILayout.EndVertical();
            GUILayout.EndHorizontal();
        }

        if (windowID == 1)
        {
            GUILayout.Space(Screen.height / 30);
            GUILayout.BeginHorizontal();
            GUILayout.Label("GAME PAUSED");
            GUILayout.EndHorizontal();
            GUILayout.Space(Screen.height / 10);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // GO restores time scale 1; Quit leaves it at 0 for levelload to reset.
            if (GUILayout.Button("GO"))
            {
                PAUSE = false;
                Time.timeScale = 1f;
            }

            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Quit"))
            {
                DATA.levelToLoad = "mainMenu";
                Application.LoadLevel("levelload");
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }
    }

    public virtual void OnGUI()
    {
        GUI.skin = menuSkin;
        if (!PAUSE && !END)
        {
            // While racing this button pauses; while paused the same rectangle resumes, and window
            // 1 holds the pause menu.
            if (GUI.Button(new Rect(Screen.width - (Screen.height / 10) - 20, Screen.height / 15, (Screen.height / 10) + 5, Screen.height / 10), btn_pause))
            {
                PAUSE = true;
                Time.timeScale = 0f;
            }
        }

        if (PAUSE)
        {
            if (GUI.Button(new Rect(Screen.width - (Screen.height / 10) - 20, Screen.height / 15, (Screen.height / 10) + 5, Screen.height / 10), btn_pause))
            {
                PAUSE = false;
                Time.timeScale = 1f;
            }

            // Storing the returned rectangle keeps any drag of the window.
            windowRect2 = GUI.Window(1, windowRect2, DoMyWindow, string.Empty);
        }

        // After the race, window 0 fills the screen with the results.
        if (END)
            windowRect3 = GUI.Window(0, windowRect3, DoMyWindow, string.Empty, fullWindow);
    }
}
