/*
 * Spins and pulls the player toward its centre in x and y at 30 units per second squared each
 * physics step. After 15 seconds it shrinks 5% per step and destroys itself once its x scale drops
 * below 0.01.
 */
using UnityEngine;

public class Vortex : MonoBehaviour {

	GameObject RudeBear;
	float timecreated;

	// Use this for initialization
	void Start () {
		foreach (GameObject pl in GameObject.FindGameObjectsWithTag("RudeMcBear")) 
		{
			RudeBear = pl;
		}
		timecreated = Time.time;
	}

	void FixedUpdate(){
		transform.Rotate(0,3,0);
		RudeBear.GetComponent<FallingObject>().Velocity = RudeBear.GetComponent<FallingObject>().Velocity + Time.deltaTime * (30 * Vector3.Normalize(new Vector3(transform.position.x - RudeBear.transform.position.x , transform.position.y - RudeBear.transform.position.y, 0)));

		if (Time.time - timecreated > 15)
		transform.localScale = transform.localScale * 0.95f;
	if (transform.localScale.x < 0.01f) Destroy(this.gameObject);
	}

}
