/*
 * Fades a sprite in as the player nears a centre point, lowers this object while the player is
 * inside its trigger and more than 18 units from that centre, and raises it again once the player
 * leaves. The player transform is found by the object name "Wayne" and reused every physics step.
 */
using UnityEngine;

public class ConcertOcean_Script : MonoBehaviour
{
	public Transform centerPoint;
	public float fadeBuffer;
	public SpriteRenderer spRend;

	private float distanceToCenter;
	private Transform playerTransform;

	private float initialY;
	private bool sinkingBool;
	public float maxSinkage;
	public float sinkRate;
	private bool riseDelayBool;

	private bool sinkingEnabled;

	private float fadeAmount;

	void Start ()
	{
		initialY = transform.position.y;	
	}

	void FixedUpdate ()
	{


		if (playerTransform != null) 
		{
			distanceToCenter = Vector3.Distance (playerTransform.position, centerPoint.position);

			// Alpha is 255 - distance * 40 + fadeBuffer, clamped to 0..255 and scaled to 0..1;
			// with fadeBuffer 0, a distance of 3 gives 135, about 0.53.
			fadeAmount = Mathf.InverseLerp(0, 255, Mathf.Clamp (255 - distanceToCenter * 40 + fadeBuffer, 0, 255));

			spRend.color = new Color(0, 0, 0, fadeAmount);

			// Sinking is allowed only beyond 18 units from the centre.
			if (distanceToCenter > 18) 
			{
				sinkingEnabled = true;
			}
			else 
			{
				sinkingEnabled = false;
			}
		} 
		else 
		{
			if (GameObject.Find ("Wayne") != null)
			{
				playerTransform = GameObject.Find ("Wayne").transform;
			}

		}


		if(sinkingBool)
		{
			// Sinking stops once y is no longer above initialY - maxSinkage, so the last step can
			// go below that mark by up to one sinkRate.
			if (transform.position.y > initialY - maxSinkage && sinkingEnabled)
			{
				transform.position = new Vector3 (transform.position.x, transform.position.y - sinkRate, transform.position.z); 
			}
		}

		if(!sinkingBool)
		{
			if (transform.position.y < initialY)
			{
				// Rises five times faster than it sinks, and can end up to one step above
				// initialY.
				transform.position = new Vector3 (transform.position.x, transform.position.y + sinkRate * 5, transform.position.z); 
			}
		}


	}



	/// <summary>
	/// These are 3D trigger callbacks, so they respond only to 3D colliders.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.CompareTag("Player"))
		{
			sinkingBool = true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.CompareTag("Player"))
		{
			sinkingBool = false;
		}
	}
}
