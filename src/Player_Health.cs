/*
 * Keeps the player's health as an integer and copies it into an optional slider every frame.
 * Enemy-tagged contact through a stay trigger, a stay collision or an entering collision calls
 * Hurt. Hurt runs at most once per woundRate seconds, because the three handlers share nextWound.
 * An entering collision is ignored while Mover.isDodging is set. Hurt knocks the player upward,
 * lowers health by one and schedules a sprite flicker.
 */
using UnityEngine;
using UnityEngine.UI;//Add this at the top of the script to reference UI

public class Player_Health : MonoBehaviour {
    public Slider healthSlider;//Place the slider in the inspector	
    public GameObject Inverter;
    public GameObject MainSprite;
    public int maxHealth;
    [HideInInspector]
    public int currentHealth;
    private float woundRate = 1.6f;
    /// <summary>
    /// Time before which further hits are ignored; it starts at 0, so the first enemy contact
    /// always hurts.
    /// </summary>
    private float nextWound;
    private float xRandom, yRandom;
    private float height = 0.5f;
    private Vector3 dropletPosition;
    private int dropletCount;
    private Transform myTransform;
    public GameObject Droplet;
    private SpriteRenderer spRend;

    // Use this for initialization
    void Start () {
        // Replaces any inspector value with the scene object named MainSprite.
        MainSprite = GameObject.Find("MainSprite");
        spRend = MainSprite.GetComponent<SpriteRenderer>();
        myTransform = transform;
        currentHealth = maxHealth;
        if (healthSlider) {
            healthSlider.maxValue = maxHealth;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (healthSlider) {
            healthSlider.value = currentHealth;
        }
	}

    void SpawnDroplet()
    {
        xRandom = Random.Range(-0.2f, 0.2f);
        yRandom = Random.Range(0.5f, 0.8f);

        dropletPosition = new Vector3(xRandom, yRandom + height, 0);
        GameObject spawndroplet = Instantiate(Droplet, myTransform.position + dropletPosition, myTransform.rotation);
        Destroy(spawndroplet, 3);
    }

    void OnTriggerStay (Collider other) {
		if(other.gameObject.tag == "Enemy")
        {
			// Example: a hit at t = 2.0 sets nextWound to 3.6, and every contact until then does
			// nothing.
			if(Time.time > nextWound) {
				nextWound = Time.time + woundRate;
				Hurt ();
			}
		}
	}
	void OnCollisionStay (Collision other) {
		if(other.gameObject.tag == "Enemy") {
			if(Time.time > nextWound) {
				nextWound = Time.time + woundRate;
				Hurt();
			}
		}
	}
	void OnCollisionEnter (Collision other) {
		if(other.gameObject.tag == "Enemy") {
            // Only the entering collision checks the dodge; the stay callbacks can still hurt
            // while dodging.
            if (Mover.isDodging)
            {
                return;
            }
			if(Time.time > nextWound) {
				nextWound = Time.time + woundRate;
				Hurt ();
			}
		}
	}
	void Hurt () {
		GetComponent<Rigidbody>().AddForce(0,25,0, ForceMode.Impulse);
		spRend.color = new Color32(0,255,0,255);
        HurtColor();
        if (Inverter)
        {
            Inverter.GetComponent<SpriteRenderer>().enabled = true;
        }
        // HurtColor runs at 0, 0.6, 0.8, 1.0, 1.2 and 1.4 s, and ResetColor at 0.5, 0.7, 0.9, 1.1,
        // 1.3 and 1.5 s. The flicker therefore ends with the main sprite shown and the Inverter
        // hidden.
        Invoke ("ResetColor", 0.5f);
		Invoke ("HurtColor", 0.6f);
		Invoke ("ResetColor", 0.7f);
		Invoke ("HurtColor", 0.8f);
		Invoke ("ResetColor", 0.9f);
		Invoke ("HurtColor", 1);
		Invoke ("ResetColor", 1.1f);
		Invoke ("HurtColor", 1.2f);
		Invoke ("ResetColor", 1.3f);
		Invoke ("HurtColor", 1.4f);
		Invoke ("ResetColor", 1.5f);
		// Health is not clamped, so repeated hits can take it below zero.
		currentHealth--;
	}

	/// <summary>
	/// Hides the main sprite and shows the Inverter overlay, if one is assigned.
	/// </summary>
	void HurtColor () {
		if (Inverter) {
			Inverter.GetComponent<SpriteRenderer>().enabled = true;
		}
		MainSprite.GetComponent<SpriteRenderer>().enabled = false;
		spRend.color = Color.white;		
	}
	void ResetColor () {
		if (Inverter) {
			Inverter.GetComponent<SpriteRenderer>().enabled = false;
		}
		MainSprite.GetComponent<SpriteRenderer>().enabled = true;
	}
}
