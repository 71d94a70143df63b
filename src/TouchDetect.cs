/*
 * Turns on-screen button presses, phone tilt or a dragged wheel into throttle, brake, steering and
 * gear requests for a car through carControl and carDrivetrain. The press and release methods only
 * set the FW, BW, TL and TR flags. FixedUpdate reads those flags on each physics step: it first
 * gathers the wheel touch, then sets the pedals, then switches automatic gears near standstill,
 * then ramps button steering. Steer modes 1 and 3 run last and overwrite that step's button
 * steering. OnGUI draws the wheel texture rotated by the same steerAngle that FixedUpdate moves.
 */
using System;
using UnityEngine;

[Serializable]
public class TouchDetect : MonoBehaviour
{
    public GameObject controlsGUI_1_1;
    public GameObject controlsGUI_1_2;
    public GameObject controlsGUI_2_1;
    public GameObject controlsGUI_2_2;
    public Texture gui_wheel;
    public Camera MainCamera;
    public bool FW;
    public bool BW;
    public bool TL;
    public bool TR;
    public IRDSCarControllInput carControl;
    public IRDSDrivetrain carDrivetrain;
    public GUIStyle wheelStyle;
    private int fingerCount;
    /// <summary>
    /// Wheel angle in degrees, kept near -30 to 30; FixedUpdate moves it from drags and OnGUI
    /// rotates the wheel image by it.
    /// </summary>
    private float steerAngle;
    private Vector2 pivotPoint;
    /// <summary>
    /// Kept between steps so button steering ramps instead of jumping.
    /// </summary>
    private float steerInput;
    private float throttleInput;
    private float brakeInput;
    public virtual void FixedUpdate()
    {
        // Counted afresh each step; the wheel code below acts only when exactly one touch matched.
        fingerCount = 0;
        Touch touch = default(Touch);
        // Wheel mode: only touches in the bottom half on the wheel's side count, and the last
        // matching touch is the one used.
        if (DATA.optSteerMode == 3)
        {
            foreach (Touch nowTouch in Input.touches)
            {
                if (DATA.optSteerPos == 1)
                {
                    // Setting 1 puts the wheel in the right half, which matches where OnGUI draws
                    // it. Touch y starts at the screen bottom, so y below half height means the
                    // lower half.
                    if (nowTouch.position.x > Screen.width / 2)
                    {
                        if (nowTouch.position.y < Screen.height / 2)
                        {
                            touch = nowTouch;
                            fingerCount++;
                        }
                    }
                }
                else
                {
                    if (nowTouch.position.x < Screen.width / 2)
                    {
                        if (nowTouch.position.y < Screen.height / 2)
                        {
                            touch = nowTouch;
                            fingerCount++;
                        }
                    }
                }
            }
        }

        // In automatic gear 0 the pedals swap, so FW brakes and BW gives throttle; in every other
        // case FW is throttle and BW is brake.
        if (carDrivetrain.GetAutomatic() && carDrivetrain.GetGear() == 0)
        {
            if (FW)
                carControl.setBrakeInput(1);
            else
                carControl.setBrakeInput(0);
            if (BW)
                carControl.setThrottleInput(1);
            else
                carControl.setThrottleInput(0);
        }
        else
        {
            if (FW)
                carControl.setThrottleInput(1);
            else
                carControl.setThrottleInput(0);
            if (BW)
                carControl.setBrakeInput(1);
            else
                carControl.setBrakeInput(0);
        }

        // Below speed 1, holding BW in gear 1 or 2 asks for gear 0, and holding FW in gear 0 asks
        // for gear 2, so direction changes only when the car is nearly stopped.
        if (carDrivetrain.GetAutomatic())
        {
            if (carDrivetrain.GetGear() == 1 || carDrivetrain.GetGear() == 2)
            {
                if (BW && carControl.GetCarSpeed() < 1)
                {
                    carDrivetrain.gearWanted = 0;
                }
            }
        }
        if (carDrivetrain.GetAutomatic() && carDrivetrain.GetGear() == 0)
        {
            if (FW && carControl.GetCarSpeed() < 1)
            {
                carDrivetrain.gearWanted = 2;
            }
        }

        // Holding one side adds 0.03 per step, and the check comes before the add, so the value
        // can settle just past 1 or -1. Holding both sides or neither falls through to recentring.
        if (TR && !TL)
        {      
            if (steerInput < 1)
                steerInput += 0.03f;
            carControl.setSteerInput(steerInput);
        }
        else if (!TR && TL)
        {      
            if (steerInput > -1)
                steerInput -= 0.03f;
            carControl.setSteerInput(steerInput);
        }
        else
        {
            // Recentring moves 0.05 per step and snaps to 0 inside (-0.1, 0.1); for example 0.12
            // becomes 0.07, then 0.
            if (steerInput >= 0.1f)
            {
                steerInput -= 0.05f;
                carControl.setSteerInput(steerInput);
            }
            else
            {
                if (steerInput <= -0.1f)
                {
                    steerInput += 0.05f;
                    carControl.setSteerInput(steerInput);
                }
                else
                {
                    steerInput = 0;
                    carControl.setSteerInput(steerInput);
                }
            }
        }

        if (DATA.optSteerMode == 1)
        {
            // Tilt mode ignores sideways acceleration under 0.15 and scales the rest by 1.5 with a
            // clamp, so 0.5 steers 0.75 and 0.8 steers 1.
            if (Input.acceleration.x >= 0.15f || Input.acceleration.x <= -0.15f)
            {
                carControl.setSteerInput(Mathf.Clamp(Input.acceleration.x * 1.5f, -1, 1));
            }
            else
            {
                carControl.setSteerInput(0f);
            }
        }

        if (DATA.optSteerMode == 3)
        {
            // With one finger the angle follows half the horizontal drag. Past 30 it is pulled
            // back to 29.9 on the next step, so dragging keeps working; for example 28 plus a
            // 10-pixel drag gives 33, then 29.9. With no finger or several, the angle falls back
            // by 2.6 per step and snaps to 0 within 3.
            if (fingerCount == 1)
            {
                if (steerAngle < 30 && steerAngle > -30)
                    steerAngle += touch.deltaPosition.x / 2;
                else
                {
                    if (steerAngle >= 30)
                        steerAngle = 29.9f;
                    else
                    {
                        if (steerAngle <= -30)
                            steerAngle = -29.9f;
                    }
                }
            }
            else
            {
                if (steerAngle > 3)
                    steerAngle -= 2.6f;
                else
                {
                    if (steerAngle < -3)
                        steerAngle += 2.6f;
                    else
                        steerAngle = 0;
                }
            }
            // Dividing by 30 maps the wheel range onto steering input -1 to 1; the 33 above
            // briefly gives 1.1.
            carControl.setSteerInput(steerAngle / 30);
        }
    }

