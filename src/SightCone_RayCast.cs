using UnityEngine;

/// <summary>
/// Empty component with no fields or behaviour; other scripts switch it on and off.
/// </summary>
public class SightCone_RayCast : MonoBehaviour
{

}
