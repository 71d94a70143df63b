/// <summary>
/// Tunes a car's handling. Start sets tire grip and assists from the GetCarPilot result. After
/// that, adjust resets the AI cornering speed factor every five seconds.
/// </summary>
[System.Serializable]
public class mixer : UnityEngine.MonoBehaviour {
    public IRDSCarControllerAI aiScript;
    public gameplayControl controlScript;
    public bool assistsON;
    public IRDSWheel tireFLScript;
    public IRDSWheel tireFRScript;
    public IRDSWheel tireRLScript;
    public IRDSWheel tireRRScript;
    public void Start() {
        // The first call comes five seconds after start, by which time Start has already set
        // controlScript.
        InvokeRepeating("adjust", 5f, 5f);
        controlScript = (gameplayControl)((gameplayControl)UnityEngine.Object.FindObjectOfType(typeof(gameplayControl))).GetComponent(typeof(gameplayControl));
        // When GetCarPilot is false, all four tires get grip 2. Otherwise the front tires get 1
        // and the rear tires 1.3.
        if (!((IRDSCarControllInput)gameObject.GetComponent(typeof(IRDSCarControllInput))).GetCarPilot()) {
            tireFLScript.SetGrip(2f);
            tireFRScript.SetGrip(2f);
            tireRLScript.SetGrip(2f);
            tireRRScript.SetGrip(2f);
        } else {
            tireFLScript.SetGrip(1f);
            tireFRScript.SetGrip(1f);
            tireRLScript.SetGrip(1.3f);
            tireRRScript.SetGrip(1.3f);
        }
        assistsON = false;
        // Assists require both GetCarPilot and DATA.levelAutoDrive.
        if (((IRDSCarControllInput)gameObject.GetComponent(typeof(IRDSCarControllInput))).GetCarPilot() && DATA.levelAutoDrive) assistsON = true;
    }
    public void Update() {
    }
    public void adjust() {
        // With difficulty 2, aiCoef 1 and racePosition 4, the factor is 1.3 + 0.06 + 0.06 = 1.42.
        aiScript.SetCorneringSpeedFactor(1.3f + 0.03f * (DATA.difficulty * controlScript.aiCoef) + 0.015f * aiScript.racePosition);
        // With assists on, the factor is overridden to a flat 1.5.
        if (assistsON) aiScript.SetCorneringSpeedFactor(1.5f);
    }
    public void greenFlag() {
        UnityEngine.Debug.Log("GREEN GREEN GREEN");
        aiScript.EnableSpeedRestriction(0, 43, false, 5000f);
    }
}
