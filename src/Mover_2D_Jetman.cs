/*
 * Drives a side-view 2D character with a jetpack. Update reads the keyboard for facing, lance
 * rotation, jumping and turning JetFlame on or off. FixedUpdate drains and refills fuel, applies
 * horizontal impulses scaled by air control, clamps velocity, and pushes along an angle from
 * SpriteFacingJetman while Space is held. Ground and wall contact come from static flags on
 * Check_If_Grounded_Jetman. JetFlame's active state links the two loops: Update sets it, and
 * FixedUpdate reads it for fuel use and refill timing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Mover_2D_Jetman : MonoBehaviour {
    /// <summary>
    /// Static, so facingRight is one value shared by every instance and readable by other scripts;
    /// the arrow keys set it in Update.
    /// </summary>
    [HideInInspector]
    public static bool facingRight = true; // For determining which way the player is currently facing.
    /// <summary>
    /// Physics steps spent airborne; above 20 it switches the velocity clamp, and above 50 it
    /// removes air control.
    /// </summary>
    private int offGroundTimer;
    /// <summary>
    /// Scales horizontal impulses while jumping or jetting; set to zero after 50 airborne steps or
    /// under near-zero gravity.
    /// </summary>
    private float airControl = 0.1f;
    private float initialAirControl;
    /// <summary>
    /// 2 on the ground; Update sets three times this, 6, while airborne.
    /// </summary>
    private float maxSpeed = 2;
    private float jetSpeed = 1.25f;
    private float hRaw;
    private float initialMaxSpeed;
    private float jumpRate = 0.5f;
    private float nextJump;
    public float jetSpeedMult;

    public float jumpSpeed = 5f;

    private bool isJumping = false;
    private float savedVelocityY;

    private Animator anim; // Reference to the player's animator component.
    private Rigidbody2D rb;
    private GameObject rotator;
    private Vector3 dir;
    public GameObject SFJ_Object;
    private SpriteFacingJetman SFJ;

    public GameObject JetFlame;
    /// <summary>
    /// Z rotation in degrees of the first child. It is negated when facing changes, so the lance
    /// mirrors: 30 while facing right becomes −30 facing left.
    /// </summary>
    public float lanceAngle;
    public float maxJetFuel;
    [HideInInspector]
    public float currentJetFuel;
    /// <summary>
    /// Grows by 0.02 per physics step while the flame is off and is reset to zero while it burns;
    /// it drives the refill tiers.
    /// </summary>
    private float timeSinceJet;
    public Slider fuelSlider;
    /// <summary>
    /// While true, the jet cannot fire. Only a Space press in the air clears it, and landing with
    /// the flame out sets it again, so the Space press that jumps never lights the jet.
    /// </summary>
    private bool jetGate;
    private bool isAttacking;


    // Use this for initialization
    void Start () {
        // SFJ_Object must carry a SpriteFacingJetman, and the first child is taken as the lance
        // rotator.
        SFJ = SFJ_Object.GetComponent<SpriteFacingJetman>();
        rotator = transform.gameObject.transform.GetChild(0).gameObject;

        initialMaxSpeed = maxSpeed;
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        initialAirControl = airControl;

        if (fuelSlider) {
            fuelSlider.maxValue = maxJetFuel;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if (fuelSlider) {
            fuelSlider.value = currentJetFuel;
        }
            
        if (Input.GetKeyDown(KeyCode.Space) && !Check_If_Grounded_Jetman.isGrounded_Jetman) {
            jetGate = false;
        } 

        if (Check_If_Grounded_Jetman.isGrounded_Jetman) {
            airControl = initialAirControl;
            offGroundTimer = 0;

            if (!JetFlame.activeSelf) {
                jetGate = true;
            }         
        } 

        // The flame needs fuel above 1 and an open gate; it goes out on Space release or when fuel
        // drops below 1.
        if (Input.GetKey(KeyCode.Space) && currentJetFuel > 1 && !jetGate) {            
            JetFlame.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.Space)) {
            JetFlame.SetActive(false);
        }

        hRaw = Input.GetAxisRaw("Horizontal");

        if (Input.GetKey(KeyCode.RightArrow)) {

            if (facingRight == false) {
                lanceAngle *= -1;
                rotator.transform.eulerAngles = new Vector3(0f, 0f, lanceAngle);
            }

            facingRight = true;

            if (Check_If_Grounded_Jetman.isGrounded_Jetman) {
                anim.SetFloat("AnimNumber", 1f);
                anim.SetFloat("ModeNumber", 1f);
            } else {
                anim.SetFloat("AnimNumber", 1f);
                anim.SetFloat("ModeNumber", 2f);
            }                 
        }

        if (Input.GetKey(KeyCode.LeftArrow)) {

            if (facingRight == true) {
                lanceAngle *= -1;
                rotator.transform.eulerAngles = new Vector3(0f, 0f, lanceAngle);
            }

            facingRight = false;

            if (Check_If_Grounded_Jetman.isGrounded_Jetman) {
                anim.SetFloat("AnimNumber", 2f);
                anim.SetFloat("ModeNumber", 1f);
            } else {
                anim.SetFloat("AnimNumber", 2f);
                anim.SetFloat("ModeNumber", 2f);
            }
        }

        if (!Input.GetKey(KeyCode.RightArrow) &&  !Input.GetKey(KeyCode.LeftArrow)) {

            if (Check_If_Grounded_Jetman.isGrounded_Jetman) {
                anim.SetFloat("ModeNumber", 0f);
            }
        }

        if (!Check_If_Grounded_Jetman.isGrounded_Jetman) {
            maxSpeed = initialMaxSpeed * 3;
            isJumping = true;  
        } else {
            maxSpeed = initialMaxSpeed;
            isJumping = false;
        }


        // Jump strength depends on gravity scale: below 0.1 gives half of jumpSpeed, above 0.5
        // gives the full value, and between them no jump happens.
        if (Input.GetKeyDown(KeyCode.Space) && Check_If_Grounded_Jetman.isGrounded_Jetman && Time.time > nextJump) {

            if (rb.gravityScale < 0.1f) {
                rb.AddForce(new Vector2(0, jumpSpeed/2), ForceMode2D.Impulse);
                anim.SetFloat("ModeNumber", 2f);
                nextJump = Time.time + jumpRate;
            }

            if (rb.gravityScale > 0.5f) {
                rb.AddForce(new Vector2(0, jumpSpeed), ForceMode2D.Impulse);
                anim.SetFloat("ModeNumber", 2f);
                nextJump = Time.time + jumpRate;
            } 

			
		}

		if (isJumping) {
			anim.SetFloat ("ModeNumber", 2f);
		}

        if (currentJetFuel < 1) {
            JetFlame.SetActive(false);
        }

        // A and D turn the lance by 5 degrees per frame.
        if (Input.GetKey(KeyCode.A)) {
            lanceAngle += 5;
            rotator.transform.eulerAngles = new Vector3(0f, 0f, lanceAngle);
        }

        if (Input.GetKey(KeyCode.D)) {
            lanceAngle -= 5;
            rotator.transform.eulerAngles = new Vector3(0f, 0f, lanceAngle);
        }

    }

	void FixedUpdate() {
        if (!Check_If_Grounded_Jetman.isGrounded_Jetman) {
            offGroundTimer++;
        } else {
            offGroundTimer = 0;
        }

        if (offGroundTimer > 50 || rb.gravityScale < 0.1f) {
            airControl = 0;
        } else {
            airControl = initialAirControl;
        }

        // Fuel drains by one per step while the flame burns. The refill tiers stack: after about
        // 13 idle steps it gains 0.2, after about 38 another 1, and after about 76 another 2, so
        // up to 3.2 per step.
        if (JetFlame.activeSelf && currentJetFuel > 0) {
            currentJetFuel--;
        } else if (currentJetFuel < maxJetFuel && timeSinceJet > 0.25f) {
            currentJetFuel += (0.2f);
        }

        if (currentJetFuel < maxJetFuel && timeSinceJet > (0.75f)) {
            currentJetFuel ++;
        }

        if (currentJetFuel < maxJetFuel && timeSinceJet > (1.5f)) {
            currentJetFuel += 2;
        }

        if (JetFlame.activeSelf) {
            timeSinceJet = 0;
        } else {
            timeSinceJet += 0.02f;
        }


        // While jetting or airborne, horizontal input is scaled by airControl; on the ground, it
        // pushes at full maxSpeed each step.
        if (JetFlame.activeSelf) {
            rb.AddForce(new Vector2(hRaw * maxSpeed * airControl, 0), ForceMode2D.Impulse);
        } else if (isJumping && !JetFlame.activeSelf) {
            rb.AddForce(new Vector2(hRaw * maxSpeed * airControl, 0), ForceMode2D.Impulse);
        } else {

            rb.AddForce(new Vector2(hRaw * maxSpeed, 0), ForceMode2D.Impulse);
        }

        savedVelocityY = rb.velocity.y;

        //Removes Wall Jump Force        
        if (!Check_If_Grounded_Jetman.eastSideHit2D || !Check_If_Grounded_Jetman.westSideHit2D) {
            // Airborne against an east-side wall, rightward x velocity is cut to zero; the west
            // side mirrors this.
            if (Check_If_Grounded_Jetman.eastSideHit2D && !Check_If_Grounded_Jetman.isGrounded_Jetman) {
                rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, 0), rb.velocity.y);
            }

            if (Check_If_Grounded_Jetman.westSideHit2D && !Check_If_Grounded_Jetman.isGrounded_Jetman) {
                rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, 0, maxSpeed), rb.velocity.y);
            }
        }

        // Past 20 airborne steps, both axes are clamped: with the airborne cap of 6, x is held to
        // ±6 and y to −6..12. Below 20, only x is clamped, and at exactly 20 neither clamp runs.
        if (offGroundTimer > 20) {
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, maxSpeed), Mathf.Clamp(rb.velocity.y, -maxSpeed, maxSpeed * 2));
        }

        if (offGroundTimer < 20) {
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, maxSpeed), savedVelocityY);
        }

        if (Input.GetKey(KeyCode.Space) && currentJetFuel > 1 && !jetGate) {
            // The angle is rotated by −90 around Z: an angle of 90 gives a push to the right, and
            // 180 gives a push straight up.
            dir = Quaternion.AngleAxis(SFJ.Jetman_AngleClamp - 90, Vector3.forward) * Vector3.right;
            rb.AddForce(dir * jetSpeed * jetSpeedMult, ForceMode2D.Impulse);
        }        
    }
}
