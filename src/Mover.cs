/*
 * Moves a 3D player rigidbody from MasonInput: walking, running (held, joystick or toggled),
 * jumping, gliding, a grounded dodge, and an air dash that becomes a longer, faster prone dash
 * while Dodge stays held. Update reads input, latches the dash direction, starts dodges and
 * dashes, and schedules their ends with Invoke. FixedUpdate applies VelocityChange forces, clamps
 * speed and ends dashes on landing. Ground and wall contact come from static flags on
 * Check_If_Grounded. Dodge and dash state is published in static bools, and the ORK variable
 * "IgnoreBattle" is held true for their length, while sounds are throttled by flags that delayed
 * Invokes re-arm.
 */
using UnityEngine;
using ORKFramework;
using UnityEngine.UI;
using System.Collections.Generic;

public class Mover : MonoBehaviour {
	
	public float runMultiplier = 2f;
	public float dodgeMultiplier = 2f;
	public float airDashMultiplier = 3f;
	/// <summary>
	/// Delay in seconds before the next step sound may play; reassigned for each step to 0.4 while
	/// Run is held and 0.55 otherwise.
	/// </summary>
	private float stepTimer = 0.55f;
	/// <summary>
	/// Cleared when a step sound plays and set again by ResetStepSEBool after stepTimer, so steps
	/// sound at a fixed rhythm rather than every frame.
	/// </summary>
	private bool step_SE_bool = true;
	/// <summary>
	/// Blocks a second landing sound for one second after one plays.
	/// </summary>
	private bool fall_SE_bool = true;
    public float stepVol;
    public float dodgeVol;
    public float jumpVol;
    public float fallVol;
    /// <summary>
    /// Lets the prone-dash sound prefab spawn once per airborne period; re-armed on every grounded
    /// frame.
    /// </summary>
    private bool airDashglide_GO_Creation_bool;
    public GameObject myProneAirDashSoundPrefab;
	/// <summary>
	/// Grows by 0.1 per airborne Update frame and is zeroed on the ground; a landing sound needs at
	/// least 1, so about ten airborne frames.
	/// </summary>
	private float fallSE_Timer;
	/// <summary>
	/// Lets the glide sound prefab spawn once per glide; re-armed when Jump is released, when
	/// rising or when grounded.
	/// </summary>
	private bool glide_GO_Creation_bool;
	public GameObject myGlideSoundPrefab;
	/// <summary>
	/// Flipped after each step, so consecutive steps alternate between stepSound and stepSound1.
	/// </summary>
	private bool step_Chooser_Bool;
	/// <summary>
	/// Cooldown in physics steps: dodgeTimer counts up by one per FixedUpdate to this value, and a
	/// dodge or air dash needs it reached, so 50 steps pass between them.
	/// </summary>
	private float nextDodge = 50f;
	public float flySpeed = 50f;
	public float jumpSpeed = 1f;
	/// <summary>
	/// Refilled by one per grounded Update frame up to its Start value, which also becomes the
	/// slider's maximum.
	/// </summary>
	public float flightGauge = 100f;
    public AudioClip stepSound;
    public AudioClip stepSound1;
	public AudioClip fallSound;
	public AudioClip jumpSound;
	public AudioClip dodgeSound;
	private AudioSource myAudioSource;
	public bool slowFall = false;
	/// <summary>
	/// Rigidbody drag applied while gliding.
	/// </summary>
	public float SlowFallAmount;
	/// <summary>
	/// Static, so these flags are shared by every instance and outlive the object; Start clears
	/// them.
	/// </summary>
	public static bool isDodging = false;
    public static bool runningJump = false;
    public static bool isAirDashing = false;
    public static bool isAirDashingProne = false;
	/// <summary>
	/// Set when a dodge or dash starts and cleared only when Dodge is released, so holding the
	/// button cannot chain moves.
	/// </summary>
	private bool dodgePressed = false;
	private float dodgeTimer = 0f;
	private int xRaw;
	private int yRaw;
	/// <summary>
	/// Direction latched when a dodge or dash starts; FixedUpdate pushes along it, so steering
	/// during the move has no effect.
	/// </summary>
	private int dodgeXRaw;
	private int dodgeYRaw;
    /// <summary>
    /// Current cap for the velocity clamp; reset to initialMaxSpeed on each grounded frame, then
    /// multiplied for run, dodge and dash.
    /// </summary>
    public float maxSpeed;
    public float initialMaxSpeed;
    /// <summary>
    /// Count of held direction buttons, 0 to 4; step sounds, dodges and air dashes need at least
    /// one.
    /// </summary>
    private int inputQuantity;
    /// <summary>
    /// The prone dash ends once longDashTimer exceeds this many physics steps.
    /// </summary>
    private float maxLongDashDuration = 65f;
    public List<Collider> ignoredColliders = new List<Collider>();
    private float jumpRate = 0.5f;
	private Rigidbody rb;
	private float stuckThreshold = 0.01f;
	public float stuckTimer;
	/// <summary>
	/// Vertical velocity set aside before the clamp, so clamping does not change the vertical part.
	/// </summary>
	private float saveVelocityY;
    /// <summary>
    /// Added to the vertical velocity on every grounded physics step.
    /// </summary>
    private float yVelocityUpwardsNudge = 0.2f;
	private float initialFlightGauge;
	private float longDashTimer = 0f;
    private CapsuleCollider capsCol;
    /// <summary>
    /// Allows one air dash per airborne period; cleared on landing.
    /// </summary>
    private bool airDashBool;
    private float nextJump;
    private After_Image afterImage;
    public Slider flightSlider;
    private SpriteRenderer spRend;
    private TwinStickProjectile twinStickScript;
    /// <summary>
    /// Run toggle, flipped by Run presses only when the ORK variable read at Start allows it.
    /// </summary>
    private bool alwaysRunBool;
    private bool allowRunToggle_Bool;
    private MasonInput myMasonInput;
    /// <summary>
    /// Height at the last StuckCheck; yVelocity holds the height change per physics step, positive
    /// when falling.
    /// </summary>
    private float savedYPosition;
    private float yVelocity;


