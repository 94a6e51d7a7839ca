using UnityEngine;
using NordeNex;

/// <summary>
/// Side-scrolling controller driven by Unity's built-in Input axes and keys. Power flags are
/// static, so they are shared by every instance and persist across scene loads.
/// </summary>
public class Mover_2D_Sidescroller : MonoBehaviour {

    /// <summary>
    /// Static, so other scripts read the current facing without a reference; it keeps its last
    /// value between scenes.
    /// </summary>
    [HideInInspector]public static bool facingRight = true;
    private float maxSpeed = 2f;
    public static bool rollingJumpAcquired;
    public static bool swordAcquired;
    public static bool bombAcquired;
    public static bool carpetAcquired;
    float hRaw;
    float initialMaxSpeed;
    float jumpRate = 0.5f;
    float nextJump;
    public float jumpSpeed = 5f;
    bool isJumping;
    bool isFiring;
    float swordForce = 2f;
    float swordLifeTime = 1f;
    float swordSpawnOffset = 0.2f;
    public GameObject swordPrefab;
    Transform myTransform;
    private bool inputGate;
    private float savedVelocityY;
    private Animator anim;
    private Rigidbody2D rb;


    void Start() {
        // Kept so the speed cap can be restored later; maxSpeed is never changed in this class.
        initialMaxSpeed = maxSpeed;
        myTransform = transform;
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

	
	void Update () {

        //TEMP-ACQUIRE ALL POWERS
        if (Input.GetKeyDown("o")){
            rollingJumpAcquired = true;
            swordAcquired = true;
            bombAcquired = true;
            carpetAcquired = true;
        }

        // Cleared every frame so that holding both arrows resolves to facing right only.
        inputGate = false;

        //If you're facing or running right, set the correct animation states
        hRaw = Input.GetAxisRaw("Horizontal");
        // Right is checked first and sets inputGate, so with both arrows held the left branch
        // below is skipped.
        if (Input.GetKey("right")){
            inputGate = true;
            facingRight = true;
            anim.SetFloat("AnimNumber", 1);
            anim.SetFloat("ModeNumber", 1);
        }

        //If you're facing or running left, set the correct animation states
        if (Input.GetKey("left") && inputGate == false){
            facingRight = false;
            anim.SetFloat("AnimNumber", 2);
            anim.SetFloat("ModeNumber", 1);
        }

        //If you're neither moving left nor right, set the animation state to idle
        if (Input.GetKey("right") == false && Input.GetKey("left") == false){
            anim.SetFloat("ModeNumber", 0);
        }

        
        //CHECK IF JUMPING
        if (Check_If_Grounded_Sidescroller.isGrounded_Sidescroller == false){
            isJumping = true;
        }else{
            isJumping = false;
        }

        //JUMPING ANIMATION TRIGGER
        if (Input.GetButtonDown("Fly") && Check_If_Grounded_Sidescroller.isGrounded_Sidescroller && Time.time > nextJump){
            LD40_AudioManagerScript.jump_SEBool = true;
            if(rollingJumpAcquired){
                rb.AddForce(new Vector2(0, jumpSpeed), ForceMode2D.Impulse);
                anim.Play("New State", -1, 0f);
                nextJump = Time.time + jumpRate;
            }else{
                // Without the rolling-jump power the impulse is two thirds of jumpSpeed, e.g. 5 /
                // 1.5 = 3.33.
                rb.AddForce(new Vector2(0, jumpSpeed/1.5f), ForceMode2D.Impulse);
                anim.Play("New State", -1, 0f);
                nextJump = Time.time + jumpRate;
            }

        }

        
        //BUTTON CLICK EVENT
        if (Input.GetButtonDown("Fire") && isFiring == false && swordAcquired){
            LD40_AudioManagerScript.sword_SEBool = true;
            isFiring = true;
            //Call the wind down for the slap. Overlaps with time since last shot was fired.
            Invoke("resetFiringBool", 0.2f);
            anim.Play("New State", -1, 0);

            //Launch a sword along the right vector
            if (facingRight){
                // The spawn point is in local space, 0.2 ahead and 0.8 up, so it follows the
                // object's rotation and scale.
                var currentSword = Instantiate(swordPrefab, myTransform.TransformPoint(swordSpawnOffset, 0.8f, 0), myTransform.rotation);
                currentSword.GetComponent<Rigidbody2D>().AddForce(new Vector2(swordForce, 0), ForceMode2D.Impulse);
                Destroy(currentSword, swordLifeTime);
            }else{
                var currentSword = Instantiate(swordPrefab, myTransform.TransformPoint(-swordSpawnOffset, 0.8f, 0), myTransform.rotation);
                currentSword.GetComponent<Rigidbody2D>().AddForce(new Vector2(-swordForce, 0), ForceMode2D.Impulse);
                // A negative X scale mirrors the sprite so the left-moving sword faces its
                // direction of travel.
                currentSword.transform.localScale = new Vector3(-1f, 1f, 1f);
                Destroy(currentSword, swordLifeTime);
            }
        }
        

        //If you're jumping, set the correct animation state
        if ((isJumping) && isFiring == false){
            if(rollingJumpAcquired){
                anim.SetFloat("ModeNumber", 2);
            }else{
                anim.SetFloat("ModeNumber", 5);
            }
        }

        //If you're firing, set the correct animation state
        if (isFiring){
            anim.SetFloat("ModeNumber", 3);
        }

	}


    void FixedUpdate() {

        //MOVE X AXIS OF CHIBI
        rb.AddForce(new Vector2(hRaw * maxSpeed, 0), ForceMode2D.Impulse);


        //HANDLE WALL COLLISIONS
        savedVelocityY = rb.velocity.y;
        // If both sides report contact, neither clamp runs and only the general speed cap applies.
        if(!Check_If_Grounded_Sidescroller.eastSideHit2D || !Check_If_Grounded_Sidescroller.westSideHit2D){
            // In the air against an east wall, only leftward or zero X velocity is kept, so the
            // body does not stick to the wall.
            if (Check_If_Grounded_Sidescroller.eastSideHit2D && !Check_If_Grounded_Sidescroller.isGrounded_Sidescroller){
                rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, 0), rb.velocity.y);
            }
            if (Check_If_Grounded_Sidescroller.westSideHit2D && !Check_If_Grounded_Sidescroller.isGrounded_Sidescroller){
                rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, 0, maxSpeed), rb.velocity.y);
            }
        }

        //LIMIT MAX X SPEED MAGNITUDE
        rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, maxSpeed), savedVelocityY);
    }

    //TIMER METHODS FOR SLAP FIRE RATE
    void resetFiringBool() {
        isFiring = false;
    }
    //TIMER METHODS FOR JUMP RATE
    void resetJumpingBool() {
        isFiring = false;
    }
}
