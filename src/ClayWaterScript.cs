/*
 * Shows the waters objects one at a time, switching to the next one every repeatRate seconds while
 * this object is enabled.
 */
using UnityEngine;

public class ClayWaterScript : MonoBehaviour
{
	public GameObject[] waters;
	public float repeatRate;
	private int currentWater;

	void OnEnable()
	{
		InvokeRepeating("NextWater", 0f, repeatRate);
	}

	void NextWater()
	{
		// The first call hides waters[0] and shows waters[1]; after the last entry the index wraps
		// back to 0.
		waters [currentWater].SetActive (false);
		currentWater++;
		if (currentWater == waters.Length) {
			currentWater = 0;
		}
		waters [currentWater].SetActive (true);
	}

	void OnDisable()
	{
		CancelInvoke();
	}



}
