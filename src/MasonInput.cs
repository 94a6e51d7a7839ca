using UnityEngine;

/// <summary>
/// Reads the named input buttons (Accept, Run, Slap, Dodge, Jump, Up, Down, Left, Right) for the
/// movers and the concert; they find it by the tag MasonInputGO_Tag.
/// </summary>
public class MasonInput : MonoBehaviour
{
    public bool joystickRunBool;

    /// <summary>
    /// Right minus Left: 1, 0 or -1.
    /// </summary>
    public int HorizontalAxisInt
    {
        get { return ButtonInt("Right") - ButtonInt("Left"); }
    }

    /// <summary>
    /// Up minus Down: 1, 0 or -1.
    /// </summary>
    public int VerticalAxisInt
    {
        get { return ButtonInt("Up") - ButtonInt("Down"); }
    }

    public bool GetButton(string buttonName)
    {
        return Input.GetButton(buttonName);
    }

    public bool GetButtonDown(string buttonName)
    {
        return Input.GetButtonDown(buttonName);
    }

    public bool GetButtonUp(string buttonName)
    {
        return Input.GetButtonUp(buttonName);
    }

    int ButtonInt(string buttonName)
    {
        return GetButton(buttonName) ? 1 : 0;
    }
}
