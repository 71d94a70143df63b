/*
 * Shows the average frame rate on the attached GUIText, refreshed every updateInterval seconds;
 * Start disables the component when no GUIText is found.
 */
using System;
using UnityEngine;

[Serializable]
public class fps : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
    public fps()
    {
        updateInterval = 0.5f;
    }

    public virtual void Start()
    {
        if (!this.guiText)
        {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds timeScale over deltaTime, and the mean over the interval is shown, so
        // thirty frames of 1/60 second at scale 1 display 60.00.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0)
        {
            GetComponent<GUIText>().text = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