    /// <summary>
    /// Counts consecutive physics steps in which height changes by less than stuckThreshold either
    /// way, capped at 1000. It resets on movement and during any dodge or dash. Example: a height
    /// of 2.000 followed by 1.995 gives 0.005, which is inside ±0.01, so the counter rises.
    /// </summary>
    void StuckCheck() {
		if (!isAirDashingProne && !isAirDashing && !isDodging) {		
			yVelocity = savedYPosition - transform.position.y;
			savedYPosition = transform.position.y;

			if (yVelocity > -stuckThreshold && yVelocity < stuckThreshold) {
				if (stuckTimer < 1000) {
					stuckTimer++;
				}
			} else {
				stuckTimer = 0f;
			}
		} else {
			stuckTimer = 0f;
		}
	}
		
	/// <summary>
	/// Invoked stepTimer seconds after a step sound; re-arms the sound and swaps which clip plays
	/// next.
	/// </summary>
	void ResetStepSEBool() {
		step_SE_bool = true;

		if (step_Chooser_Bool) {
			step_Chooser_Bool = false;
		} else {
			step_Chooser_Bool = true;
		}
	}

	void ResetFallSEBool() {
		fall_SE_bool = true;
	}

	/// <summary>
	/// Records maxSpeed and flightGauge as the baselines that later resets and multipliers use, so
	/// the Inspector values become the walking speed and the full gauge.
	/// </summary>
	void Start() {
        if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null) {
            myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
        }

        allowRunToggle_Bool = ORK.Game.Variables.GetBool("ORK_AlwaysRunBool");

