/*
 * Each frame, copies the target transform's local position onto this object.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour {

	public Transform t;

	void Update ( ) {
		transform.localPosition = t.localPosition;
	}
}
