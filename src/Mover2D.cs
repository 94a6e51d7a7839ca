/*
 * Moves a top-down 2D character by setting its Rigidbody2D velocity each physics step from
 * MasonInput's integer axes times a speed. It also drives the Animator floats "ArrowDown" (0, 1 or
 * 7 by movement and run) and "AnimNumber" (one value per direction). Run toggling reads Unity's
 * Input in Update and is allowed only when the ORK variable read at Start permits it.
 */
using UnityEngine;
using ORKFramework;

public class Mover2D : MonoBehaviour {
    /// <summary>
    /// Walking speed; running sets it to 2.
    /// </summary>
    private float maxSpeed = 1;

    private int hRaw;
    private int vRaw;
    private float initialMaxSpeed;
    private Animator anim;
    private bool alwaysRunBool;
    private bool allowRunToggle_Bool;

    private MasonInput myMasonInput;

    // Use this for initialization
    void Start () {
        if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null) {
            myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
        }

        allowRunToggle_Bool = ORK.Game.Variables.GetBool("ORK_AlwaysRunBool");
    
        anim = GetComponent<Animator>();

        initialMaxSpeed = maxSpeed;
	}
	
	// Update is called once per frame
	void Update () {

        // The toggle reads Unity's Input "Run" button, while FixedUpdate reads MasonInput.
        if (Input.GetButtonDown("Run") && allowRunToggle_Bool) {

            if (alwaysRunBool == false) {
                alwaysRunBool = true;
            } else {
                alwaysRunBool = false;
            }
        }
    }

    // Fixed update is called in sync with physics
    void FixedUpdate() {
        if (myMasonInput == null) {
            if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null) {
                myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
            }
        } else {
            
            // Velocity uses the speed chosen on the previous step, because the run check below
            // runs after it. Example: when Run is first pressed, one step moves at 1, and the next
            // at 2.
            GetComponent<Rigidbody2D>().velocity = new Vector2(myMasonInput.HorizontalAxisInt * maxSpeed, myMasonInput.VerticalAxisInt * maxSpeed);

            hRaw = myMasonInput.HorizontalAxisInt;
            vRaw = myMasonInput.VerticalAxisInt;

            // Reset every step and raised only while a direction button is held; with none held,
            // maxSpeed keeps its last value.
            anim.SetFloat("ArrowDown", 0f);

            if (myMasonInput.GetButton("Right") || myMasonInput.GetButton("Left") || myMasonInput.GetButton("Up") || myMasonInput.GetButton("Down")) {

                if (myMasonInput.GetButton("Run") || alwaysRunBool == true) {
                    anim.SetFloat("ArrowDown", 7f);
                    maxSpeed = 2;
                } else {
                    anim.SetFloat("ArrowDown", 1f);
                    maxSpeed = initialMaxSpeed;
                }
            }

            // No branch covers (0,0), so AnimNumber keeps the last direction while standing still.
            if (hRaw == 0 && vRaw == -1) {
                anim.SetFloat("AnimNumber", 2f);
            }

            if (hRaw == -1 && vRaw == -1) {
                anim.SetFloat("AnimNumber", 1f);
            }

            if (hRaw == -1 && vRaw == 0) {
                anim.SetFloat("AnimNumber", 4f);
            }

            if (hRaw == -1 && vRaw == 1) {
                anim.SetFloat("AnimNumber", 7f);
            }

            if (hRaw == 0 && vRaw == 1) {
                anim.SetFloat("AnimNumber", 8f);
            }

            if (hRaw == 1 && vRaw == 1) {
                anim.SetFloat("AnimNumber", 9f);
            }

            if (hRaw == 1 && vRaw == 0) {
                anim.SetFloat("AnimNumber", 6f);
            }

            if (hRaw == 1 && vRaw == -1) {
                anim.SetFloat("AnimNumber", 3f);
            }
        }
    }
}
