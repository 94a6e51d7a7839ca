/*
 * Keeps the player's isStandingOnPropeller flag in step with contact: the flag is set when the
 * player's collision with this object begins and cleared when it ends.
 */
using UnityEngine;

public class ChibiPropellerScript : MonoBehaviour

{
	Mover_ChibiWayne myChibiWayneMover;

	void Start ()
	{
		myChibiWayneMover = GameObject.FindWithTag ("Player").GetComponent <Mover_ChibiWayne>();
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.CompareTag("Player")) 
		{
			myChibiWayneMover.isStandingOnPropeller = true;
		}
	}

	void OnCollisionExit2D(Collision2D other)
	{
		if (other.gameObject.CompareTag ("Player")) 
		{
			myChibiWayneMover.isStandingOnPropeller = false;
		}
	}
}
