using UnityEngine;

/// <summary>
/// Each player projectile that enters the trigger takes one health; a hit with no health left sets
/// deadBool, the same rule as PokedManHealthScript.
/// </summary>
public class LD41_Enemy_Health : MonoBehaviour
{
    public int health = 3;
    [System.NonSerialized]
    public bool deadBool;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "PlayerProjectileTag")
        {
            if (health > 0)
            {
                health--;
            }
            else
            {
                deadBool = true;
            }
        }
    }
}
