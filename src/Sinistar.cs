/*
 * A boss that, once active is set to 1, records its start point and time. Each physics step after
 * that, it sways around that point, turns, and fires a projectile along a slowly rotating
 * direction. Every five seconds it tries to spawn a Siner minion in the arena corner opposite its
 * current half. Occupied corners are tracked in four flags, which CrabUpdate clears when a minion
 * dies. Hits count only while the shared world value is -3.
 */
using UnityEngine;
using System.Collections;

public class Sinistar : MonoBehaviour {

	private GameObject RudeBear;

	private GameObject GameMaster;
	public GameObject healthbar;
	public GameObject crab;
	public GameObject projectile;
	public int active;
	public GameObject actionpoint;
	private float timesinceactionstart;
	private float initialtime;
	private Vector3 initialposition;
	public GameObject Death;

	private float newcrab;

	private bool tl;
	private bool tr;
	private bool bl;
	private bool br;

	private float timesincegroan;

	private int world = -3;
	private int hp = 25;
	private Vector3 Velocity = new Vector3(0,0,0);

	private float left = -68.99706f;
	private float top = 2.630086f;
	private float right = -59.94258f;
	private float bottom = -4.699162f;

	// Use this for initialization
	void Start () {
		active = 0;
		foreach (GameObject x in GameObject.FindGameObjectsWithTag("RudeMcBear")){
			RudeBear = x;
			break;
		}
		foreach (GameObject x in GameObject.FindGameObjectsWithTag("Flux")){
			GameMaster = x;
			break;
		}
	}

	public void ReduceHP(int amount){
		if (world == GameMaster.GetComponent<CollisionDetection>().world){
		hp = hp - amount;
		print("Smashy HP: " + hp + "/15");
		// hp/5 maps 25 HP to bar level 5 and 20 to 24 HP to level 4. Anything from 4 HP down to 0
		// shows level 0.
		healthbar.GetComponent<HealthBar>().HPDown(hp/5);
		if (hp < 0){
			Destroy(healthbar);
			Destroy(this.gameObject);}
		}
	}
	IEnumerator FighterStance()
    {
       yield return new WaitForSeconds(1f);
    }

	void OnDestroy(){
		// Only a death by hits beats the boss: a game over or an unload destroys it too.
		if (hp < 0){
			Instantiate(Death, transform.position, Death.transform.rotation);
			// Reports the win with this boss's world number.
			RudeBear.GetComponent<FallingObject>().BeatBoss(world);
		}
	}

	/// <summary>
	/// Numbers match the slots assigned when spawning: 1 top right, 2 bottom right, 3 top left, 4
	/// bottom left.
	/// </summary>
	public void CrabUpdate(int pos){
		if (pos == 1)
			tr = false;
		else if (pos == 2)
			br = false;
		else if (pos == 3)
			tl = false;
		else if (pos == 4)
			bl = false;
	}

	void FixedUpdate () {
	if (active == 1){
		// Advancing to 2 makes this setup run only once per activation.
		active = active + 1;
		initialposition = transform.position;
		initialtime = Time.time;

		GetComponent<AudioSource>().Play();
		timesincegroan = Time.time;
		newcrab = 0;}

	if (active == 2){

		if (Time.time - timesincegroan > 10)
		{
			GetComponent<AudioSource>().Play();
			timesincegroan = Time.time;
		}
		
		//CRAB CODE
		newcrab = newcrab + Time.fixedDeltaTime;
		if (newcrab > 5)
		{
			float newx = right;
			float newy = top;
			bool goright = true;
			bool gotop = true;
			// The corner is chosen away from the boss: past the arena's middle x it picks the left
			// edge, and above the middle y it picks the bottom edge.
			if (transform.position.x > ((left + right) / 2))
			{
				goright = false;
				newx = left;
			}
			if (transform.position.y > ((top + bottom) / 2))
			{
				gotop = false;
				newy = bottom;
			}
			
			int pos = 0;
			bool canmake = false;
			if (goright == true && gotop == true && tr == false){
				canmake = true;
				tr = true;
				pos = 1;
			}
			else if (goright == true && gotop == false && br == false){
				canmake = true;
				br = true;
				pos = 2;
			}
			if (goright == false && gotop == true && tl == false)
			{
				canmake = true;
				tl = true;
				pos = 3;
			}
			if (goright == false && gotop == false && bl == false) {
				canmake = true; 
				bl = true;
				pos = 4;}
			

			
			
			if (canmake == true)
			{
				GameObject n = Instantiate(crab, new Vector3(newx,newy,0), crab.transform.rotation) as GameObject;
				n.GetComponent<Siner>().world = GameMaster.GetComponent<CollisionDetection>().world;
				n.GetComponent<Siner>().skull = this.gameObject;
				n.GetComponent<Siner>().pos = pos;
			}
			// The timer resets even when the corner is taken, so the next try comes five seconds
			// later.
			newcrab = 0;
		}
		
		//NORMAL CODE
		float elapsed = (Time.time - initialtime);
		// Sway periods are 6π and 8π seconds (about 18.8 and 25.1), with amplitudes of 4 and 1.5
		// units.
		transform.position = initialposition + new Vector3(4 * Mathf.Sin(elapsed/3),1.5f*Mathf.Sin(elapsed/4));
		transform.Rotate(0,Mathf.Sin(Time.time/20),0);
		// One projectile spawns every physics step, nudged 0.1 toward negative z from the action
		// point.
		GameObject g = Instantiate(projectile, actionpoint.transform.position - new Vector3(0,0,0.1f), projectile.transform.rotation) as GameObject;
		g.GetComponent<Projectiles>().world = GameMaster.GetComponent<CollisionDetection>().world;
		g.GetComponent<Projectiles>().Launcher = this.gameObject;
		g.GetComponent<Projectiles>().Velocity = new Vector3(0.7f * Mathf.Cos(elapsed * 3),Mathf.Sin(elapsed * 3),0);
		
	}}
	void HurtPerson(GameObject Target){
		int damage = 2;
		if (Target.name == "Bear")
			Target.GetComponent<FallingObject>().ReduceHP(damage);
	}
}
