/*
 * Stores the facing that a poolman spawned at this point copies.
 */
using UnityEngine;

public class ChibiPoolman_SpawnPoint_Behavior : MonoBehaviour
{

    public int facing;
}
