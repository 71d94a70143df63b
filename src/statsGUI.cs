/// <summary>
/// Places the GUI texture at y 0.93 and sizes it to full screen width by a tenth of the height. For
/// example, a 600-pixel-high screen gives a height of 60.
/// </summary>
[System.Serializable]
public class statsGUI : UnityEngine.MonoBehaviour {
    public void Start() {
        UnityEngine.Vector3 position = transform.position;
        position.y = 0.93f;
        transform.position = position;
        UnityEngine.Rect inset = guiTexture.pixelInset;
        inset.width = UnityEngine.Screen.width;
        inset.height = UnityEngine.Screen.height / 10;
        guiTexture.pixelInset = inset;
    }
}
