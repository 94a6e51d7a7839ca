using UnityEngine;

/// <summary>
/// Holds the animation mode that PatrolNodes switches between idle and running.
/// </summary>
public class SpriteFacingMecanim : MonoBehaviour
{
    public enum Modes { Idle, Run }

    public Modes mode;
}
