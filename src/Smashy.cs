/*
 * A boss that alternates leaping left and right. Each stance coroutine shows two pounds with a
 * shared sound and then launches a jump, while FixedUpdate applies gravity until the boss lands at
 * a fixed local height. Landing drops three stalactites at random x and starts the opposite
 * stance, so the states run 1, 2, 3, 4, 5, 6 and back to 1. While falling, once its downward speed
 * reaches 8, it damages the player on contact.
 */
using UnityEngine;
using System.Collections;

public class Smashy : MonoBehaviour {

	private GameObject RudeBear;

	private GameObject GameMaster;

	public GameObject Stalag;

	public GameObject healthbar;

	public int active;
	private bool countsasattacking;

	public AudioClip smash;
	public AudioClip taunt;
	private int world = 0;
	private int hp = 15;

	private Vector3 Velocity = new Vector3(0,0,0);

	public UnityEngine.Texture faceleft;
	public UnityEngine.Texture faceright;
	public UnityEngine.Texture poundleft;
	public UnityEngine.Texture poundright;
	public UnityEngine.Texture jumpleft;
	public UnityEngine.Texture jumpright;
	
	public GameObject collider;

	private int dieshouts;
	public GameObject Death;

	// Use this for initialization
	void Start () {
		active = 0;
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

	public void ReduceHP(int amount){
		if (world == GameMaster.GetComponent<CollisionDetection>().world){
		hp = hp - amount;
		print("Smashy HP: " + hp + "/15");
		// hp/3 maps 15 HP to level 5 and 0 to 2 HP to level 0.
		healthbar.GetComponent<HealthBar>().HPDown(hp/3);
		if (hp < 0){
			Destroy(healthbar);
			Destroy(this.gameObject);}
		}
	}
	IEnumerator FighterStance()
    {
       yield return new WaitForSeconds(0.5f);
       countsasattacking = false;
       renderer.material.mainTexture = faceleft;
       yield return new WaitForSeconds(0.5f);
       GameMaster.GetComponent<CollisionDetection>().PlaySound(this.transform.position);
       renderer.material.mainTexture = poundleft;
       yield return new WaitForSeconds(0.15f);
       renderer.material.mainTexture = faceleft;
       yield return new WaitForSeconds(0.5f);
       GameMaster.GetComponent<CollisionDetection>().PlaySound(this.transform.position);
       renderer.material.mainTexture = poundleft;
       yield return new WaitForSeconds(0.15f);
       renderer.material.mainTexture = faceleft;
       active = active + 1;
       Velocity = new Vector3(-3,9,0);
       renderer.material.mainTexture = jumpleft;
       // dieshouts counts stances started; once it reaches 4, the taunt plays after the left jump
       // and the count restarts.
       if (dieshouts >= 4)
	   {
       	dieshouts = 0;
       	GetComponent<AudioSource>().clip = taunt;
       	GetComponent<AudioSource>().Play();
       }
    }

    IEnumerator StanceRight()
    {
       yield return new WaitForSeconds(0.5f);
       countsasattacking = false;
       renderer.material.mainTexture = faceright;
       yield return new WaitForSeconds(0.5f);
       GameMaster.GetComponent<CollisionDetection>().PlaySound(this.transform.position);
       renderer.material.mainTexture = poundright;
       yield return new WaitForSeconds(0.15f);
       renderer.material.mainTexture = faceright;
       yield return new WaitForSeconds(0.5f);
       GameMaster.GetComponent<CollisionDetection>().PlaySound(this.transform.position);
       renderer.material.mainTexture = poundright;
       yield return new WaitForSeconds(0.15f);
       renderer.material.mainTexture = faceright;
       // Sets 6 directly, where the left stance adds one, so this stance ends in the rightward
       // jump state.
       active = 6;
       Velocity = new Vector3(3,9,0);
       renderer.material.mainTexture = jumpright;
    }
	
	void OnDestroy(){
		// Only a death by hits beats the boss: a game over or an unload destroys it too.
		if (hp < 0){
			Instantiate(Death, transform.position, Death.transform.rotation);
			RudeBear.GetComponent<FallingObject>().BeatBoss(world);
		}
	}
	
	void FixedUpdate () {
	
		if (active == 1){
		active = active + 1;
		dieshouts = dieshouts + 1;
		StartCoroutine(FighterStance());
		}
		else if (active == 3){
			// With gravity 6, a jump starting at upward speed 9 peaks after 1.5 s. It reaches
			// downward speed 8 after about 2.8 s, when the pound texture and contact damage switch
			// on.
			Velocity = Velocity + Time.fixedDeltaTime * new Vector3(0,-6,0);
			transform.position = transform.position + Time.fixedDeltaTime * Velocity;
			if (Velocity.y <= -8)
			{
				renderer.material.mainTexture = poundleft;
				countsasattacking = true;
			}
			
			// Landing is tested only while falling, so the jump's start near the floor does not
			// count as a landing.
			if (Velocity.y < 0) {
				// The floor is a local y, so it depends on the parent's position.
				if (transform.localPosition.y <= -11.75584f)
				{
					Velocity = new Vector3(0,0,0);
					active = 4;
					MakeitRain();
				}
			}
		}
		else if (active == 4){
			active = active + 1;
			dieshouts = dieshouts + 1;
			StartCoroutine(StanceRight());
		}
		else if (active == 6){
			Velocity = Velocity + Time.fixedDeltaTime * new Vector3(0,-6,0);
			transform.position = transform.position + Time.fixedDeltaTime * Velocity;
			if (Velocity.y <= -8)
			{
				renderer.material.mainTexture = poundright;
				countsasattacking = true;
			}
			
			if (Velocity.y < 0) {
				if (transform.localPosition.y <= -11.75584f)
				{
					Velocity = new Vector3(0,0,0);
					// Returning to 1 restarts the left stance, closing the cycle.
					active = 1;
					MakeitRain();
				}
			}
		}
	
		if (countsasattacking){
			// Contact means within 1.1 units in x and y, ignoring z.
			if (Mathf.Sqrt(Mathf.Pow(transform.position.x-RudeBear.transform.position.x,2) + Mathf.Pow(transform.position.y-RudeBear.transform.position.y,2))<1.1f)
			{
				// Hurts only when the player is ahead in the jump direction, left of the boss in
				// state 3 and right of it in state 6.
				if (transform.position.x - RudeBear.transform.position.x > 0 && active == 3)
				{
					HurtPerson(RudeBear);
				}
				else if (transform.position.x - RudeBear.transform.position.x < 0 && active == 6)
				{
					HurtPerson(RudeBear);
				}
			}
		}
	
}

	/// <summary>
	/// Plays the smash clip and drops three stalactites from y 28 at x between 14.27 and 26.07,
	/// each given a random delay of up to 1.5 s.
	/// </summary>
	void MakeitRain(){
		GetComponent<AudioSource>().clip = smash;
		GetComponent<AudioSource>().Play();
		for (int i = 0; i < 3; i++) {
			float newx = 11.8f*UnityEngine.Random.value + 14.27f;
			GameObject newStalag = Instantiate(Stalag,new Vector3(newx,28,0),transform.rotation) as GameObject;
			float timeinterval = 1.5f*UnityEngine.Random.value;
			newStalag.GetComponent<Stalactite>().world = world;
			// Each stalactite gets this boss's world and the name Compare before its
			// RemoteActivation coroutine starts on this boss.
			newStalag.name = "Compare";
			StartCoroutine(newStalag.GetComponent<Stalactite>().RemoteActivation(timeinterval));
		}
	}
	void HurtPerson(GameObject Target){
		int damage = 2;
		if (Target.name == "Bear")
			Target.GetComponent<FallingObject>().ReduceHP(damage);
	}

}
