using UnityEngine;
using ORKFramework;
using NordeNex;

/// <summary>
/// Main player controller reading MasonInput. It covers jump and double jump, normal and charged
/// shots, ground dodge, air dash, hurt recoil and recovery, and the ORK menu lock.
/// </summary>
public class Mover_ChibiWayne : MonoBehaviour {

    [HideInInspector] public static bool facingRight = true;
    public bool ignoringEnemiesBool;
    public float maxSpeed = 2f;
    float hRaw;
    float initialMaxSpeed;
    float jumpRate = 0.5f;
    float doubleJumpRate = 0.75f;
    float nextJump;
    public float jumpSpeed = 5f;
    bool isJumping;
    bool isFiring;
    bool isDodging;
    bool isAirDashing;
    bool dodgePressed;
    float dodgeTimer;
    bool airDashAllowed;
    int dodgeFacingInt;
    public float swordForce = 2f;
    public float swordLifeTime = 0.5f;
    float swordSpawnOffset = 0.5f;
    float swordSpawnHeight = 0.35f;
    public float swordScale;
    public bool isStandingOnPropeller;
    public float bigShotForce;
    public float bigShotLifeTime;
    public float recoilForce;
    float dodgeMaxSpeed = 4f;
    float airDashMaxSpeed = 6f;
    /// <summary>
    /// Counted in fixed steps, not seconds: 50 steps is 1s at Unity's default 0.02s fixed timestep.
    /// </summary>
    float nextDodge = 50f;
    /// <summary>
    /// Measured in fixed steps; hurtTimer is compared against this value and against four times it.
    /// </summary>
    int hurtDuration = 15;
    public bool isLaunchedByTrampoline;
    public bool isLaunchedByButton;

    public GameObject swordPrefab;
    public GameObject bigShotPrefab;
    Transform myTransform;
    private bool inputGate;
    private float savedVelocityY;
    private Animator anim;
    private Rigidbody2D rb;
    private SpriteRenderer spRend;
    private Color initialColor;
    private bool chargingColorBool;
    private bool isDoubleJumping;
    private bool jumpAnimationBool;
    private float chargedShotGauge;
    public ParticleSystem chargedShotSystem;
    public Color fullyChargedColor;
    private bool isHurt;
    private bool isRecovering;
    private int hurtTimer;
    private After_Image afterImage;
    Vector2 lastPosition;
    MasonInput myMasonInput;




    void Start() {
        // The input object may not exist yet; Update keeps looking for it until it is found.
        if(GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null){
            myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
        }

        // Set on start; nothing here sets it back, so the menu stays blocked for as long as the
        // variable keeps this value.
        ORK.Game.Variables.Set("MenuBlocked", true); //Prevent the menu from being opened

        afterImage = GetComponentInChildren<After_Image>();
        chargedShotSystem.GetComponent<Renderer>().sortingLayerName = "Layer_2";
        initialMaxSpeed = maxSpeed;
        myTransform = transform;
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        spRend = GetComponentInChildren<SpriteRenderer>();
        // This is the color every flash resets to, so the sprite must be in its normal color at
        // Start.
        initialColor = spRend.color;
    }

    //FIRING ANIMATION COLOR METHODS
    void ChargingColor(){
        spRend.color = Color.white;
        chargingColorBool = true;
    }

    void FullyChargedColor(){
        spRend.color = fullyChargedColor;
        chargingColorBool = true;
    }

    void ResetColor() {
        spRend.color = initialColor;
    }

    void ResetChargingColorBool() {
        chargingColorBool = false;
    }

    /// <summary>
    /// Called from FixedUpdate when the hurt time ends. It also clears the shared health flag so
    /// the same hit is not processed twice.
    /// </summary>
    void recoverFromHurtState(){
        isHurt = false;
        ChibiWayne_Health.chibiHurtBool = false;
        isRecovering = true;
        hurtTimer = 0;
        anim.SetFloat("ModeNumber", 8);
        anim.Play("New State", -1, 0);
    }


