/*
 * Moves a fired object each physics step and decides what it hits, with behaviour chosen by the
 * instance's clone name. Launchers set Velocity, Launcher, world or size right after instantiating
 * it. While the world matches the one on the "Flux" object's CollisionDetection, FixedUpdate
 * steers, ages, moves and collision-tests the object. HurtPerson then turns a hit into damage or
 * an effect according to the name. Destroying a "DarkOrb" clone spawns fragments from secondary.
 */
using UnityEngine;

public class Projectiles : MonoBehaviour
{
	public GameObject secondary;
	public Vector3 Velocity = new Vector3(0,0,0);
	public Vector3 Acceleration = new Vector3(0,0,0);
	private GameObject GameMaster;
	public GameObject Launcher;
	public float gscale;
	private float lifespan;
	private GameObject hitbox;
	private GameObject RudeBear;
	public int world = 1;
	private GameObject Doom;
	public float size = 0.5f;
	// Use this for initialization
	void Start ()
	{
	    foreach(GameObject G in GameObject.FindGameObjectsWithTag("Flux")){GameMaster=G;break;}
		// Only the first child is examined, because the loop breaks after it. The hitbox found
		// here is used by the RudeAmmo distance test.
		foreach(Transform t in transform) {
			if(t.name == "Hitbox") {
				hitbox = t.gameObject;
			}
			break;
		}
		if(name == "Chaser(Clone)") {
			foreach(GameObject G in GameObject.FindGameObjectsWithTag("RudeMcBear")){RudeBear=G;break;}
		}
		// There is no break here, so the last "Doom"-tagged object found is kept.
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("Doom")){Doom = G;}
	}

	void OnDestroy() {
		if(name == "DarkOrb(Clone)") {
			// i takes the values -1, -0.5, 0, 0.5 and 1, giving five fragments. Each flies back
			// along the reversed velocity, offset by the unit vector (sin i, cos i).
			for(float i = -1.0f; i <= 1.0f; i += 0.5f) {
				GameObject fragment = Instantiate(secondary,transform.position-0.3f*Velocity,secondary.transform.rotation) as GameObject;
				fragment.GetComponent<Projectiles>().Velocity = -Velocity+new Vector3(Mathf.Sin(i),Mathf.Cos(i),0);
			    fragment.transform.LookAt(fragment.transform.position+fragment.GetComponent<Projectiles>().Velocity);
			    fragment.transform.Rotate(90,0,90);
			}
		}
	}
	void FixedUpdate ()
	{
		if(world == GameMaster.GetComponent<CollisionDetection>().world) {
			lifespan+=Time.fixedDeltaTime;
			float lscale = 1.0f;
			if(name == "Chaser(Clone)") {
				lscale = 2.5f;
				float acc = 0.1f;
				if(Vector3.Distance(transform.position,RudeBear.transform.position)<2.0f) {
					acc = 0.3f;
				}
				Velocity += acc*Vector3.Normalize(new Vector3(RudeBear.transform.position.x-transform.position.x,RudeBear.transform.position.y-transform.position.y,0));
			}
			if(name == "RudeAmmo2(Clone)") {
				// Pull grows with distance to Doom, e.g. 10 units away gives 1 per step.
				float acc = Vector3.Distance(transform.position,Doom.transform.position)/10;
        		Velocity += acc*Vector3.Normalize(new Vector3(Doom.transform.position.x-transform.position.x,Doom.transform.position.y-transform.position.y,0));
			}
			if(transform.localScale.x < 0.01f) {Destroy(gameObject);}else{
			// After 6 seconds of life, or 15 for a Chaser, the object shrinks by a tenth per step
			// until its x scale is under 0.01 and it is destroyed.
			if(lifespan>6.0f*lscale)
				transform.localScale*=0.9f;}
			if(name != "RudeAmmo(Clone)" && name != "Tongue(Clone)" && name != "DarkOrb(Clone)"
			    && name != "Fireball(Clone)" && name != "RudeAmmo2(Clone)") {
				// Names outside this list damp horizontal speed by 5% per step and add
				// Acceleration only while falling slower than 6 units per second.
				Velocity = new Vector3(Velocity.x*0.95f,Velocity.y,Velocity.z);
				if(Velocity.y > -6.0f) {
					Velocity += Time.fixedDeltaTime*Acceleration;
				}
			}

		transform.position += Time.fixedDeltaTime*Velocity;
		bool destroyed = false;
		if(name != "RudeAmmo(Clone)" && name != "RudeAmmo2(Clone)") {
		// Probes points on the lower half of a circle of radius size. Each offset i is tried on a
		// random side, then on the mirrored side, with y = -sqrt(size² - x²); rays start 1 unit in
		// front and point along +z.
		for(float i = 0; i < size; i += 0.1f) {
	    	bool firstdone = false;
	    	float x = 0;
	    	for(int j = 0; j < 2; j++) {
	    		if(!firstdone) {if(Random.value>0.5f) {x=-i;}else{x = i;}}else{x=-x;}
			    firstdone = true;
			    if(!destroyed) {
					float y = -Mathf.Sqrt(Mathf.Pow(size,2)-Mathf.Pow(x,2));
					bool hit = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(new Ray(transform.position+new Vector3(x,y,-1),new Vector3(0,0,1)));
					GameObject hitobject = GameMaster.GetComponent<CollisionDetection>().CheckActiveCollision(new Ray(transform.position+new Vector3(x,y,-1),new Vector3(0,0,1)));
					// A result other than the GameMaster or the shooter counts as a hit. The
					// destroyed flag stops further probes this step, and a Tongue records the hit
					// but is not destroyed.
					if(hitobject != GameMaster && hitobject != Launcher) {
						HurtPerson(hitobject);hit = true;
					}
					if(hit) {destroyed=true;if(name != "Tongue(Clone)"){Destroy(gameObject);}}
				}
	    	}
		}}else{
			foreach(GameObject G in GameObject.FindGameObjectsWithTag("MyCongratulationsNooneLikesYouAnymore")) {
				float dist = Mathf.Sqrt(Mathf.Pow(G.transform.position.y-hitbox.transform.position.y,2) + Mathf.Pow(G.transform.position.x-hitbox.transform.position.x,2));
				float reach = 0.5f;
				if(G.name == "Smashy") {reach = 2.0f;}else if(G.name == "Skate") {reach=1.5f;}else if(G.name == "Radfish") {reach=2.0f;} else if(G.name == "Sinistar") {reach=2.0f;} else if(G.name == "Tongue(Clone)") {reach = 0.1f;} else if(G.name == "Doom") {reach = 5.0f;}
				// Destroy takes effect after the frame, so HurtPerson still runs. Reach depends on
				// the target's name, e.g. 5 units for Doom.
				if(dist < reach) {Destroy(gameObject);
					HurtPerson(G);
					}
			}
		}
		}
	}

	void HurtPerson(GameObject Target) {
		// A Potato does nothing. RudeAmmo damage goes through the launcher's
		// FallingObject.HurtBaddy. Other projectiles cost the Bear 1 HP only when moving faster
		// than 2 units per second, or when they are a SinerProjectile or Tongue.
		if(name != "Potato(Clone)") {
		GameMaster.GetComponent<CollisionDetection>().PlaySound(transform.position);
		  if(name == "Gunk(Clone)" && Target.name == "Bear") {Target.GetComponent<FallingObject>().Gunk();
		} else if(name == "RudeAmmo(Clone)") {Launcher.GetComponent<FallingObject>().HurtBaddy(Target,1);
		} else if(Velocity.magnitude>2.0f || gameObject.name == "SinerProjectile(Clone)" || gameObject.name == "Tongue(Clone)") {
			if(Target.name == "Bear") {Target.GetComponent<FallingObject>().ReduceHP(1);}}}
	}
}
