/// <summary>
/// Spins around the Y axis at speed degrees per second. Price is only stored.
/// </summary>
[System.Serializable]
public class menuCar : UnityEngine.MonoBehaviour {
    public int price;
    public float speed;
    public void Update() => transform.Rotate(0f, UnityEngine.Time.deltaTime * speed, 0f);
}
