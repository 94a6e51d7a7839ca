using UnityEngine;

/// <summary>
/// The 3D ground and wall checks that Mover reads: a thin box under the collider and one on each
/// side, east (+x), west (-x), north (+z) and south (-z), against myLayerMask.
/// </summary>
public class Check_If_Grounded : MonoBehaviour
{
    public static bool isGrounded;
    public static bool eastSideHit;
    public static bool westSideHit;
    public static bool northSideHit;
    public static bool southSideHit;
    public static bool wallHit;

    public LayerMask myLayerMask;
    private float skin = 0.1f;

    void Update()
    {
        Bounds myBounds = GetComponent<Collider>().bounds;
        Vector3 c = myBounds.center;
        Vector3 e = myBounds.extents;

        // The side boxes stop short of the feet and the head, so the ground is not taken for a wall.
        Vector3 feetSize = new Vector3(e.x * 0.7f, skin, e.z * 0.7f);
        Vector3 eastWestSize = new Vector3(skin, e.y * 0.6f, e.z * 0.7f);
        Vector3 northSouthSize = new Vector3(e.x * 0.7f, e.y * 0.6f, skin);

        isGrounded = Physics.CheckBox(new Vector3(c.x, c.y - e.y, c.z), feetSize, Quaternion.identity, myLayerMask);
        eastSideHit = Physics.CheckBox(new Vector3(c.x + e.x, c.y, c.z), eastWestSize, Quaternion.identity, myLayerMask);
        westSideHit = Physics.CheckBox(new Vector3(c.x - e.x, c.y, c.z), eastWestSize, Quaternion.identity, myLayerMask);
        northSideHit = Physics.CheckBox(new Vector3(c.x, c.y, c.z + e.z), northSouthSize, Quaternion.identity, myLayerMask);
        southSideHit = Physics.CheckBox(new Vector3(c.x, c.y, c.z - e.z), northSouthSize, Quaternion.identity, myLayerMask);
        wallHit = eastSideHit || westSideHit || northSideHit || southSideHit;
    }
}
