/// <summary>
/// Picks the body material at start from the weather value on the "GENERAL" object's
/// gameplayControl.
/// </summary>
[System.Serializable]
public class bodyMatSwap : UnityEngine.MonoBehaviour {
    public UnityEngine.Material dayMtl;
    public UnityEngine.Material nightMtl;
    public gameplayControl gameplayScript;
    public void Start() {
        gameplayScript = (gameplayControl)UnityEngine.GameObject.Find("GENERAL").GetComponent(typeof(gameplayControl));
        // Only 0 and 1 are handled. Other values keep the current material.
        if (gameplayScript.levelWeather == 0) gameObject.renderer.material = dayMtl; else if (gameplayScript.levelWeather == 1) gameObject.renderer.material = nightMtl;
    }
}
