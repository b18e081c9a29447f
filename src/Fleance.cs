/*
 * An enemy that acts only while its world matches the world on the CollisionDetection of the first
 * "Flux"-tagged object. It turns to face the first "RudeMcBear"-tagged object when that object is
 * within 8 units. Within 2 units it drifts away from the target and fires a projectile at most
 * once per second. FixedUpdate sets the firing flag, and the Firestuff coroutine clears it one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class Fleance : MonoBehaviour
{
	private GameObject RudeBear;
	private GameObject GameMaster;
	private Vector3 Velocity = new Vector3(0.0f,0,0);
	private int active;
	public GameObject Collider;
	public GameObject healthbar;
	public GameObject projectile;
	public int world = 1;
	private int hp = 5;
	public GameObject Deathparticles;
	/// <summary>
	/// Hits from another world are ignored. With hp starting at 5 and hits of 1, the fifth hit
	/// leaves 0 and the sixth removes the enemy.
	/// </summary>
	public void ReduceHP(int amount) {if(world == GameMaster.GetComponent<CollisionDetection>().world) {
		hp-=amount;
		healthbar.GetComponent<HealthBar>().HPDown(hp);
		if(hp<0) {Destroy(healthbar);Destroy (gameObject);}}
	}
	bool firing;
	// Use this for initialization
	void Start ()
	{
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("RudeMcBear")){RudeBear=G;break;}
foreach(GameObject G in GameObject.FindGameObjectsWithTag("Flux")){GameMaster=G;break;}
		
	}
	
	IEnumerator Firestuff() {
		GameObject stufffired = Instantiate(projectile,transform.position,projectile.transform.rotation) as GameObject;
		 stufffired.GetComponent<Projectiles>().Launcher = gameObject;
		float yfactor = 1;
		if(RudeBear.transform.position.y-transform.position.y >0 ) {yfactor=1;} else {yfactor = -1;}
        stufffired.GetComponent<Projectiles>().world = GameMaster.GetComponent<CollisionDetection>().world;
		// Horizontal speed equals the horizontal gap to the target, and vertical speed is 1 toward
		// it; e.g. a target 3 units right and below gives (3,-1,0).
		stufffired.GetComponent<Projectiles>().Velocity = new Vector3(RudeBear.transform.position.x-transform.position.x,yfactor,0);
		yield return new WaitForSeconds(1);
		firing = false;
	}
	
	void FixedUpdate ()
	{
	if(world == GameMaster.GetComponent<CollisionDetection>().world) {
		if(Vector3.Distance(transform.position,RudeBear.transform.position) < 8) {
			transform.LookAt(transform.position-Vector3.Normalize(-new Vector3(RudeBear.transform.position.x - transform.position.x,RudeBear.transform.position.y-transform.position.y,0)));
		    transform.Rotate(90,90,0);
		}
		if(Vector3.Distance(transform.position,RudeBear.transform.position) < 2) {
			active = 1;
			// Adds 0.05 per step directly away from the target, so it backs off inside 2 units;
			// outside that range its speed decays by a tenth each step.
			Velocity += 0.05f*Vector3.Normalize(-new Vector3(RudeBear.transform.position.x-transform.position.x,RudeBear.transform.position.y-transform.position.y,0));
		} else {
			active = 0;
			Velocity = Velocity*0.9f;
		}

		transform.position += Time.fixedDeltaTime*Velocity;
		if(active == 1 && !firing) {firing=true;StartCoroutine(Firestuff());
		}}
	}
}
