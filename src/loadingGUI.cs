/// <summary>
/// Sizes the GUI texture to a third of screen width by a ninth of it. For example, 900 pixels gives
/// 300 by 100.
/// </summary>
[System.Serializable]
public class loadingGUI : UnityEngine.MonoBehaviour {
    public void Start() {
        UnityEngine.Rect inset = guiTexture.pixelInset;
        inset.width = UnityEngine.Screen.width / 3;
        inset.height = UnityEngine.Screen.width / 9;
        guiTexture.pixelInset = inset;
    }
}
