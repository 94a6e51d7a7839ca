/*
 * Orbits the object around the world origin's up axis, angle degrees every time seconds.
 */
using UnityEngine;

public class ContinuousRotationScript : MonoBehaviour {

		public float angle = 360f;
		public float time = 10f;
		private Vector3 axis = Vector3.up;
		

	void Update()
	{
		transform.RotateAround(Vector3.zero, axis, ((angle * Time.deltaTime)/time));
	}


}
