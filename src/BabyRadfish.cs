/*
 * Moves a small enemy inside a fixed rectangle and steers it by the state of the first object
 * tagged RudeMcBear found at Start. While that object is not gunked, the fish keeps away from it
 * and slows down. While it is gunked, the fish homes in and bites. Its destruction decrements
 * fishno on the Radfish set as daddyfish.
 */
using UnityEngine;
using System.Collections;

public class BabyRadfish : MonoBehaviour {
	
	/// <summary>
	/// Compared each step with CollisionDetection.world on the Flux object; any other value
	/// destroys this fish.
	/// </summary>
	private int world = -2;
	public Texture bodyleft;
	public Texture bodyright;
	
	private GameObject RudeBear; //Getting the player position
	private GameObject GameMaster;

	private int active = 1;
	private int hp = 1;
	private Vector3 Velocity = new Vector3(0,0,0);
	public GameObject daddyfish;
	/// <summary>
	/// Edges of the roaming rectangle; leaving it sets the matching velocity component to 2,
	/// pointing back inside.
	/// </summary>
	private float rightlim = -33.84715f;
	private float leftlim = -45.97187f;
	private float toplim = 11.15932f;
	private float bottomlim = 2.112314f;
	private Vector3 chosenposition = new Vector3(0,0,0);
	public GameObject healthbar;
	private bool countsasattacking;
	private float timesinceactionstart;
	private bool bitey;
	
	
	void faceleft () { renderer.material.mainTexture = bodyleft; }
	void faceright () { renderer.material.mainTexture = bodyright; }
	
	void Start () {
		
		//for collision detection, pointing to target
		foreach (GameObject Target in GameObject.FindGameObjectsWithTag ("RudeMcBear")) {
			
			RudeBear = Target;
			break;
		}
		
		foreach (GameObject otherthing in GameObject.FindGameObjectsWithTag ("Flux")) {
			GameMaster = otherthing;
			break;
		}
		
	}
	
	public void ReduceHP (int amount) {
		Destroy (healthbar);
		Destroy (gameObject);
	}
	
	
	IEnumerator PickLocationandGo () {
		yield return new WaitForSeconds (1);
		// Scales Random.value in [0,1] across the rectangle, e.g. 0.5 gives x = -45.97187 +
		// 12.12472 * 0.5 ≈ -39.91.
		float xrand = leftlim + (rightlim - leftlim) * Random.value;
		float yrand = bottomlim + (toplim - bottomlim) * Random.value;
		chosenposition = new Vector3(xrand, yrand, 0);
		active = 4;
	}
	
	void OnDestroy () {
		if (daddyfish) daddyfish.GetComponent<Radfish>().fishno--;
	}
	
	IEnumerator onebite () {
		bitey = true;
		yield return new WaitForSeconds (1);
		bitey = false;
	}
	
	void FixedUpdate () {
		// Destroy is deferred to the end of the frame, so the rest of this step still runs.
		if (GameMaster.GetComponent<CollisionDetection>().world != world)
			Destroy (gameObject);
		//Bouncing off walls
		if (transform.position.x > rightlim) Velocity = new Vector3 (-2, Velocity.y, 0);
		else if (transform.position.x < leftlim) Velocity = new Vector3 (2, Velocity.y, 0);
		if (transform.position.y > toplim) Velocity = new Vector3 (Velocity.x, -2, 0);
		else if (transform.position.y < bottomlim) Velocity = new Vector3 (Velocity.x, 2, 0);
		
		if (Vector3.Distance(transform.position, RudeBear.transform.position) < 8) { //If notices you, look at you
			// Looks at its own position plus the normalized xy offset to the player, which turns
			// it toward the player, then adds a fixed 90,90 rotation.
			transform.LookAt(transform.position - Vector3.Normalize(-new Vector3(RudeBear.transform.position.x - transform.position.x, RudeBear.transform.position.y - transform.position.y, 0)));
			transform.Rotate(90,90,0);
		}
		
		if (!RudeBear.GetComponent<FallingObject>().gunked) { //chasing and being repelled
			countsasattacking = true;
			// Within 3 units, each step subtracts 0.09 along the direction to the player; beyond
			// that, velocity decays by 0.9 per step, e.g. 2, 1.8, 1.62.
			if (Vector3.Distance(transform.position, RudeBear.transform.position) < 3) { // if too close, repel
				Velocity -= 0.09f * Vector3.Normalize(new Vector3(RudeBear.transform.position.x - transform.position.x, RudeBear.transform.position.y - transform.position.y, 0));
			}
			else Velocity = Velocity * 0.9f;
		}
		
		else { //if targeted
			Velocity += 0.05f * Vector3.Normalize(new Vector3(RudeBear.transform.position.x - transform.position.x, RudeBear.transform.position.y - transform.position.y, 0));
			// bitey stays true for one second after a bite, limiting damage to 1 HP per second of
			// contact.
			if (Vector3.Distance(transform.position, RudeBear.transform.position) < 0.5f && !bitey) {
					StartCoroutine (onebite());
					RudeBear.GetComponent<FallingObject>().ReduceHP (1);
			}
		}
		transform.position += (Time.fixedDeltaTime) * Velocity;
	
		
	}
}
