/*
 * Keeps the object at or to the right of xClamp and at or below yClamp, checking once at start and
 * again every frame.
 */
using UnityEngine;

public class Clamp_XY_Position : MonoBehaviour
{


    Vector3 changedPosition;
    public float xClamp;
    public float yClamp;
    private bool changeTrigger;



    void Start()
    {
        if (transform.position.x < xClamp)
        {
            // Example: with xClamp -5, position (-7, 2, 0) becomes (-5, 2, 0).
            changedPosition = new Vector3(xClamp, transform.position.y, transform.position.z);
            changeTrigger = true;
        }

        if (transform.position.y > yClamp)
        {
            changedPosition = new Vector3(transform.position.x, yClamp, transform.position.z);
            changeTrigger = true;
        }

        // The position is written only when a limit was crossed; the flag is reset so the next
        // check starts clear.
        if (changeTrigger)
        {
            transform.position = changedPosition;
            changeTrigger = false;
        }

    }

    void Update()
    {

        if (transform.position.x < xClamp)
        {
            changedPosition = new Vector3(xClamp, transform.position.y, transform.position.z);
            changeTrigger = true;
        }

        if (transform.position.y > yClamp)
        {
            changedPosition = new Vector3(transform.position.x, yClamp, transform.position.z);
            changeTrigger = true;
        }

        if (changeTrigger)
        {
            transform.position = changedPosition;
            changeTrigger = false;
        }

    }



}
