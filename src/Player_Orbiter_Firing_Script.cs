/*
 * Each frame, turns the object to one of eight yaw angles chosen from the static raw axes on
 * KnightAnimatorScript. Pressing X fires 0.3 s later through ActivateChild. ActivateChild re-reads
 * the axes, spawns Projectile2 at this transform and pushes it forward. The projectile is
 * destroyed after 0.1 s.
 */
using UnityEngine;

public class Player_Orbiter_Firing_Script : MonoBehaviour
{
    public GameObject Projectile2;
    private Transform orbiterTransform;
    private Transform myTransform;
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
            // Yaw 0 faces +Z and angles grow clockwise seen from above: up is 0, right 90, down
            // 180, left 270, and diagonals take the angles between. Example: hRaw -1 with vRaw 1
            // gives 315. With no input (both axes 0) no branch matches and the last heading is
            // kept.
            if (KnightAnimatorScript.hRaw == 0 && KnightAnimatorScript.vRaw == -1)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            if (KnightAnimatorScript.hRaw == -1 && KnightAnimatorScript.vRaw == -1)
            {
                transform.eulerAngles = new Vector3(0, 225, 0);
            }
            if (KnightAnimatorScript.hRaw == -1 && KnightAnimatorScript.vRaw == 0)
            {
                transform.eulerAngles = new Vector3(0, 270, 0);
            }
            if (KnightAnimatorScript.hRaw == -1 && KnightAnimatorScript.vRaw == 1)
            {
                transform.eulerAngles = new Vector3(0, 315, 0);
            }
            if (KnightAnimatorScript.hRaw == 0 && KnightAnimatorScript.vRaw == 1)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            if (KnightAnimatorScript.hRaw == 1 && KnightAnimatorScript.vRaw == 1)
            {
                transform.eulerAngles = new Vector3(0, 45, 0);
            }
            if (KnightAnimatorScript.hRaw == 1 && KnightAnimatorScript.vRaw == 0)
            {
                transform.eulerAngles = new Vector3(0, 90, 0);
            }
            if (KnightAnimatorScript.hRaw == 1 && KnightAnimatorScript.vRaw == -1)
            {
                transform.eulerAngles = new Vector3(0, 135, 0);
            }
        
        // GetKeyDown is true on one frame per press, so each press schedules one shot; presses
        // within 0.3 s queue several shots.
        if (Input.GetKeyDown(KeyCode.X))
        {
            Invoke("ActivateChild", 0.3f);
        }
    }

        void ActivateChild()
        {
        // Applies the same mapping again, so the shot follows the direction held when it fires,
        // not when X was pressed.
        if (KnightAnimatorScript.hRaw == 0 && KnightAnimatorScript.vRaw == -1)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
        if (KnightAnimatorScript.hRaw == -1 && KnightAnimatorScript.vRaw == -1)
        {
            transform.eulerAngles = new Vector3(0, 225, 0);
        }
        if (KnightAnimatorScript.hRaw == -1 && KnightAnimatorScript.vRaw == 0)
        {
            transform.eulerAngles = new Vector3(0, 270, 0);
        }
        if (KnightAnimatorScript.hRaw == -1 && KnightAnimatorScript.vRaw == 1)
        {
            transform.eulerAngles = new Vector3(0, 315, 0);
        }
        if (KnightAnimatorScript.hRaw == 0 && KnightAnimatorScript.vRaw == 1)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (KnightAnimatorScript.hRaw == 1 && KnightAnimatorScript.vRaw == 1)
        {
            transform.eulerAngles = new Vector3(0, 45, 0);
        }
        if (KnightAnimatorScript.hRaw == 1 && KnightAnimatorScript.vRaw == 0)
        {
            transform.eulerAngles = new Vector3(0, 90, 0);
        }
        if (KnightAnimatorScript.hRaw == 1 && KnightAnimatorScript.vRaw == -1)
        {
            transform.eulerAngles = new Vector3(0, 135, 0);
        }

        // myTransform is this object's transform, cached in Start, so the spawn takes the rotation
        // set just above.
        GameObject projectile2 = Instantiate(Projectile2, myTransform.position, myTransform.rotation);
        // GetComponentInChildren also searches the projectile's root, so the Rigidbody may be on
        // the root or on a child.
        projectile2.GetComponentInChildren<Rigidbody>().AddForce(myTransform.forward * 3, ForceMode.Impulse);
        // With a 0.1 s lifetime, the projectile only reaches a short distance.
        Destroy(projectile2, 0.1f);

        }
}
