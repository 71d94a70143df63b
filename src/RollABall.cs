/// <summary>
/// Rolls a rigidbody ball from device tilt and spins its mesh to match the distance it travelled.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
public class RollABall : UnityEngine.MonoBehaviour {
    public UnityEngine.Vector3 tilt;
    public float speed;
    private float circ;
    private UnityEngine.Vector3 previousPosition;
    public RollABall() => tilt = UnityEngine.Vector3.zero;
    public void Start() {
        // Circumference from the collider's x extent used as radius, e.g. extent 0.5 gives about
        // 3.14.
        circ = 6.2831855f * collider.bounds.extents.x;
        previousPosition = transform.position;
    }
    public void Update() {
        // Device y tilt drives world x and device x drives z.
        tilt.x = -UnityEngine.Input.acceleration.y;
        tilt.z = UnityEngine.Input.acceleration.x;
        rigidbody.AddForce(tilt * speed * UnityEngine.Time.deltaTime);
    }
    public void LateUpdate() {
        UnityEngine.Vector3 movement = transform.position - previousPosition;
        // The axis perpendicular to horizontal motion, so moving 3.14 units with that
        // circumference turns one full 360 degrees.
        movement = new UnityEngine.Vector3(movement.z, 0f, -movement.x);
        transform.Rotate(movement / circ * 360f, UnityEngine.Space.World);
        previousPosition = transform.position;
    }
}
