using UnityEngine;

/// <summary>
/// Pulls the player toward its centre for 15 seconds, then shrinks 5% per step until it is
/// destroyed.
/// </summary>
public class Vortex : MonoBehaviour {

	GameObject RB;
	float timecreated;

	// Use this for initialization
	void Start () {
		foreach (GameObject pl in GameObject.FindGameObjectsWithTag("RudeMcBear")) 
		{
			RB = pl;
		}
		timecreated = Time.time;
	}

	void FixedUpdate(){
		transform.Rotate(0,3,0);
		// The pull has a fixed strength of 30 whatever the distance; the loop above keeps the last
		// tagged player.
		RB.GetComponent<FallingObject>().Velocity = RB.GetComponent<FallingObject>().Velocity + Time.deltaTime * (30 * Vector3.Normalize(new Vector3(transform.position.x - RB.transform.position.x , transform.position.y - RB.transform.position.y, 0)));

		if (Time.time - timecreated > 15)
		transform.localScale = transform.localScale * 0.95f;
	if (transform.localScale.x < 0.01f) Destroy(this.gameObject);
	}

}
