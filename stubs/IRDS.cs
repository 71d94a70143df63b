// Stand-in for the racing-AI package's classes (the IRDS race system), not the race system: nothing drives,
// steers or times a car here. Each class keeps what the game's scripts set and answers from what the race
// scene (the example host) gives it, with only the members that the scripts call.
using System;
using System.Linq;
using UnityEngine;

public class IRDSCarControllInput : MonoBehaviour {
    /// <summary>True when the race system's AI drives the car.</summary>
    public bool pilot;
    public float throttleInput, brakeInput, steerInput, speed;
    public bool GetCarPilot() => pilot;
    public void setThrottleInput(float value) => throttleInput = value;
    public void setBrakeInput(float value) => brakeInput = value;
    public void setSteerInput(float value) => steerInput = value;
    public float GetCarSpeed() => speed;
}

/// <summary>An automatic box: 0 is reverse, 1 neutral, 2 first; it engages gearWanted at its next fixed step.</summary>
public class IRDSDrivetrain : MonoBehaviour {
    public int gear = 2;
    public int gearWanted = 2;
    public bool GetAutomatic() => true;
    public int GetGear() => gear;
    public void FixedUpdate() => gear = gearWanted;
}

public class IRDSCarControllerAI : MonoBehaviour {
    public string driverName;
    public int racePosition;
    public bool endRace;
    public float totalTime;
    public float corneringSpeedFactor;
    /// <summary>The last EnableSpeedRestriction call's arguments.</summary>
    public string speedRestriction;
    public void SetCorneringSpeedFactor(float factor) => corneringSpeedFactor = factor;
    public void EnableSpeedRestriction(int a, int b, bool c, float d) => speedRestriction = string.Join(", ", a, b, c, d);
    public bool GetEndRace() => endRace;
    public string GetDriverName() => driverName;
    public float GetTotalTime() => totalTime;
}

public class IRDSWheel : MonoBehaviour {
    public float grip;
    public void SetGrip(float value) => grip = value;
}

public class IRDSStatistics : MonoBehaviour {
    public IRDSCarControllerAI playerCar;
    /// <summary>Every car's AI, finished cars first by total time, then the others by race position; each gets its place.</summary>
    public IRDSCarControllerAI[] GetAllDrivers() {
        var drivers = Engine.objects.Where(go => go && go.active).Select(go => go.GetComponent<IRDSCarControllerAI>()).Where(ai => ai)
            .OrderBy(ai => !ai.endRace).ThenBy(ai => ai.endRace ? ai.totalTime : ai.racePosition).ToArray();
        for (int i = 0; i < drivers.Length; i++) drivers[i].racePosition = i + 1;
        return drivers;
    }
    public int GetCurrentCarPosition() => Array.IndexOf(GetAllDrivers(), playerCar) + 1;
    public bool GetCurrentCarEndRace() => playerCar.endRace;
}

/// <summary>What the menu hands to the race scene; it keeps itself across scene loads.</summary>
public class IRDSLevelLoadVariables : MonoBehaviour {
    [Serializable]
    public class CarDriver {
        public string car;
        public string driverName;
        public override string ToString() => car + " " + driverName;
    }
    public int numberOfAiCars;
    public int laps;
    public bool autoBrake, autoThrottle, assignCarsToAIDrivers;
    public string selectedCar;
    public CarDriver[] carsDrivers;
    public void Awake() => DontDestroyOnLoad(gameObject);
}
