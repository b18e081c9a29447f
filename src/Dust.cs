/*
 * Shrinks its object by 10% each fixed step after half a second, then destroys it after one
 * second.
 */
using UnityEngine;

public class Dust : MonoBehaviour {
	private float timecreated;

	// Use this for initialization
	void Start () {
		timecreated = Time.time;
	}
	
	void FixedUpdate () {
	if((Time.time - timecreated) > 1f) {
		Destroy(gameObject);
	}
	else if((Time.time - timecreated) > 0.5f) {
		transform.localScale *= 0.9f;
	}
}
}
