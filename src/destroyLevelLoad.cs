/// <summary>
/// Every frame, destroys this object once the loaded scene is neither "levelload" nor "mainMenu".
/// </summary>
[System.Serializable]
public class destroyLevelLoad : UnityEngine.MonoBehaviour {
    public void Update() {
        if (UnityEngine.Application.loadedLevelName != "levelload" && UnityEngine.Application.loadedLevelName != "mainMenu") UnityEngine.Object.Destroy(gameObject);
    }
}
