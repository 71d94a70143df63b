/// <summary>
/// Spins around the Y axis at speed degrees per second.
/// </summary>
[System.Serializable]
public class pedestal : UnityEngine.MonoBehaviour {
    public float speed;
    public void Update() => transform.Rotate(0f, UnityEngine.Time.deltaTime * speed, 0f);
}
