/*
 * Parents this object to a "MovingPlatform"-tagged trigger it enters, so it rides along, and
 * detaches it on leaving any such trigger. bombInside2D keeps a second platform from taking the
 * parent.
 */
using UnityEngine;

public class Moving_Platform_2D_BombVersion_Script : MonoBehaviour {
    public bool bombInside2D;

    // Use this for initialization
    void Start() {
        bombInside2D = false;

    }

    void OnTriggerEnter2D(Collider2D other) {

        if (bombInside2D == false && other.gameObject.tag == "MovingPlatform") {
            transform.gameObject.transform.SetParent(other.gameObject.transform);
            bombInside2D = true;
        }
    }

    void OnTriggerExit2D(Collider2D other) {

        if (other.gameObject.tag == "MovingPlatform") {
            transform.gameObject.transform.SetParent(null);
            bombInside2D = false;
        }
    }

    /// <summary>
    /// Clears only the flag; the parent is kept.
    /// </summary>
    void OnDisable() {
        bombInside2D = false;
    }
}
