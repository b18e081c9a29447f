using UnityEngine;

public class CollisionCameras : MonoBehaviour {

	public bool CollisionCamsOn; //selects whether camera can see stuff

	// Use this for initialization
	void Start () {
			// Every child is assumed to have a camera; one without would throw here.
			if (CollisionCamsOn)
				foreach (Transform child in transform) child.camera.enabled = true;
			else
				foreach (Transform child in transform) child.camera.enabled = false;
	}

}