        twinStickScript = GetComponent<TwinStickProjectile>();
        myAudioSource = GetComponent<AudioSource> ();
        spRend = GetComponentInChildren<SpriteRenderer>();
        afterImage = GetComponentInChildren<After_Image>();
		rb = GetComponent<Rigidbody> ();
		initialMaxSpeed = maxSpeed;
		initialFlightGauge = flightGauge;
        capsCol = GetComponent<CapsuleCollider>();
		isDodging = false;
		isAirDashing = false;
		dodgePressed = false;
        isAirDashingProne = false;

        if (flightSlider) {
            flightSlider.maxValue = initialFlightGauge;
        }

	}

	/// <summary>
	/// Very high drag while disabled holds the body nearly still, since no forces or clamps run;
	/// OnEnable restores a drag of 1.
	/// </summary>
	void OnDisable() {
		GetComponent<Rigidbody>().drag = 10000f;
	}

	void OnEnable() {
		GetComponent<Rigidbody>().drag = 1f;
	}

	/// <summary>
	/// While dodging, an enemy being touched has its collider switched off and recorded, so the
	/// player passes through; the end of the dodge restores it.
	/// </summary>
	void OnCollisionStay(Collision col) {
		if (col.gameObject.CompareTag ("Enemy")) {
			if (isDodging) {
				col.gameObject.GetComponent<Collider> ().enabled = false;
				ignoredColliders.Add (col.gameObject.GetComponent<Collider> ());
			}
		}
	}

	/// <summary>
	/// Called when a dodge ends to switch every recorded enemy collider back on.
	/// </summary>
	void ResetCollision() {
		foreach (Collider col in ignoredColliders) {
			// A collider destroyed since its dodge is skipped.
			if (col != null) {
				col.enabled = true;
			}
		}
	}

	/// <summary>
	/// The input object is looked up by tag each frame until found; nothing else runs until then.
	/// </summary>
	void Update() {
        if (myMasonInput == null) {
            if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null) {
                myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
            }
        } else {

            if (myMasonInput.GetButtonDown("Run") && allowRunToggle_Bool) {

                if (alwaysRunBool) {
                    alwaysRunBool = false;
                } else {
                    alwaysRunBool = true;
                }
            }

            xRaw = myMasonInput.HorizontalAxisInt;
            yRaw = myMasonInput.VerticalAxisInt;

            // Firing zeroes the direction, so the player stands still while the twin-stick script
            // fires.
            if(twinStickScript.isFiring) {
                xRaw = 0;
                yRaw = 0;
            }

            // A jump needs ground, a passed jumpRate cooldown and no firing lock. runningJump
            // records whether run was active at takeoff.
            if (myMasonInput.GetButtonDown("Jump") && Check_If_Grounded.isGrounded && Time.time > nextJump && !twinStickScript.firingLocked) {
                myAudioSource.PlayOneShot(jumpSound, jumpVol);
				rb.AddForce(0f, jumpSpeed, 0f, ForceMode.Impulse);
				nextJump = Time.time + jumpRate;

                if (myMasonInput.GetButton("Run") || alwaysRunBool) {
                    runningJump = true;
                }
			}

            if (flightSlider) {
                flightSlider.value = flightGauge;
            }

			// Gliding applies only while falling faster than 0.1 and holding Jump; otherwise drag
			// returns to 1.
			if (slowFall || ORK.Game.Variables.Check("GlideBool", true)) {
				if (!Check_If_Grounded.isGrounded && rb.velocity.y <= -0.1f) {
                    if (myMasonInput.GetButton("Jump")) {
                        rb.drag = SlowFallAmount;

                        if (glide_GO_Creation_bool) {
                            glide_GO_Creation_bool = false;

                            Instantiate(myGlideSoundPrefab, transform.position, transform.rotation);
                        }
                    } else {
                        rb.drag = 1f;
                        glide_GO_Creation_bool = true;
                    }
				} else {
					rb.drag = 1f;
					glide_GO_Creation_bool = true;
				}
			} 

            if (isAirDashingProne && airDashglide_GO_Creation_bool) {
                airDashglide_GO_Creation_bool = false;
                Instantiate(myProneAirDashSoundPrefab, transform.position, transform.rotation);
            }
				
			if (Check_If_Grounded.isGrounded) {
                airDashglide_GO_Creation_bool = true;
                airDashBool = false;
				longDashTimer = 0f;

                // The landing sound needs enough airtime and no wall hit. With gliding enabled, it
                // plays only if Jump is not held at landing.
                if (fall_SE_bool) {
                    if (fallSE_Timer >= 1f && !Check_If_Grounded.wallHit) {
                        if (!ORK.Game.Variables.Check("GlideBool", true) && !slowFall) {
                            myAudioSource.PlayOneShot(fallSound, fallVol);
                            fall_SE_bool = false;
                            Invoke("ResetFallSEBool", 1f);
                        } else {
                            if (!myMasonInput.GetButton("Jump")) {
                                myAudioSource.PlayOneShot(fallSound, fallVol);
                                fall_SE_bool = false;
                                Invoke("ResetFallSEBool", 1f);
                            }
                        }
                    }     
                }

				fallSE_Timer = 0f;

				// runningJump clears only after the jump cooldown, so a grounded reading within
				// jumpRate of takeoff keeps it.
				if (Time.time > nextJump) {
					runningJump = false;
				}

				if (flightGauge < initialFlightGauge) {
					flightGauge++;
				}

				// Restoring the base speed on every grounded frame means the run multiplier below
				// lasts only while run is active; in the air, the last grounded cap carries on.
				maxSpeed = initialMaxSpeed;

				if (slowFall) {
					rb.drag = 1f;
				}

                capsCol.material.dynamicFriction = 0.8f;
                capsCol.material.staticFriction = 0.8f;

			} else {

				fallSE_Timer += 0.1f;
                // Zero friction in the air means wall contact does not slow the body.
                capsCol.material.dynamicFriction = 0f;
                capsCol.material.staticFriction = 0f;
            }

            inputQuantity = 0;

            if (myMasonInput.GetButton("Up")) {
                inputQuantity++;
            }

            if (myMasonInput.GetButton("Down")) {
                inputQuantity++;
            }

            if (myMasonInput.GetButton("Left")) {
                inputQuantity++;
            }

            if (myMasonInput.GetButton("Right")) {
                inputQuantity++;
            }

            // Walking plays a step every 0.55 s and running every 0.4 s, with the clips
            // alternating.
            if (inputQuantity > 0 && step_SE_bool && Check_If_Grounded.isGrounded && !isDodging && !twinStickScript.firingLocked) {
                if (myMasonInput.GetButton("Run")) {
                    stepTimer = 0.4f;
                } else {
                    stepTimer = 0.55f;
                }

                if (step_Chooser_Bool) {
                    myAudioSource.PlayOneShot(stepSound, stepVol);
                } else {
                    myAudioSource.PlayOneShot(stepSound1, stepVol);
                }

                Invoke("ResetStepSEBool", stepTimer);
                step_SE_bool = false;
            }

            //RUNNING
            if (myMasonInput.GetButton("Run") || alwaysRunBool || myMasonInput.joystickRunBool) {

                // With runMultiplier 2 and a base speed of 5, the cap becomes 10; this happens
                // only on the ground.
                if (Check_If_Grounded.isGrounded && !twinStickScript.firingLocked) {
					maxSpeed = initialMaxSpeed * runMultiplier;
				}
			}


			//DODGE
			if (myMasonInput.GetButton("Dodge") && Check_If_Grounded.isGrounded && !isDodging && !dodgePressed && inputQuantity > 0 && dodgeTimer >= nextDodge && !twinStickScript.firingLocked) {	
				// The dodge ends after 0.5 s through SetIsDodgingToFalse, and IgnoreBattle stays
				// true until then.
				myAudioSource.PlayOneShot (dodgeSound, dodgeVol);
				dodgeTimer = 0f;
				dodgeXRaw = xRaw;
				dodgeYRaw = yRaw;
				isDodging = true;
				dodgePressed = true;
				afterImage.enabled = true;
				Invoke ("SetIsDodgingToFalse", 0.5f);
                ORK.Game.Variables.Set("IgnoreBattle", true);
            }


			//AIR DASH
			if (myMasonInput.GetButton("Dodge") && !Check_If_Grounded.isGrounded && !isDodging && !isAirDashing && !dodgePressed && inputQuantity > 0 && dodgeTimer >= nextDodge 
                && !isAirDashingProne && !twinStickScript.firingLocked && !airDashBool && ORK.Game.Variables.Check("AirDashBool", true)) {
                // Only one air dash is allowed per airborne period, and only when the ORK variable
                // AirDashBool is true. Freezing the Y position keeps the dash level. After 0.35 s,
                // SetIsAirDashingToFalse either ends the dash or, with Dodge held, turns it into a
                // prone dash.
                airDashBool = true;
				myAudioSource.PlayOneShot (dodgeSound, dodgeVol);
				dodgeTimer = 0f;
				dodgeXRaw = xRaw;
				dodgeYRaw = yRaw;
				isAirDashing = true;
				dodgePressed = true;
				afterImage.enabled = true;
				Invoke("SetIsAirDashingToFalse", 0.35f);
                ORK.Game.Variables.Set("IgnoreBattle", true);
                rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
			}

			if (myMasonInput.GetButtonUp("Dodge")) {
				dodgePressed = false;
			}

			// Releasing Dodge ends a prone dash at once.
			if (myMasonInput.GetButtonUp("Dodge") && isAirDashingProne) {
				EndProneAirDash ();
			}
        }
	}

	void FixedUpdate() {
        if (myMasonInput == null) {
            if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null) {
                myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
            }
        } else {
            StuckCheck();
            // The cooldown counter stops at nextDodge, so it does not grow past it.
            if (dodgeTimer < nextDodge)
                dodgeTimer++;

			if (Check_If_Grounded.isGrounded) {
                // Landing ends any air dash, clears IgnoreBattle and unfreezes Y, leaving the run
                // speed as the cap.
                if (isAirDashing || isAirDashingProne) {
                    ORK.Game.Variables.Set("IgnoreBattle", false);

                    isAirDashingProne = false;
                    isAirDashing = false;

                    rb.constraints = RigidbodyConstraints.FreezeRotation;
                    maxSpeed = initialMaxSpeed * runMultiplier;
                    spRend.color = Color.white;
                    afterImage.enabled = false;
                }

                // A dodge uses dodgeMultiplier times the base speed, 2× by default, along the
                // latched direction.
                if (isDodging) {
                    maxSpeed = initialMaxSpeed * dodgeMultiplier;
					rb.AddForce (dodgeXRaw * maxSpeed, 0f, dodgeYRaw * maxSpeed, ForceMode.VelocityChange);
				} else {
					rb.AddForce (xRaw * maxSpeed, 0f, yRaw * maxSpeed, ForceMode.VelocityChange);
				}
			} else {

				if (isAirDashing) {
					// An air dash uses airDashMultiplier, 3× by default. The prone dash below
					// multiplies that by another 1.5, giving 4.5× for up to 65 steps.
					maxSpeed = initialMaxSpeed * airDashMultiplier;
					rb.AddForce (dodgeXRaw * maxSpeed, 0f, dodgeYRaw * maxSpeed, ForceMode.VelocityChange);
				}

				if (isAirDashingProne && !isAirDashing) {					
					longDashTimer++;

					maxSpeed = initialMaxSpeed * airDashMultiplier * 1.5f;
					rb.AddForce (dodgeXRaw * maxSpeed, 0f, dodgeYRaw * maxSpeed, ForceMode.VelocityChange);

					if (longDashTimer > maxLongDashDuration) {
						EndProneAirDash ();
					}
				} else {
                    // Airborne input toward a side that touches a wall is dropped, so the body
                    // does not push into it.
                    if (Check_If_Grounded.eastSideHit && xRaw >= 0.9f) {
                        xRaw = 0;
                    }

                    if (Check_If_Grounded.westSideHit && xRaw <= -0.9f) {
                        xRaw = 0;
                    }

                    if (Check_If_Grounded.northSideHit && yRaw >= 0.9f) {
                        yRaw = 0;
                    }

                    if (Check_If_Grounded.southSideHit && yRaw <= -0.9f) {
                        yRaw = 0;
                    }

                    rb.AddForce (xRaw * maxSpeed, 0f, yRaw * maxSpeed, ForceMode.VelocityChange);
				}
			}

			saveVelocityY = rb.velocity.y;
			// Each step adds up to a full maxSpeed of velocity before the clamp. Example: from
			// rest, direction (1,1) at a cap of 10 adds (10,0,10). Its magnitude of 14.1 clamps to
			// about (7.07,0,7.07), and then y is restored from saveVelocityY.
			rb.velocity = Vector3.ClampMagnitude(rb.velocity, maxSpeed);

			if (Check_If_Grounded.isGrounded) {
                // On the ground, 0.2 is added to the kept vertical velocity each step.
                rb.velocity = new Vector3(rb.velocity.x, saveVelocityY + yVelocityUpwardsNudge, rb.velocity.z);
			} else {
                rb.velocity = new Vector3(rb.velocity.x, saveVelocityY, rb.velocity.z);
			}

			// With no direction held on the ground, horizontal velocity is zeroed at once so the
			// player does not slide. A dodge keeps its latched direction.
			if (!myMasonInput.GetButton("Up") && !myMasonInput.GetButton("Down") && !myMasonInput.GetButton("Left") && !myMasonInput.GetButton("Right") && Check_If_Grounded.isGrounded && !isDodging)
				rb.velocity = new Vector3(0f, saveVelocityY, 0f);
        }
	}

	/// <summary>
	/// Invoked 0.5 s after a dodge starts; isDodging clears last, after the colliders, battle flag
	/// and visuals are restored.
	/// </summary>
	void SetIsDodgingToFalse() {
		ResetCollision ();
        ORK.Game.Variables.Set("IgnoreBattle", false);
        spRend.color = Color.white;
		afterImage.enabled = false;
		isDodging = false;
	}

	/// <summary>
	/// Invoked 0.35 s after an air dash starts. If Dodge is still held in the air, the dash becomes
	/// a prone dash that keeps the Y freeze and the latched direction. Otherwise the dash ends and
	/// the cap falls back to the run speed.
	/// </summary>
	void SetIsAirDashingToFalse() {
		if (myMasonInput.GetButton("Dodge")) {
			isAirDashing = false;

			if (!Check_If_Grounded.isGrounded) {
				isAirDashingProne = true;
			}

			afterImage.enabled = false;
            ORK.Game.Variables.Set("IgnoreBattle", false);
            spRend.color = Color.white;
		} else {
            ORK.Game.Variables.Set("IgnoreBattle", false);
            maxSpeed = initialMaxSpeed * runMultiplier;
            spRend.color = Color.white;
            afterImage.enabled = false;
            isAirDashing = false;
            rb.constraints = RigidbodyConstraints.FreezeRotation;
        }


    }

	/// <summary>
	/// Shared ending path for a prone dash, reached from a Dodge release in Update or from the step
	/// limit in FixedUpdate.
	/// </summary>
	void EndProneAirDash() {
        ORK.Game.Variables.Set("IgnoreBattle", false);
		isAirDashingProne = false;
        isAirDashing = false;
        rb.constraints = RigidbodyConstraints.FreezeRotation;

        maxSpeed = initialMaxSpeed * runMultiplier;
        spRend.color = Color.white;
        afterImage.enabled = false;
    }
}
