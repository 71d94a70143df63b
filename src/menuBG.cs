/// <summary>
/// Stretches the GUI texture inset to the full screen size once at start, leaving its offsets
/// unchanged.
/// </summary>
[System.Serializable]
public class menuBG : UnityEngine.MonoBehaviour {
    public void Start() {
        UnityEngine.Rect inset = guiTexture.pixelInset;
        inset.width = UnityEngine.Screen.width;
        inset.height = UnityEngine.Screen.height;
        guiTexture.pixelInset = inset;
    }
    public void Update() {
    }
}