    /// <summary>
    /// Each press flag stays set until its matching release, and FixedUpdate reads it on the next
    /// physics step.
    /// </summary>
    public virtual void pressUp()
    {
        FW = true;
    }

    public virtual void pressDown()
    {
        BW = true;
    }

    public virtual void pressRight()
    {
        TR = true;
    }

    public virtual void pressLeft()
    {
        TL = true;
    }

    public virtual void releaseUp()
    {
        FW = false;
    }

    public virtual void releaseDown()
    {
        BW = false;
    }

    public virtual void releaseRight()
    {
        TR = false;
    }

    public virtual void releaseLeft()
    {
        TL = false;
    }

    public virtual void OnGUI()
    {
        if (DATA.optSteerPos == 1)
        {
            // The label is a square of side width/3, so adding width/6 to its corner gives its
            // centre; both axes use width because the square is sized by width.
            pivotPoint = new Vector2(Screen.width / 1.6f + (Screen.width / 6), Screen.height / 1.4f + (Screen.width / 6));
            if (DATA.optSteerMode == 3)
            {
                // Three times the angle turns a 30-degree wheel by 90 degrees on screen, and the
                // rotation applies to everything drawn after it in this OnGUI call.
                GUIUtility.RotateAroundPivot(steerAngle * 3, pivotPoint);
                GUI.Label(new Rect(Screen.width / 1.6f, Screen.height / 1.4f, Screen.width / 3, Screen.width / 3), gui_wheel, wheelStyle);
            }
        }
        else
        {
            pivotPoint = new Vector2(Screen.width / 33 + Screen.width / 6, Screen.height / 1.4f + (Screen.width / 6));
            if (DATA.optSteerMode == 3)
            {
                GUIUtility.RotateAroundPivot(steerAngle * 3, pivotPoint);
                GUI.Label(new Rect(Screen.width / 33, Screen.height / 1.4f, Screen.width / 3, Screen.width / 3), gui_wheel, wheelStyle);
            }
        }
    }
}
