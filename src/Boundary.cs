/// <summary>
/// Serializable pair of 2D corners, both starting at the origin.
/// </summary>
[System.Serializable]
public class Boundary {
    public UnityEngine.Vector2 min;
    public UnityEngine.Vector2 max;
    public Boundary() {
        min = UnityEngine.Vector2.zero;
        max = UnityEngine.Vector2.zero;
    }
}
