/*
 * An enemy that acts only while its world matches the one on the "Flux" object's
 * CollisionDetection. It chases the first "RudeMcBear"-tagged object within 8 units, sheds dust
 * within 12 units, and hurts the target when it is near its Mouth or Tail child. Start finds these
 * children by name, and FixedUpdate uses them every step.
 */
using UnityEngine;

public class Swarnile : MonoBehaviour
{
	public Texture faceleft;
	public Texture faceright;
	public Vector3 Velocity = new Vector3(0.0f,0,0);
	private GameObject RudeBear;
	private GameObject GameMaster;
	private int active;
	private float factor = 0.1f;
	public GameObject Dust;
	private int counter;
	public GameObject Collider;
	private GameObject mouthcentre;
	private GameObject tailcentre;
	private GameObject swarnspawn;
	public bool puppet;
	public GameObject healthbar;
	public int world = 1;
	private int hp = 5;
	public GameObject Deathparticles;
	public void ReduceHP(int amount) {if(world==GameMaster.GetComponent<CollisionDetection>().world) {
		hp-=amount;
		healthbar.GetComponent<HealthBar>().HPDown(hp);
		if(hp<0) {Destroy(healthbar);Destroy (gameObject);}}
	}
	// Use this for initialization
	void Start ()
	{
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("RudeMcBear")){RudeBear=G;break;}
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("Flux")){GameMaster=G;break;}
		foreach(Transform t in transform) {
			if(t.name == "Mouth") {mouthcentre = t.gameObject;}
			else if(t.name == "Tail") {tailcentre = t.gameObject;}
			else if(t.name == "SwarnSpawn") {swarnspawn = t.gameObject;}
		}	
	}
	float size = 0.5f;
	void FixedUpdate ()
	{
	if(world == GameMaster.GetComponent<CollisionDetection>().world) {
		if(Vector3.Distance(transform.position,RudeBear.transform.position) < 8) {
			active = 1;
			// The pull grows with the square of the distance: 6 units gives 36/150 = 0.24 added
			// per step, and 8 units gives about 0.43.
			factor = Mathf.Pow(Vector3.Distance(transform.position,RudeBear.transform.position),2)/150;
			Velocity += factor*Vector3.Normalize(new Vector3(RudeBear.transform.position.x-transform.position.x,RudeBear.transform.position.y-transform.position.y,0));
		    transform.LookAt(transform.position+Velocity);
		    transform.Rotate(90,90,0);}
		else {
			active = 0;
			// Out of range, speed decays by a tenth each step.
			Velocity = Velocity*0.9f;
		}

		transform.position += Time.fixedDeltaTime*Velocity;
		if(Vector3.Distance(transform.position,RudeBear.transform.position) < 12) {
			// Dust spawns every second step at the spawn point, offset 0.01 in z.
			counter+=1;
			if(counter==2) {counter=0;Instantiate(Dust,swarnspawn.transform.position+new Vector3(0,0,0.01f),Dust.transform.rotation);
			}
		}
		bool mouthbit = false;
		// The bite test is a square of half-width size around the mouth. A mouth hit costs 2 HP
		// and skips the tail test, while a tail hit costs 1, on each step the overlap lasts.
		if(Mathf.Abs(mouthcentre.transform.position.x - RudeBear.transform.position.x) < size) {
			if(Mathf.Abs(mouthcentre.transform.position.y - RudeBear.transform.position.y) < size) {
				HurtPerson(RudeBear,true);
				mouthbit = true;
			}
		}
if(!mouthbit && Mathf.Abs(tailcentre.transform.position.x - RudeBear.transform.position.x) < size) {
			if(Mathf.Abs(tailcentre.transform.position.y - RudeBear.transform.position.y) < size) {
				HurtPerson(RudeBear,false);
			}
		}
		}
	}

	void HurtPerson(GameObject Target,bool mouthhit) {
		int damage = 1;
		if(mouthhit) {damage = 2;}
		if(Target.name == "Bear") {Target.GetComponent<FallingObject>().ReduceHP(damage);}
	}
}
