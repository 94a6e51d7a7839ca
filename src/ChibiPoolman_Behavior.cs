/*
 * A patrolling enemy that rises out of the ground when it starts, walks left and right under a
 * steady physics force, turns at walls and at trigger objects whose name contains "Node", and
 * sinks away when its health script reports death, spawning a fresh copy at its respawn point.
 * Start picks the walk animation and calls Melt while meltingUp is set, and endMelt clears the
 * melt flags after 1.5 s so walking can begin. While either melt flag is set, movement and turning
 * are suppressed. Update rebuilds the cast shapes from the capsule each frame, then GroundCheck
 * and WallCheck feed the facing decision.
 */
using UnityEngine;

public class ChibiPoolman_Behavior : MonoBehaviour
{
	public int facing = 1;
	public float speed = 1f;
    public float boostY = 1f;
    public bool meltAtNode;
    /// <summary>
    /// Starts true so the Melt call from Start runs the rise branch; endMelt clears it.
    /// </summary>
    private bool meltingUp = true;
    private bool meltingDown;
    public float maxSpeed;
    private float savedVelocityY;
    private Rigidbody2D rb;
    private SpriteRenderer spRend;
    private Animator anim;

	private bool westSideHit2D_Pool;
	private bool eastSideHit2D_Pool;
	private bool wallHit2D_Pool;
	private bool isGrounded_Pool;
	private Vector2 wallSize;
	private float radius;
	private Vector2 pos;
	private Vector2 wallPos;
	Vector3 capsuleStart;
	Vector3 capsuleEnd;
	/// <summary>
	/// Horizontal distance of each wall box from the centre: with wallPos.x = 3 the east box sits
	/// at 3.25 and the west box at 2.75.
	/// </summary>
	private float wallPosOffset = 0.25f;
	private float wallHeight = 1.2f;
	private float wallYOffset = 0.45f;
	private float wallSizeMultiplier = 1f;
	private float bottom = 0.1f;

	CapsuleCollider2D capsule;

	public LayerMask myLayerMask;
	LD41_Enemy_Health healthScript;
    public GameObject poolmanPrefab;
    public GameObject respawnPoint;

    GameObject myChibiWayne;

    float soundEffectThreshold = 6.5f;



    // Use this for initialization
    void Start()
    {
        // myChibiWayne stays null for the first second, so the hurt sound check in Melt is skipped
        // until then.
        Invoke("FindWayne", 1f);

        spRend = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        // Facing 1 uses AnimNumber 2 and any other facing uses 1; OnTriggerEnter2D and Update use
        // the same mapping.
        if (facing == 1)
        {
            anim.SetFloat("AnimNumber", 2f);
        }
        else
        {
            anim.SetFloat("AnimNumber", 1f);
        }



        healthScript = GetComponent<LD41_Enemy_Health>();
        // Must come after the GetComponent calls, because Melt uses healthScript and anim.
        Melt();
    }

    void FindWayne()
    {
        myChibiWayne = GameObject.FindWithTag("Player");
    }

    void Melt()
    {
        if(meltingUp)
        {
            healthScript.health = 0;
            anim.SetFloat("ModeNumber", 2f);
            anim.Play("New State", -1, 0f);
            // endMelt runs 1.5 s later, clears both flags and switches the animator to walking
            // mode.
            Invoke("endMelt", 1.5f);
        }

        if(meltingDown)
        {
            // The hurt sound flag is set only when the player has been found and is closer than
            // 6.5 units.
            if (myChibiWayne != null && Vector3.Distance(transform.position, myChibiWayne.transform.position) < soundEffectThreshold)
            {
                LD40_AudioManagerScript.enemyHurt_SEBool = true;
            }

            // A death during the rise cancels the pending endMelt, so the child is not shown again
            // and the walk mode is not restored.
            CancelInvoke("endMelt");
            transform.GetChild(0).gameObject.SetActive(false);
            anim.SetFloat("ModeNumber", 3f);
            anim.Play("New State", -1, 0f);
            Invoke("RespawnAndDie", 1f);
        }

    }

    void RespawnAndDie()
    {
        if (respawnPoint)
        {
            // The copy takes its facing from the spawn point and inherits the same respawnPoint,
            // so every death in the chain spawns another copy.
            GameObject newPoolman = Instantiate(poolmanPrefab, respawnPoint.transform.position, Quaternion.identity);
            newPoolman.GetComponent<ChibiPoolman_Behavior>().facing = respawnPoint.GetComponent<ChibiPoolman_SpawnPoint_Behavior>().facing;
            newPoolman.GetComponent<ChibiPoolman_Behavior>().respawnPoint = respawnPoint;
        }

        // Removal is delayed 1 s after this call, which comes 1 s after the sinking starts.
        Destroy(gameObject, 1f);
    }

    void endMelt()
    {

        // Only the end of a rise shows the child again; the sinking branch hid it.
        if(meltingUp)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }

        meltingUp = false;
        meltingDown = false;
        anim.SetFloat("ModeNumber", 1f);
    }

	void OnTriggerEnter2D(Collider2D other)
    {
        // Node triggers reverse direction only while walking; during either melt they are ignored.
        if (!meltingUp && !meltingDown && other.name.Contains("Node"))
        {
            facing *= -1;
            if (facing == 1)
            {
                anim.SetFloat("AnimNumber", 2f);
            }
            else
            {
                anim.SetFloat("AnimNumber", 1f);
            }
        }

    }

    void FixedUpdate()
    {

        // Once sinking has started, nothing here runs again, so Melt is not called twice.
        if (!meltingDown)
        {
            if (healthScript.deadBool)
            {
                // The flag is set before the call so Melt takes the sinking branch.
                meltingDown = true;
                Melt();
            }
            if (!meltingUp && !meltingDown)
            {
                // Force is added every physics step: speed * facing sideways plus a constant
                // upward boostY.
                rb.AddForce(new Vector2(speed * facing, boostY));
                savedVelocityY = rb.velocity.y;
                // Only horizontal speed is capped, e.g. maxSpeed 3 turns vx 4.2 into 3; the
                // vertical velocity is left as it was.
                rb.velocity = new Vector2(Mathf.Clamp(rb.velocity.x, -maxSpeed, maxSpeed), rb.velocity.y);
                rb.velocity = new Vector2(rb.velocity.x, savedVelocityY);
            }
        }
    }

    void WallCheck()
    {
        // With zero direction and zero distance the box cast acts as an overlap test at the box
        // position, and the hit converts to true when a collider on myLayerMask is touched.
        eastSideHit2D_Pool = Physics2D.BoxCast(
            new Vector2(wallPos.x + wallPosOffset, wallPos.y),
            wallSize, 0f, new Vector2(0, 0), 0f, myLayerMask);

        westSideHit2D_Pool = Physics2D.BoxCast(
            new Vector2(wallPos.x - wallPosOffset, wallPos.y),
            wallSize, 0f, new Vector2(0, 0), 0f, myLayerMask);

    }

    void GroundCheck()
    {
        pos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + bottom);
        isGrounded_Pool = Physics2D.CircleCast(pos, radius, new Vector2(0, 0), 0f, myLayerMask);

        // Walls on both sides at once also count as grounded.
        if (eastSideHit2D_Pool && westSideHit2D_Pool) { isGrounded_Pool = true; }
    }

    /// <summary>
    /// Draws the same circle and boxes that Update computes, so the cast shapes can be seen in the
    /// editor.
    /// </summary>
    void OnDrawGizmos()
    {
        capsule = GetComponent<CapsuleCollider2D>();
        // Circle radius is 70% of the half-width: extents.x 0.5 gives 0.35.
        radius = capsule.bounds.extents.x * 0.7f;
        pos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + bottom);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(pos, radius);

        // Draw my wall boxes
        wallPos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + wallYOffset);
        // With extents (0.5, 0.8) each wall box is 0.5 wide and 0.96 tall.
        wallSize = new Vector2(capsule.bounds.extents.x * wallSizeMultiplier, capsule.bounds.extents.y * wallHeight);
        // East
        Gizmos.DrawWireCube(new Vector3(wallPos.x + wallPosOffset, wallPos.y), new Vector3(wallSize.x, wallSize.y));
        // West
        Gizmos.DrawWireCube(new Vector3(wallPos.x - wallPosOffset, wallPos.y), new Vector3(wallSize.x, wallSize.y));
    }

    void Update()
    {
        // The shapes are rebuilt before the checks so the casts use this frame's position.
        capsule = GetComponent<CapsuleCollider2D>();
        radius = capsule.bounds.extents.x * 0.7f;
        pos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + bottom);
        wallPos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + wallYOffset);
        wallSize = new Vector2(capsule.bounds.extents.x * wallSizeMultiplier, capsule.bounds.extents.y * wallHeight);

        GroundCheck();
        WallCheck();

        // When both sides hit, the west check runs second and wins, leaving facing at 1.
        if (!meltingUp && !meltingDown)
        {
            if (eastSideHit2D_Pool)
            {
                facing = -1;
                anim.SetFloat("AnimNumber", 1f);
            }
            if (westSideHit2D_Pool)
            {
                facing = 1;
                anim.SetFloat("AnimNumber", 2f);
            }
        }


    }

    void OnEnable()
    {
        // Gives the cast fields values as soon as the object is enabled; Update recomputes them
        // every frame.
        capsule = GetComponent<CapsuleCollider2D>();
        radius = capsule.bounds.extents.x * 0.7f;
        pos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + bottom);
        wallPos = new Vector2(capsule.transform.position.x, capsule.transform.position.y + wallYOffset);
        wallSize = new Vector2(capsule.bounds.extents.x * wallSizeMultiplier, capsule.bounds.extents.y * wallHeight);
    }

}
