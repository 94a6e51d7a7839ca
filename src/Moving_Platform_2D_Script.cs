/*
 * Lets the object ride moving platforms by parenting it to their triggers. The state is static, so
 * it is shared by every instance. A platform whose name contains "Carpet" takes priority: it
 * reparents even while the object is inside another platform, and while onCarpet is set, other
 * platforms neither take nor release the parent.
 */
using UnityEngine;

public class Moving_Platform_2D_Script : MonoBehaviour {
    public static bool inside2D = false;
    public static bool onCarpet = false;

    // Use this for initialization
    void Start() {
        inside2D = false;

    }

    void OnTriggerEnter2D(Collider2D other) {

        if ((inside2D == false || other.gameObject.name.Contains("Carpet")) && other.gameObject.CompareTag("MovingPlatform")) {

            if (other.gameObject.name.Contains("Carpet")) {

                onCarpet = true;
                transform.gameObject.transform.SetParent(other.gameObject.transform);
                inside2D = true;

            } else {

                if (onCarpet == false) {
                    transform.gameObject.transform.SetParent(other.gameObject.transform);
                    inside2D = true;
                }
            }
        }
    }

    /// <summary>
    /// Leaving a carpet clears onCarpet first, so that same exit then detaches the object.
    /// </summary>
    void OnTriggerExit2D(Collider2D other) {

        if (other.gameObject.tag == "MovingPlatform") {

            if (other.gameObject.name.Contains("Carpet")) {
                onCarpet = false;
            }

            if (onCarpet == false) {
                transform.gameObject.transform.SetParent(null);
                inside2D = false;
            }
        }
    }
}
