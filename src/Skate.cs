/*
 * A boss driven by the integer active as a state machine in FixedUpdate. State 1 starts
 * FighterStance, which steps through the arm-winding states 2 and 3. The boss then runs sideways,
 * climbs at an arena edge and drops in an arc to the floor. Each edge or landing raises speedmod
 * by 0.1, and each landing fires five projectiles. Once speedmod passes 2.2, it rests for three
 * seconds with speedmod back at 1 and starts over. Start finds the limbs and shoulder pivots among
 * its children by name and hides the limbs until relimb shows them.
 */
using UnityEngine;
using System.Collections;

	public class Skate : MonoBehaviour {

	private GameObject RudeBear;

	private GameObject GameMaster;
	public GameObject healthbar;
	public int active;
	public GameObject projectile;

	public AudioClip blah;
	public AudioClip blah2;
	
	private GameObject leftleg;
	private GameObject rightleg;
	private GameObject leftarm;
	private GameObject rightarm;

	public GameObject leftshoulder;
	public GameObject rightshoulder;

	public UnityEngine.Texture bodyleft;
	public UnityEngine.Texture bodyright;
	public UnityEngine.Texture leftarmt;
	public UnityEngine.Texture rightarmt;
	public UnityEngine.Texture leftarmflipped;
	public UnityEngine.Texture rightarmflipped;
	public UnityEngine.Texture leftlegt;
	public UnityEngine.Texture rightlegt;
	public UnityEngine.Texture leftlegflipped;
	public UnityEngine.Texture rightlegflipped;
	
	private GameObject rshoulderflip;
	private GameObject lshoulderflip;

	public GameObject collider;

	private bool countsasattacking;
	private float timesinceactionstart;
	public GameObject Death;

	private int world = -1;
	private int hp = 10;
	private Vector3 Velocity = new Vector3(0,0,0);

	private float rightlim = -9.508133f;
	private float leftlim = -21.19939f;
	private float toplim = 11.62908f;
	private float bottomlim = 4.707062f;

	private float speedmod = 1;

	/// <summary>
	/// State 6 reads the body texture to pick shoulder pivots, so these two methods also decide
	/// which pivots the arms swing around.
	/// </summary>
	void faceleft(){
		renderer.material.mainTexture = bodyleft;
		leftleg.renderer.material.mainTexture = leftlegt;
		leftarm.renderer.material.mainTexture = leftarmt;
		rightleg.renderer.material.mainTexture = rightlegt;
		rightarm.renderer.material.mainTexture = rightarmt;
	}

	void faceright(){
		renderer.material.mainTexture = bodyright;
		leftleg.renderer.material.mainTexture = leftlegflipped;
		leftarm.renderer.material.mainTexture = leftarmflipped;
		rightleg.renderer.material.mainTexture = rightlegflipped;
		rightarm.renderer.material.mainTexture = rightarmflipped;
	}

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
		
		// Only direct children are searched, and the four limbs start hidden here.
		foreach (Transform child in transform){
		if(child.name == "Left Arm"){
			leftarm = child.gameObject;
			leftarm.renderer.enabled = false;}
		if(child.name == "Left Leg"){
			leftleg = child.gameObject;
			leftleg.renderer.enabled = false;}
		if(child.name == "Right Arm"){
			rightarm = child.gameObject;
			rightarm.renderer.enabled = false;}
		if(child.name == "Right Leg"){
			rightleg = child.gameObject;
			rightleg.renderer.enabled = false;}
		if (child.name == "RightShoulder"){
			rightshoulder = child.gameObject;}
		if (child.name == "LeftShoulder"){
			leftshoulder = child.gameObject;}
		if (child.name == "RightShoulderFlip"){
			rshoulderflip = child.gameObject;}
		if (child.name == "LeftShoulderflip"){
			lshoulderflip = child.gameObject;}
		
		}}

	public void relimb () {
		rightleg.renderer.enabled = true;
		rightarm.renderer.enabled = true;
		leftleg.renderer.enabled = true;
		leftarm.renderer.enabled = true;
	}

	public void ReduceHP(int amount){
		if (world == GameMaster.GetComponent<CollisionDetection>().world){
		hp = hp - amount;
		print("Smashy HP: " + hp + "/15");
		// hp/2 maps 10 HP to level 5 and 0 or 1 HP to level 0, matching HealthBar's six textures.
		healthbar.GetComponent<HealthBar>().HPDown(hp/2);
		if (hp < 0){
			Destroy(healthbar);
			Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// Advances active twice on a timer: from 2 to 3 after 0.4 s, ending the one-arm swing, and
	/// from 3 to 4 after another 1.6 s, starting the run.
	/// </summary>
	IEnumerator FighterStance()
    {
       yield return new WaitForSeconds(0.4f);
       countsasattacking = false;
       active = active + 1;
       yield return new WaitForSeconds(1.6f);
       active = active + 1;
    }

    IEnumerator StanceRight()
    {
       yield return new WaitForSeconds(0.5f);
       active = active + 1;
    }

	/// <summary>
	/// Runs while active is 9, which no FixedUpdate branch handles, so the boss stands still for
	/// three seconds before state 1 restarts the cycle.
	/// </summary>
	IEnumerator Stopforabreak(){
		GetComponent<AudioSource>().clip = blah2;
		GetComponent<AudioSource>().Play();
		speedmod = 1;
		yield return new WaitForSeconds(3);
		active = 1;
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
		timesinceactionstart = Time.time;
		StartCoroutine(FighterStance());
	}
	
	else if (active == 2){
		leftarm.transform.RotateAround(leftshoulder.transform.position, Vector3.forward, 8);
	}
	
	else if (active == 3){
		leftarm.transform.RotateAround(leftshoulder.transform.position, Vector3.forward, 8 * speedmod);
		rightarm.transform.RotateAround(rightshoulder.transform.position, Vector3.forward, 8 * speedmod);
	}
	
	else if (active == 4){
		// Moves right along x. At rightlim it usually (90%) turns to climb in state 5; otherwise
		// (10%) it runs back left in state 7.
		transform.position = transform.position + Time.fixedDeltaTime * new Vector3(6,0,0) * speedmod;
		if (transform.position.x > rightlim){
			GetComponent<AudioSource>().clip = blah;
			// The pitch is lowered only on a 60% chance; otherwise it keeps its previous value.
			if (UnityEngine.Random.value < 0.6f){
				GetComponent<AudioSource>().pitch = 0.8f * speedmod;
			}
			GetComponent<AudioSource>().Play();
			
			speedmod = speedmod + 0.1f;
			if (UnityEngine.Random.value < 0.1f){
				faceright();
				active = 7;
			}
			else
			{
				faceleft();
				active = active + 1;
			}
		}
	}
	
	else if (active == 5){
		transform.position = transform.position + Time.fixedDeltaTime * new Vector3(0,6,0) * speedmod;
		if (transform.position.y > toplim){
			speedmod = speedmod + 0.1f;
			// Launches the fall toward the left; state 6 then adds a downward pull of 6 times
			// speedmod per second.
			Velocity = new Vector3(-8,-5,0);
			active = active + 1;
		}
	}
	else if (active == 6){
		Velocity = Velocity + Time.fixedDeltaTime * new Vector3(0,-6,0) * speedmod;
		transform.position = transform.position + Time.fixedDeltaTime * Velocity;
		// Arms swing around the normal shoulders while facing left and around the flip pivots
		// otherwise.
		if (renderer.material.mainTexture == bodyleft){
		leftarm.transform.RotateAround(leftshoulder.transform.position, Vector3.forward, 8 * speedmod);
		rightarm.transform.RotateAround(rightshoulder.transform.position, Vector3.forward, 8 * speedmod);
		}
		else{
			leftarm.transform.RotateAround(lshoulderflip.transform.position, Vector3.forward, 8 * speedmod);
			rightarm.transform.RotateAround(rshoulderflip.transform.position, Vector3.forward, 8 * speedmod);
		}
		if (transform.position.y < bottomlim){
			// Spreads five shots with x velocity 2*(i-3), giving -6, -4, -2, 0 and 2, each with
			// upward speed 10.
			for (int i = 0; i < 5; i++){
			GameObject newsh = Instantiate(projectile) as GameObject;
				newsh.GetComponent<Projectiles>().Launcher = this.gameObject;
				newsh.transform.position = transform.position;
				newsh.GetComponent<Projectiles>().Velocity = new Vector3(2 *  (i - 3), 10,0);
				newsh.GetComponent<Projectiles>().world = world;
			}
			speedmod = speedmod + 0.1f;
			// speedmod starts at 1 and gains 0.1 at each edge or landing, so several laps pass
			// before it exceeds 2.2 and the boss rests.
			if (speedmod <= 2.2f)
			{
			if (UnityEngine.Random.value > 0.5f){
				faceright();
				active = active + 1;
			}
			else{
				faceleft();
				active = 4;
			}
			}
			else
			{
				active = 9;
				StartCoroutine(Stopforabreak());
			}
			}
	}
	else if (active == 7){
		transform.position = transform.position - Time.fixedDeltaTime * new Vector3(6,0,0) * speedmod;
		// Mirrors state 4: at leftlim it usually climbs in state 8; otherwise (10%) it runs right
		// again in state 4.
		if (transform.position.x < leftlim){
			speedmod = speedmod + 0.1f;
			if (UnityEngine.Random.value < 0.1f){
				faceleft();
				active = 4;
			}
			else{
				faceright();
				active = active + 1;
			}
		}
	}
	else if (active == 8){
		transform.position = transform.position + Time.fixedDeltaTime * new Vector3(0,6,0) * speedmod;
		if (transform.position.y > toplim){
			speedmod = speedmod + 0.1f;
			Velocity = new Vector3(8,-5,0);
			active = 6;
		}
	}
	
	
	//Hurt the Bear
	if (speedmod > 1.1f)
	if (Mathf.Sqrt(Mathf.Pow(transform.position.x-RudeBear.transform.position.x,2) + Mathf.Pow(transform.position.y-RudeBear.transform.position.y,2))<1.1f){
				HurtPerson(RudeBear);
			}
	
}
	void MakeitRain(){
		for (int i = 0; i < 3; i++) {
			float newx = 11.8f*UnityEngine.Random.value + 14.27f;
			float timeinterval = 1.5f*UnityEngine.Random.value;
		}
	}
	void HurtPerson(GameObject Target){
		int damage = 1;
		if (Target.name == "Bear")
			Target.GetComponent<FallingObject>().ReduceHP(damage);
	}

}
