using UnityEngine;

/// <summary>
/// Flags a hit for Mover_ChibiWayne when the player touches an "Enemy" collider, unless the mover
/// is ignoring enemies during a dodge or an air dash. The mover clears the flag.
/// </summary>
public class ChibiWayne_Health : MonoBehaviour
{
    public static bool chibiHurtBool;
    Mover_ChibiWayne myChibiWayneMover;

    void Start()
    {
        myChibiWayneMover = GetComponent<Mover_ChibiWayne>();
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Enemy") && !myChibiWayneMover.ignoringEnemiesBool)
        {
            chibiHurtBool = true;
        }
    }
}
