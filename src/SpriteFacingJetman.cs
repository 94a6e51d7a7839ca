using UnityEngine;

/// <summary>
/// Sits on the lance rotator and shares its z angle, 0 to 360, with Mover_2D_Jetman.
/// </summary>
public class SpriteFacingJetman : MonoBehaviour
{
    public float Jetman_AngleClamp;

    void Update()
    {
        Jetman_AngleClamp = transform.eulerAngles.z;
    }
}