    void Update () {
        // need to find input GO if destroyed when loading new scene.
        if(myMasonInput == null){
            if(GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null){
                myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
            }
        }else{
            //CHECK IF FIRE BUTTON IS HELD AND HANDLE CHARGING GAUGE
            if (chargedShotGauge > 10 && chargingColorBool == false && chargedShotGauge <= 60){
                ChargingColor();
                Invoke("ResetColor", 0.1f);
                Invoke("ResetChargingColorBool", 0.25f);
            }else if(chargedShotGauge > 60 && chargingColorBool == false){
                FullyChargedColor();
                Invoke("ResetColor", 0.08f);
                Invoke("ResetChargingColorBool", 0.16f);
            }
            //Play Particles at fully charged
            if(chargedShotGauge > 60 && chargedShotSystem.isStopped){
                chargedShotSystem.Play();
            }
            //Stop Particles if below fully charged
            if (chargedShotGauge < 60 && chargedShotSystem.isPlaying){
                chargedShotSystem.Stop();
            }


            inputGate = false;

            //ADD FORCE ON TRAMPOLINE COLLISION
            if (isLaunchedByTrampoline){
                rb.AddForce(new Vector2(0, jumpSpeed), ForceMode2D.Impulse);
                rb.velocity = new Vector2(rb.velocity.x, Mathf.Clamp(rb.velocity.y, -maxSpeed * 5, maxSpeed * 5));
                isLaunchedByTrampoline = false;
            }

            //ADD FORCE ON UP BUTTON COLLISION
            if (isLaunchedByButton){
                rb.AddForce(new Vector2(0, jumpSpeed), ForceMode2D.Impulse);
                rb.velocity = new Vector2(rb.velocity.x, Mathf.Clamp(rb.velocity.y, -maxSpeed * 2, maxSpeed * 2));
                isLaunchedByButton = false;
            }

            //MASON INPUT
            hRaw = myMasonInput.HorizontalAxisInt;

            // While hurt, movement, jumping, dodging and tapping Slap are all ignored.
            if(isHurt == false){
                //If you're facing or running right, set the correct animation states
                if(myMasonInput.GetButton("Right")){
                    isRecovering = false;
                    inputGate = true;
                    facingRight = true;
                    anim.SetFloat("AnimNumber", 1);
                    anim.SetFloat("ModeNumber", 1);
                }

                //If you're facing or running left, set the correct animation states
                if(myMasonInput.GetButton("Left") && inputGate == false){
                    isRecovering = false;
                    facingRight = false;
                    anim.SetFloat("AnimNumber", 2);
                    anim.SetFloat("ModeNumber", 1);
                }

                //If you're neither moving left nor right, set the animation state to idle
                if(myMasonInput.GetButton("Right") == false && myMasonInput.GetButton("Left") == false && isRecovering == false){
                    anim.SetFloat("ModeNumber", 0);
                }

                //CHECK IF JUMPING
                if(Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne == false){
                    isJumping = true;
                }else{
                    isJumping = false;
                    isDoubleJumping = false;
                    CancelInvoke("resetDoubleJumpBool");
                    airDashAllowed = true;
                }

                //JUMPING ANIMATION TRIGGER 2nd JUMP
                if (myMasonInput.GetButtonDown("Jump") && isJumping == true && isDoubleJumping == false && Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne == false){
                    isRecovering = false;
                    LD40_AudioManagerScript.jump_SEBool = true;
                    isDoubleJumping = true;
                    rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, maxSpeed), 0);
                    rb.AddForce(new Vector2(0, jumpSpeed/1.5f), ForceMode2D.Impulse);
                    anim.Play("New State", -1, 0f);
                    // The double jump can be used again after 0.75s even in the air, or at once on
                    // landing.
                    Invoke("resetDoubleJumpBool", doubleJumpRate);
                }

                //JUMPING ANIMATION TRIGGER 1st JUMP
                if (myMasonInput.GetButtonDown("Jump") && Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne && Time.time > nextJump){
                    isRecovering = false;
                    LD40_AudioManagerScript.jump_SEBool = true;
                    rb.AddForce(new Vector2(0, jumpSpeed/1.5f), ForceMode2D.Impulse);
                    anim.Play("New State", -1, 0);
                    nextJump = Time.time + jumpRate;
                }

                //If you're jumping, set the correct animation state
                if(isJumping){
                    anim.SetFloat("ModeNumber", 2);
                    if (jumpAnimationBool == false){
                        jumpAnimationBool = true;
                        anim.Play("New State", -1, 0);
                    }
                }else{
                    jumpAnimationBool = false;
                }

                //If you're doublejumping, set the correct animation state
                if (isDoubleJumping){
                    anim.SetFloat("ModeNumber", 4);
                }

                //If you're firing, set the correct animation state
                if (isFiring){
                    anim.SetFloat("ModeNumber", 3);
                }

                //If you're recovering, set the correct animation state
                if (isRecovering){
                    anim.SetFloat("ModeNumber", 8);
                }

                //BUTTON CLICK EVENT
                if(myMasonInput.GetButtonDown("Slap")){
                    isRecovering = false;
                    FireNormalShot ();
                }

                //DODGE PRESSED
                if(myMasonInput.GetButton("Dodge") &&          //Button pressed
                   Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne &&  // Used in forest to prevent dodging in the air
                   isDodging == false &&               //Prevents this script from running every single FPS
                   dodgeTimer >= nextDodge &&          //Dodge only allowed every {nextDodge} fixed steps
                   dodgePressed == false){             //Forces button to be pressed again.

                    dodgeTimer = 0;                 //Reset the dodge timer
                    dodgePressed = true;            //Lock out holding the dodge button down
                    if(facingRight){
                        dodgeFacingInt = 1;
                    }else{
                        dodgeFacingInt = -1;
                    }
                    isDodging = true;
                    afterImage.enabled = true;
                    // The dodge lasts 0.5s; SetIsDodgingToFalse restores speed, color and the
                    // after-image.
                    Invoke("SetIsDodgingToFalse", 0.5f);
                }

                //AIR DASH PRESSED
                if(myMasonInput.GetButton("Dodge") &&
                   Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne == false &&  
                   isDodging == false &&               
                   isAirDashing == false &&
                   airDashAllowed == true &&
                   dodgePressed == false){             

                    airDashAllowed = false;            
                    dodgePressed = true;            
                    if(facingRight){
                        dodgeFacingInt = 1;
                    }else{
                        dodgeFacingInt = -1;
                    }
                    isAirDashing = true;
                    afterImage.enabled = true;
                    Invoke("SetIsAirDashingToFalse", 0.35f);
                    // Freezing Y keeps the dash level. The constraint is lifted in
                    // SetIsAirDashingToFalse, when the time runs out or on wall contact.
                    rb.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
                }

                //If you're dodging, set the correct animation state
                if (isDodging){
                    //This one has to have a few frames of lead time, since our raycasting collision at 2 units will clip us into enemy
                    if (ignoringEnemiesBool == false){
                        ignoringEnemiesBool = true;
                    }
                    anim.SetFloat("ModeNumber", 9);
                }

                //If you're removing gravity by air dashing, set the correct animation state
                if (isAirDashing){
                    //This one has to have a few frames of lead time, since our raycasting collision at 2 units will clip us into enemy
                    if (ignoringEnemiesBool == false){
                        ignoringEnemiesBool = true;
                    }
                    anim.SetFloat("ModeNumber", 10);
                }
                    

                //If you're standing on a netted propeller set the correct animation state
                if(isStandingOnPropeller && Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne){
                    //No animation for FLoat ever, besides idle without moving along y-axis
                    if (rb.velocity.magnitude < 0.01f){
                        anim.SetFloat("ModeNumber", 11);
                    }
                }

                //Reset Ignoring Enemies Bool
                if ((isDodging == false && isAirDashing == false) && ignoringEnemiesBool){
                    ignoringEnemiesBool = false;
                }
                    
                //Dodge button let go resets
                if(myMasonInput.GetButtonUp("Dodge")){
                    dodgePressed = false;
                }

            }


