/*
 * Loading step between scenes: restores normal time, waits 0.1 seconds, then loads the scene named
 * in DATA.levelToLoad.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class levelload : MonoBehaviour
{
    public GUISkin menuSkin;
    public virtual IEnumerator Start()
    {
        menuSkin.label.fontSize = Screen.width / 20;
        // Quit from the pause menu arrives here with time scale 0, and without this reset the
        // WaitForSeconds would never end.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(DATA.levelToLoad);
    }

    public virtual void OnGUI()
    {
    }
}
