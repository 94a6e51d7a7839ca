/*
 * Turns the object to one of eight yaw angles from the integer axes of a MasonInput. That
 * MasonInput sits on the object tagged MasonInputGO_Tag. The lookup runs in Start and is retried
 * every frame while the reference is null, so the input object can appear later. Angles follow the
 * same mapping as the orbiter firing code: up 0, right 90, down 180, left 270.
 */
using UnityEngine;

public class Player_Orbiter_Shield_Script : MonoBehaviour
{

    MasonInput myMasonInput;
    void Start()
    {
        if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null)
        {
            myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
        }
    }
    void Update()
    {
        // Unity's null check is also true once the referenced object is destroyed, so a
        // replacement is picked up. No rotation happens on a frame spent looking it up.
        if (myMasonInput == null)
        {
            if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null)
            {
                myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
            }
        }
        else
        {
            // A centred stick (0, 0), or any value outside -1..1, matches no branch, so the
            // previous heading stays.
            if (myMasonInput.HorizontalAxisInt == 0 && myMasonInput.VerticalAxisInt == -1)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
            if (myMasonInput.HorizontalAxisInt == -1 && myMasonInput.VerticalAxisInt == -1)
            {
                transform.eulerAngles = new Vector3(0, 225, 0);
            }
            if (myMasonInput.HorizontalAxisInt == -1 && myMasonInput.VerticalAxisInt == 0)
            {
                transform.eulerAngles = new Vector3(0, 270, 0);
            }
            if (myMasonInput.HorizontalAxisInt == -1 && myMasonInput.VerticalAxisInt == 1)
            {
                transform.eulerAngles = new Vector3(0, 315, 0);
            }
            if (myMasonInput.HorizontalAxisInt == 0 && myMasonInput.VerticalAxisInt == 1)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            if (myMasonInput.HorizontalAxisInt == 1 && myMasonInput.VerticalAxisInt == 1)
            {
                transform.eulerAngles = new Vector3(0, 45, 0);
            }
            if (myMasonInput.HorizontalAxisInt == 1 && myMasonInput.VerticalAxisInt == 0)
            {
                transform.eulerAngles = new Vector3(0, 90, 0);
            }
            if (myMasonInput.HorizontalAxisInt == 1 && myMasonInput.VerticalAxisInt == -1)
            {
                transform.eulerAngles = new Vector3(0, 135, 0);
            }
        }
    }
}
