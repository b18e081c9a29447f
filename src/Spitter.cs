/*
 * An enemy that waits until the first "RudeMcBear"-tagged object comes within 5 units, then bobs
 * up and down. Afterwards it keeps dodging one lane left or right between leftestallowed and
 * rightestallowed, spitting a projectile at the target midway through each dodge. The sliding
 * field holds the phase (0 waiting, 1 rising, 2 dodging, -1 ready), shuffle holds the sideways
 * direction and currentvalue holds the lane index. All of this runs only while its world matches
 * the one on the "Flux" object's CollisionDetection.
 */
using UnityEngine;
using System.Collections;

public class Spitter : MonoBehaviour
{
	private int sliding;
	private GameObject RudeBear;
	private float initialtime;
	private float initialposition;
	private float finalposition;
	public GameObject projectile;
	private GameObject GameMaster;
	private int shuffle;
	public int leftestallowed;
	public int rightestallowed;
	private int currentvalue;
	public Texture mouthopen;
	public Texture mouthclosed;
	public GameObject healthbar;
	private GameObject VisceraEyes;
	public int world = 1;
	private bool jumpedtoosoon;
	private int hp = 5;
	private bool firedrecently;
	public void ReduceHP(int amount) {if(world == GameMaster.GetComponent<CollisionDetection>().world) {
		hp-=amount;
		 healthbar.GetComponent<HealthBar>().HPDown(hp);
		if(hp<0) {Destroy(healthbar);Destroy (gameObject);}}
	}
	// Use this for initialization
	void Start ()
	{
		currentvalue = 0;
		sliding = 0;
		shuffle = 0;
	initialposition = transform.position.y;
		healthbar.renderer.enabled = false;
		foreach(Transform t in transform) {
			if(t.name == "Viscera Eyes") {VisceraEyes = t.gameObject;}
		}
		foreach(GameObject G in GameObject.FindGameObjectsWithTag("RudeMcBear")){RudeBear=G;break;}
foreach(GameObject G in GameObject.FindGameObjectsWithTag("Flux")){GameMaster=G;break;}
	}
	IEnumerator nostealthdodgesforabit() {jumpedtoosoon = true;
	yield return new WaitForSeconds(1.5f);jumpedtoosoon = false;}
	IEnumerator StealthDodge() {
		// StartCoroutine runs up to the first yield at once, so sliding becomes 2 in the same
		// step. While the flag is set, later calls end immediately, which leaves at least 3 s
		// between dodges.
		if(!jumpedtoosoon) {	jumpedtoosoon = true;
		
		 initialtime = Time.time;
		sliding = 2;
		VisceraEyes.renderer.enabled = true;
		// At either lane limit the move goes inward; otherwise the side is random.
		if(currentvalue == rightestallowed) {shuffle = -1;currentvalue-=1;}
		else if (currentvalue == leftestallowed) {shuffle=1;currentvalue+=1;}
		else if (Random.value>0.5f) {shuffle = 1;currentvalue+=1;} else {shuffle = -1;currentvalue-=1;}
		
		firedrecently=false;
		yield return new WaitForSeconds(3);
		jumpedtoosoon = false;}
	}
	IEnumerator closemouth() {
		yield return new WaitForSeconds(0.9f);
		  renderer.material.mainTexture = mouthclosed;
	}
	void FixedUpdate ()
	{	if(world == GameMaster.GetComponent<CollisionDetection>().world) {
		if(sliding == 0) {
			if(Vector3.Distance(transform.position,RudeBear.transform.position)<5) {initialtime = Time.time;sliding=1;healthbar.renderer.enabled=true;}
		}
		else if (sliding==2) {
			float factor = 1.8f*Mathf.Sin((Time.time - initialtime)*2);
			transform.position = new Vector3(transform.position.x, finalposition+factor, transform.position.z);
			float curtime = Time.time - initialtime;
			// Fires once, between 1 and 1.2 s into the dodge, at speed 10 toward the target, and
			// closes the mouth 0.9 s later.
			if(!firedrecently && curtime< 1.2f && curtime > 1) {
				 renderer.material.mainTexture = mouthopen;
				GameObject fired = Instantiate(projectile) as GameObject;
				 fired.GetComponent<Projectiles>().Launcher = gameObject;
				fired.transform.position = transform.position;
				fired.GetComponent<Projectiles>().Velocity = -Vector3.Normalize(transform.position-RudeBear.transform.position)*10;
                fired.GetComponent<Projectiles>().world = GameMaster.GetComponent<CollisionDetection>().world;
				firedrecently=true;
				  StartCoroutine(closemouth());
			}
			// At 1.56 s the bob offset is 1.8*sin(3.12) ≈ 0.04, so the dodge ends near
			// finalposition.
			if(curtime > 1.56f) {VisceraEyes.renderer.enabled = false;shuffle=0;sliding=-1;
			}
		}
		else if (sliding==1) {
			float factor = 2*Mathf.Sin((Time.time - initialtime)*2);
			transform.position = new Vector3(transform.position.x,initialposition+factor,transform.position.z);
			// At 1.38 s the offset is 2*sin(2.76) ≈ 0.74 above the start. That height becomes
			// finalposition, the centre for later dodges.
			if(Time.time - initialtime > 1.38f) {VisceraEyes.renderer.enabled = false;finalposition=transform.position.y;sliding = -1;
			  StartCoroutine(nostealthdodgesforabit());
		}
		}
		if(shuffle == 1) {
			transform.position += new Vector3(0.04f,0,0);
		} else if (shuffle == -1) {
			transform.position -= new Vector3(0.04f,0,0);
		}
		// With a single allowed lane it never dodges.
		if(sliding == -1 && rightestallowed != leftestallowed) { StartCoroutine(StealthDodge());}}
	}
}
