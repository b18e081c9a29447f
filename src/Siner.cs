/*
 * A minion that bobs vertically, wakes when the object tagged RudeMcBear comes within 6 units, and
 * then sprays projectiles in a turning arc. FixedUpdate starts Chargeandblast, which after one
 * second sets blasting for two seconds through Stopblasting. While that runs,
 * chargeandblastallowed stops a second coroutine from starting. When destroyed, it tells its
 * spawning Sinistar which corner slot to free.
 */
using UnityEngine;
using System.Collections;

public class Siner : MonoBehaviour {

	public int world = 1;

	private int hp = 5;

	private GameObject RudeBear;
	public GameObject healthbar;
	private GameObject GameMaster;
	public GameObject projectile;
	public GameObject Deathparticles;

	int active;

	public UnityEngine.Texture asleep;
	public UnityEngine.Texture awake;

	float initialy;

	public int pos;
	public GameObject skull;

	private float blaststart;
	private bool blasting;
	private int incrementer = 0;
	private bool chargeandblastallowed = true;

	public void ReduceHP(int amount){
		// Hits count only while the shared world value matches this minion's world. From 5 HP it
		// dies on the sixth 1-point hit, since death needs hp below zero.
		if (world == GameMaster.GetComponent<CollisionDetection>().world){
		hp = hp - amount;
		healthbar.GetComponent<HealthBar>().HPDown(hp);
		if (hp < 0){
			Destroy(healthbar);
			Destroy(this.gameObject);}
		}
	}

	void Start () {
		initialy = transform.position.y;
		foreach (GameObject x in GameObject.FindGameObjectsWithTag("RudeMcBear"))
		{
			RudeBear = x;
			break;
		}
		foreach (GameObject x in GameObject.FindGameObjectsWithTag("Flux"))
		{
			GameMaster = x;
			break;
		}
	}

	void OnDestroy(){
		// A pos of 0 frees no corner slot in the skull.
		if (pos != 0 && skull){
			skull.GetComponent<Sinistar>().CrabUpdate(pos);
		}
		Destroy(healthbar);
	}
	
	IEnumerator Chargeandblast()
    {
	chargeandblastallowed = false;
	yield return new WaitForSeconds(1f);
	renderer.material.mainTexture = awake;
	blaststart = Time.time;
	blasting = true;
	yield return Stopblasting();
    }

	IEnumerator Stopblasting(){
		yield return new WaitForSeconds(2f);
		blasting = false;
		chargeandblastallowed = true;
	}

	void FixedUpdate () {
	if (world == GameMaster.GetComponent<CollisionDetection>().world){
	transform.position = new Vector3(transform.position.x, initialy + 0.3f * Mathf.Sin(Time.time), transform.position.z);
		if (Vector3.Distance(transform.position, RudeBear.transform.position) < 6) 
		{active = 1;
		renderer.material.mainTexture = awake;}
		else
		{active = 0;
		renderer.material.mainTexture = asleep;}
		
		if (active == 1 && chargeandblastallowed == true){
			StartCoroutine(Chargeandblast());
		}
		if (active == 1 && blasting == true){
			incrementer++;
			transform.Rotate(0,1,0);
			// Every tenth blasting step fires one shot whose direction turns with time since the
			// blast began: at 0 s it heads (7, 0), and about 1.2 s later roughly (0, 2).
			if (incrementer == 10)
			{
				GameObject n = Instantiate(projectile,transform.position,projectile.transform.rotation) as GameObject;
				n.GetComponent<Projectiles>().Launcher = this.gameObject;
				n.GetComponent<Projectiles>().Velocity = new Vector3(7*Mathf.Cos((Time.time - blaststart)*1.3f),2*Mathf.Sin((Time.time - blaststart)*1.3f),0);
				n.GetComponent<Projectiles>().world = GameMaster.GetComponent<CollisionDetection>().world;
				incrementer = 0;
			}
		}
	}
}}
