/// <summary>
/// Sets the wheel's brake torque once at start: 0.4 when the parent's GetCarPilot returns true,
/// otherwise 0.1.
/// </summary>
[System.Serializable]
public class BrakeTorqueSetter : UnityEngine.MonoBehaviour {
    public UnityEngine.WheelCollider BrakedWheel;
    public void Start() {
        if (((IRDSCarControllInput)transform.parent.GetComponent(typeof(IRDSCarControllInput))).GetCarPilot()) BrakedWheel.brakeTorque = 0.4f; else BrakedWheel.brakeTorque = 0.1f;
    }
    public void Update() {
    }
}
