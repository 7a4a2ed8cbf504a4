using UnityEngine;

public class CameraFollow : MonoBehaviour {

	
	public Transform target;			
	float trackSpeed = 10;				// The speed with which the camera will be following.

    // LateUpdate is called once per frame after all Update functions (better for the camera)
    void LateUpdate () {
		// Only x is followed; y and z stay fixed. MoveTowards caps movement at 10 units per
		// second.
		if (target) {
			Vector3 p = transform.position;
			p.x = target.position.x;
			
			transform.position = Vector3.MoveTowards(transform.position, p, trackSpeed * Time.deltaTime);		// Smooth follow
		}
	}
}
