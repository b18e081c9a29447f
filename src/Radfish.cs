/*
 * A boss driven by the integer state in active. Once something sets it to 1, it hovers and then
 * repeatedly glides to one of five fixed spots inside a hard-coded box. On arrival it either
 * spawns baby fish, sprays gunk at the first "RudeMcBear"-tagged object, or picks a new spot.
 * FixedUpdate starts the coroutines and parks active at 11 or 12 so no second coroutine starts
 * meanwhile; each coroutine ends its action by setting the next state. When hp falls below zero,
 * the death effect plays and the player object is told the boss is beaten.
 */
using UnityEngine;
using System.Collections;

public class Radfish : MonoBehaviour
{
	private Vector3 Velocity = new Vector3(0.0f,0,0);
	public int active;
	public Texture bodyleft;
	public Texture bodyright;
	private GameObject RudeBear;
	private GameObject GameMaster;
	private float rightlim = -35.74622f;
	private float leftlim = -43.95007f;
	private float toplim = 9.660863f;
	private float bottomlim = 4.39019f;
		public GameObject leftlight;
		public GameObject rightlight;
	public GameObject healthbar;
	private Vector3 chosenposition = new Vector3(0,0,0);
	private int currentpick;
	public GameObject babyfish;
	public int fishno;
	public GameObject gunk;
	private bool countsasattacking;
	public GameObject Death;
	private float timesinceactionstart;
	private Vector3 euleranglez;
	/// <summary>
	/// Fixed at -2, and ReduceHP compares it with the current world.
	/// </summary>
	private int world = -2;
	private int hp = 30;
	void faceleft() {renderer.material.mainTexture = bodyleft;}
	void faceright() {renderer.material.mainTexture = bodyright;}
	// Use this for initialization
	void Start ()
	{
		active = 0;
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("RudeMcBear")){RudeBear=G;break;}
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("Flux")){GameMaster=G;break;}
	}
	public void ReduceHP(int amount) {if(world == GameMaster.GetComponent<CollisionDetection>().world) {
		hp-=amount;
		print ("Smashy HP: " + hp + "/15");
		// The bar gets hp/6 by integer division, so 30 HP shows 5 and 11 HP shows 1.
		healthbar.GetComponent<HealthBar>().HPDown(hp/6);
		if(hp<0) {Destroy(healthbar);Destroy (gameObject);}}
	}
	
	IEnumerator PickLocationandGo() {
		yield return new WaitForSeconds(1);
		float xrand = transform.position.x;
		float yrand = transform.position.y;
		int rand = currentpick;
		// Draws until the spot differs from the current one; xrand and yrand come from that draw.
		while(rand==currentpick) {
			rand = Random.Range(0,5);
			// Spots are fractions of the box; e.g. choice 4 is the centre, x = -43.950 + 8.204*0.5
			// ≈ -39.85 and y = 4.390 + 5.271*0.5 ≈ 7.03.
			if(rand == 0) {xrand = leftlim + (rightlim-leftlim)*0.1f;yrand = bottomlim + (toplim-bottomlim)*0.2f;
			} else if(rand == 1) {xrand = leftlim + (rightlim-leftlim)*0.9f;yrand = bottomlim + (toplim-bottomlim)*0.2f;
			} else if(rand == 2) {xrand = leftlim + (rightlim-leftlim)*0.1f;yrand = bottomlim + (toplim-bottomlim)*0.7f;
			} else if(rand == 3) {xrand = leftlim + (rightlim-leftlim)*0.8f;yrand = bottomlim + (toplim-bottomlim)*0.7f;
			} else if(rand == 4) {xrand = leftlim + (rightlim-leftlim)*0.5f;yrand = bottomlim + (toplim-bottomlim)*0.5f;
			}
		}
		currentpick = rand;
		print ("Current pos: (" + transform.position.x + "," + transform.position.y + ")");
		print ("New spot: (" + xrand + "," + yrand + ")");
		chosenposition = new Vector3(xrand,yrand,0);
		active=4;
	}
	IEnumerator SpawnFish() {
		yield return new WaitForSeconds(0.1f);
		print("Spawning fish");
		// Up to seven fish appear 0.1 s apart at x offsets -3 to 3. Once fishno reaches 20, the
		// remaining passes add none.
		for(int i = 0; i<7; i++) {
		if(fishno < 20) {
		GameObject fishy = Instantiate(babyfish,transform.position+new Vector3(i-3,0,0),transform.rotation) as GameObject;
			fishy.GetComponent<BabyRadfish>().daddyfish=gameObject;
			fishno+=1;
			yield return new WaitForSeconds(0.1f);
		}}
		  transform.rotation = Quaternion.Euler(euleranglez);
		active=3;
	}
	IEnumerator GunkRB() {
		yield return new WaitForSeconds(0.1f);
		GameObject chosenone = leftlight;
		if(renderer.material.mainTexture == bodyright) {chosenone = rightlight;}
		for(int i = 0; i<9; i++) {
			GameObject fishgunk = Instantiate(gunk,chosenone.transform.position, transform.rotation) as GameObject;
			fishgunk.GetComponent<Projectiles>().Launcher = gameObject;
			fishgunk.GetComponent<Projectiles>().size = 0.6f;
			// Nine shots aim at the target at speed 8 from the light on the side the texture
			// faces. They are spread sideways by 5*(i-5), from -25 for i = 0 to +15 for i = 8.
			fishgunk.GetComponent<Projectiles>().Velocity = -8*Vector3.Normalize(chosenone.transform.position-RudeBear.transform.position) + new Vector3(5*(i-5),0,0);}
		active=3;
	}
	void OnDestroy() {
		// Only a death by hits beats the boss: a game over or an unload destroys it too.
		if(hp<0) {
			Instantiate(Death,transform.position,Death.transform.rotation);
			RudeBear.GetComponent<FallingObject>().BeatBoss(world);
		}
	}
	void FixedUpdate ()
	{
		// State 1 stores the hover centre and the pose that SpawnFish later restores, then waits
		// in state 2.
		if(active == 1) {euleranglez = transform.rotation.eulerAngles;chosenposition = transform.position;audio.Play ();active+=1;StartCoroutine(PickLocationandGo());}
		else if (active == 2) {
			float factor = 0.5f*Mathf.Sin (Time.time);
			transform.position = chosenposition+new Vector3(0,factor,0);
			// Hovers until the coroutine started on entering this state sets active to 4 a second later.
		} else if (active == 3) {active=12;StartCoroutine(PickLocationandGo());
		} else if (active == 4) {
			// Covers 1/60 of the remaining gap each step, so it slows as it nears the spot and
			// counts as arrived within 0.2 units.
			transform.position +=(chosenposition-transform.position)/60;
			if(Mathf.Sqrt(Mathf.Pow(transform.position.x-chosenposition.x,2) + Mathf.Pow(transform.position.y - chosenposition.y,2)) < 0.2f) {
				float rand = Random.value;
				// With fish alive, it has a 5% chance to hover and re-pick, 75% to spray gunk and
				// 20% to spawn fish. With fishno at 0 it always spawns.
				if(fishno != 0) {
				if(rand < 0.05f) {active = 2;audio.Play();StartCoroutine(PickLocationandGo());}else if (rand < 0.8f) {active = 7;
				}else{active = 5;}}else{active=5;}
			}
		} else if (active == 5) {active=11;StartCoroutine(SpawnFish());
		} else if (active == 7) {active=12;StartCoroutine(GunkRB());
		}
		
		// While spawning, the body wobbles about y; SpawnFish resets the rotation afterwards.
		if(active == 11) {
			transform.Rotate(0,10*Mathf.Sin(Time.time*20),0);
		}
		// Contact within 1.1 units costs the Bear 2 HP per step. This applies only with
		// countsasattacking set, and only when the target is on the left in state 6 or on the
		// right in state 3.
		if(countsasattacking) {if(Mathf.Sqrt(Mathf.Pow(transform.position.x - RudeBear.transform.position.x,2) + Mathf.Pow(transform.position.y-RudeBear.transform.position.y,2))<1.1f) {
			if(transform.position.x - RudeBear.transform.position.x > 0 && active==6) {
				HurtPerson(RudeBear);
			}else if(transform.position.x-RudeBear.transform.position.x<0 && active==3) {
				HurtPerson(RudeBear);}}}
	}
	void MakeitRain() {
		for(int i=0; i<3;i++) {
			float x = 11.8f*Random.value+14.27f;
			float y = 1.5f*Random.value;
		}
	}
	void HurtPerson (GameObject Target) {int damage = 2;
		if(Target.name == "Bear") {Target.GetComponent<FallingObject>().ReduceHP(damage);}
	}
}
