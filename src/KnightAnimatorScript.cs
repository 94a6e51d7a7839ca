using UnityEngine;

/// <summary>
/// Shares the raw arrow axes with the orbiter scripts, as -1, 0 or 1.
/// </summary>
public class KnightAnimatorScript : MonoBehaviour
{
    public static int hRaw;
    public static int vRaw;

    void Update()
    {
        hRaw = (int)Input.GetAxisRaw("Horizontal");
        vRaw = (int)Input.GetAxisRaw("Vertical");
    }
}
