/*
 * Boot scene: Awake starts the Vungle and AppLovin SDKs and preloads an AppLovin interstitial,
 * then Start sizes label text and loads mainMenu after 0.1 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class gameload : MonoBehaviour
{
    public GUISkin menuSkin;
    public virtual void Awake()
    {
        Vungle.init("VUNGLE_APP_ID", "Test_iOS", "Test_Windows");
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial();
    }

    public virtual IEnumerator Start()
    {
        menuSkin.label.fontSize = Screen.width / 20;
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("mainMenu");
    }

    public virtual void OnGUI()
    {
    }
}
