using UnityEngine;
public class CameraController : MonoBehaviour {

	public Transform target;

	// Update is called once per frame
	void Update () {
		// The position is copied every frame with no smoothing or offset, and nothing moves once
		// the target is destroyed.
		if (target)
			transform.position = target.transform.position;
	}
}