            //CHECK RELEASING FIRE BUTTON (always works unlike the other out of hurt restricted fire button)
            if (myMasonInput.GetButtonUp("Slap") || (isHurt && chargedShotGauge > 10)){

                if(chargedShotGauge > 60){
                    FireBigShot ();
                }else if (chargedShotGauge > 10){
                    FireNormalShot ();
                }

                chargedShotGauge = 0;
            }

            //CHECK IF CHIBIWAYNE GOT HIT
            if (ChibiWayne_Health.chibiHurtBool){
                //go into walking hurt animation if difficulty is set to easy
                if (ORK.Game.Variables.GetBool("ORK_SidescrollerDifficulty_Easy"))
                {
                    isHurt = true;
                    ChibiWayne_Health.chibiHurtBool = false;
                    anim.SetFloat("ModeNumber", 7);
                    anim.Play("New State", -1, 0);
                }
                else
                { //disable input and flag him to freeze motion till recoil is finished or he is recovering and apply recoil based on facing.
                    rb.velocity = Vector2.zero;
                    if(facingRight){
                        // Knockback goes away from the facing direction with a fixed upward
                        // impulse of 8.
                        rb.AddForce(new Vector2(-recoilForce, 8), ForceMode2D.Impulse);
                    }else{
                        rb.AddForce(new Vector2(recoilForce, 8), ForceMode2D.Impulse);
                    }

                    isHurt = true;
                    ChibiWayne_Health.chibiHurtBool = false;
                    anim.SetFloat("ModeNumber", 7);
                    anim.Play("New State", -1, 0);
                }
            }

        }
    }

    //NORMAL FIRING BUTTON CLICK EVENT
    void FireNormalShot(){
        LD40_AudioManagerScript.sword_SEBool = true;
        isFiring = true;
        //Call the wind down for the slap. Overlaps with time since last shot was fired.
        Invoke("resetFiringBool", 0.25f);
        anim.Play("New State", -1, 0);

        //Launch a sword along the right vector
        if (facingRight){
            var currentSword = Instantiate(swordPrefab, myTransform.TransformPoint(swordSpawnOffset, swordSpawnHeight, 0), myTransform.rotation);
            currentSword.GetComponent<Rigidbody2D>().AddForce(new Vector2(swordForce, 0), ForceMode2D.Impulse);
            currentSword.transform.localScale = new Vector3(swordScale, swordScale, swordScale);
            Destroy(currentSword, swordLifeTime);
        }else{
            var currentSword = Instantiate(swordPrefab, myTransform.TransformPoint(-swordSpawnOffset, swordSpawnHeight, 0), myTransform.rotation);
            currentSword.GetComponent<Rigidbody2D>().AddForce(new Vector2(-swordForce, 0), ForceMode2D.Impulse);
            currentSword.transform.localScale = new Vector3(-swordScale, swordScale, swordScale);
            Destroy(currentSword, swordLifeTime);
        }
    }

    //LARGE FIRING BUTTON CLICK EVENT
    void FireBigShot(){
        LD40_AudioManagerScript.sword_SEBool = true;
        isFiring = true;
        //Call the wind down for the slap. Overlaps with time since last shot was fired.
        Invoke("resetFiringBool", 0.25f);
        anim.Play("New State", -1, 0);

        //Launch a BigShot along the right vector
        if (facingRight){
            var currentBigShot = Instantiate(bigShotPrefab, myTransform.TransformPoint(swordSpawnOffset, swordSpawnHeight, 0), myTransform.rotation);
            currentBigShot.GetComponent<Rigidbody2D>().AddForce(new Vector2(bigShotForce, 0), ForceMode2D.Impulse);
            currentBigShot.transform.localScale = new Vector3(swordScale, swordScale, swordScale);
            Destroy(currentBigShot, bigShotLifeTime);
        }else{
            var currentBigShot = Instantiate(bigShotPrefab, myTransform.TransformPoint(-swordSpawnOffset, swordSpawnHeight, 0), myTransform.rotation);
            currentBigShot.GetComponent<Rigidbody2D>().AddForce(new Vector2(-bigShotForce, 0), ForceMode2D.Impulse);
            currentBigShot.transform.localScale = new Vector3(-swordScale, swordScale, swordScale);
            Destroy(currentBigShot, bigShotLifeTime);
        }
    }



    void FixedUpdate() {
        
        // The count stops at nextDodge, so the cooldown check becomes true and stays true.
        if(dodgeTimer < nextDodge){
            dodgeTimer ++;
        }

        //CHECK IF CHIBI IS HURT
        if (isHurt){
            if (ORK.Game.Variables.GetBool("ORK_SidescrollerDifficulty_Easy")){
                // On Easy, one step passes hurtDuration, so recovery comes on the first grounded
                // step.
                hurtTimer += 1000; //super fast recovery
            }else{
                hurtTimer ++;
            }

            // Recovery normally needs ground contact; after four times the duration (60 steps) it
            // happens anyway, so a long fall cannot lock input.
            if (hurtTimer > hurtDuration && Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne){
                recoverFromHurtState();
            }else if (hurtTimer > hurtDuration * 4){
                recoverFromHurtState();
            }
        }

        //MOVE X AXIS OF CHIBI if not Hurt
        if(isHurt == false){

            if (!isDodging && !isAirDashing){ //is normally moving, so handle movements normally
                rb.AddForce(new Vector2(hRaw * maxSpeed, 0), ForceMode2D.Impulse);
                // If input is held on the ground but X did not change since the last step, a small
                // upward impulse lifts the body over a ledge or seam.
                if((Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne == true) && (Mathf.Approximately(hRaw, 0) == false)){
                    if(Mathf.Approximately(transform.position.x - lastPosition.x, 0) == true){
                        rb.AddForce(new Vector2(0, 1), ForceMode2D.Impulse);
                    }
                }

            }else if (isAirDashing){ //in middle of air dashing so handle it this way. airdash distance is shortened because air dash button does a nice long player controlled motion, while ground dodge roll is more like shifting lanes
                // The dash modes raise maxSpeed, so the clamps below use the dash limit until the
                // end methods restore it.
                maxSpeed = airDashMaxSpeed;
                rb.AddForce(new Vector2(dodgeFacingInt * maxSpeed, 0), ForceMode2D.Impulse);
            }else if (isDodging){ //in middle of dodging so handle it this way
                maxSpeed = dodgeMaxSpeed;
                rb.AddForce(new Vector2(dodgeFacingInt * maxSpeed, 0), ForceMode2D.Impulse);
            }

            //HANDLE WALL COLLISIONS
            savedVelocityY = rb.velocity.y;
            if(!Check_If_Grounded_ChibiWayne.eastSideHit2D_Chibi || !Check_If_Grounded_ChibiWayne.westSideHit2D_Chibi){
                if (Check_If_Grounded_ChibiWayne.eastSideHit2D_Chibi && !Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne){
                    rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, 0), rb.velocity.y);
                    // Touching a wall in the air ends an air dash early and releases the Y freeze.
                    SetIsAirDashingToFalse();
                }
                if (Check_If_Grounded_ChibiWayne.westSideHit2D_Chibi && !Check_If_Grounded_ChibiWayne.isGrounded_ChibiWayne){
                    rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, 0, maxSpeed), rb.velocity.y);
                    SetIsAirDashingToFalse();
                }
            }

            //LIMIT MAX X SPEED MAGNITUDE
            rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, maxSpeed), savedVelocityY);


            //If there is no input and not flying through wall or dashing, all motion needs to fade to near 0, but not exactly 0 or the sprite will flip
            if(isDodging == false && isAirDashing == false && myMasonInput != null){
                if(myMasonInput.GetButton("Left") == false && 
                    myMasonInput.GetButton("Right") == false &&
                    Check_If_Grounded_ChibiWayne.eastSideHit2D_Chibi == false &&
                  Check_If_Grounded_ChibiWayne.westSideHit2D_Chibi == false){
                    //deceleration adjustment to X velocity
                    if(rb.velocity.x > 0){
                        rb.velocity = new Vector2(rb.velocity.x - 0.1f, rb.velocity.y);
                        if(rb.velocity.x < 0){
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                    }
                    if(rb.velocity.x < 0){
                        rb.velocity = new Vector2(rb.velocity.x + 0.1f, rb.velocity.y);
                        if(rb.velocity.x > 0){
                            rb.velocity = new Vector2(0, rb.velocity.y);
                        }
                    }
                }
            }
        }

        //CHECK HELD FIRE BUTTON (didnt work in update)
        if(myMasonInput != null && myMasonInput.GetButton("Slap") && isHurt == false){
            chargedShotGauge ++;
        }

        // Stored for the stuck check on the next physics step.
        lastPosition = transform.position;
    }

    //DOUBLE JUMPING METHOD
    void resetDoubleJumpBool() {
        isDoubleJumping = false;
    }

    //FIRING METHOD
    void resetFiringBool() {
        isFiring = false;
    }

    //JUMPING METHOD
    void resetJumpingBool() {
        isJumping = false;
    }

    //STOP EXTRA SPEED UP AFTER IMAGING
    void SetIsDodgingToFalse() {
        // Both end methods restore the base speed and color; they can also run from wall contact
        // while nothing is active.
        maxSpeed = initialMaxSpeed;
        spRend.color = initialColor;
        afterImage.enabled = false;
        isDodging = false;
    }

    void SetIsAirDashingToFalse() {
        maxSpeed = initialMaxSpeed;
        spRend.color = initialColor;
        afterImage.enabled = false;
        isAirDashing = false;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
}
