/// <summary>
/// Plays the attached audio once at start, only when DATA.optMusic is 1.
/// </summary>
[System.Serializable]
public class gameplayMusic : UnityEngine.MonoBehaviour {
    public void Start() {
        if (DATA.optMusic == 1) audio.Play();
    }
}
