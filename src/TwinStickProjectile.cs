using UnityEngine;

/// <summary>
/// Holds the firing state that Mover reads to lock movement.
/// </summary>
public class TwinStickProjectile : MonoBehaviour
{
    public bool isFiring;
    public bool firingLocked;
}
