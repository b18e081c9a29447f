/*
 * Drives the player bear: each FixedUpdate it reads input, moves the bear by integrating its own
 * Velocity and Acceleration, corrects that motion with ray probes handed to the CollisionDetection
 * component on the object tagged Flux, and steers the main camera. Start must run first, because
 * it fills the child-part references, the Claws array and GameMaster that the movement, combat and
 * damage code use. Attacks, jumps, hit grace, gunk and boss-door transitions are timed by
 * coroutines that clear shared flags (currentlytesting, jumping, untouchable, gunked, freezebear)
 * when they finish. Boss wins go from BeatBoss to a delayed chest spawn, and Awardobject turns a
 * boss number into an ability that changes movement, attack or HP.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Player component; the RBR or RBL texture on its own renderer doubles as the record of which way
/// the bear faces, and the attack and frozen-spin code read it back.
/// </summary>
public class FallingObject : MonoBehaviour {
	public Texture torpright;
	public Texture torpleft;
	public GameObject Projectile;
	public GameObject RudeAmmo2;
	public GameObject Smashy;
	public GameObject Skate;
	public GameObject Radfish;
	public GameObject Sinistar;
	public GameObject Wizard;
	public GameObject Chest;

	private GameObject collider;
	private GameObject GameMaster;
	private GameObject RightLeg;
	private GameObject LeftLeg;
	public GameObject RightArm;
	public GameObject LeftArm;
	private GameObject Snorkel;
	public GameObject RightHarpoonArm;
	public GameObject LeftHarpoonArm;
	private GameObject rightpivot;
	private GameObject leftpivot;
	/// <summary>
	/// Reset to 1 in Start; the world checks and projectile setup in this class read
	/// CollisionDetection.world instead.
	/// </summary>
	public int world = 1; //watch this sucker
	/// <summary>
	/// A door run steps through three values, e.g. 1 then 2 then 3, where the third is a boss arena
	/// (3, 8, 13, 18); the last run goes 21, 22, 23, 24, and 21 and 24 use the follow camera like
	/// 0.
	/// </summary>
	public int cameramode; //more importantly this one-- this is the camera control mode:
	//0: just watch bear. 1:watch backdrop 1 2: watch backdrop2 3: smashy/ 22: THE END
	public Vector3 Velocity = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Per-second gravity, integrated each FixedUpdate; a bottom contact while overlapping sets y
	/// to 0, and the edge check lowers it again by 1 for each probe that finds no ground.
	/// </summary>
	public Vector3 Acceleration = new Vector3(0f, -1f, 0f);
	public Texture RBR;
	public Texture RBRC;
	public Texture RBL;
	public Texture RBLC;
	public Texture RightBearRightArm;
	public Texture RightBearLeftArm;
	public Texture RightBearRightLeg;
	public Texture RightBearLeftLeg;
	public Texture LeftBearRightArm;
	public Texture LeftBearLeftArm;
	public Texture LeftBearRightLeg;
	public Texture LeftBearLeftLeg;
	public Texture RightBearRightFlipper;
	public Texture RightBearLeftFlipper;
	public Texture LeftBearRightFlipper;
	public Texture LeftBearLeftFlipper;
	public Texture rightsnorkel;
	public Texture leftsnorkel;
	public GameObject leftcb;
	public GameObject rightcb;
	public GameObject leftAP;
	public GameObject rightAP;
	/// <summary>
	/// Ability flags from Awardobject; the first four entrances in world 1 refuse entry once the
	/// matching flag is set.
	/// </summary>
	bool hasflipper;
	bool hascrossbow;
	bool hastorpedo;
	public bool hassnorkel;
	bool hasarmour;
	/// <summary>
	/// Scales horizontal acceleration and jump speed; UnlockCrossbow lowers it to 0.6, e.g. a plain
	/// jump drops from 1.5 to 0.9.
	/// </summary>
	private float harpoonfactor = 1f;
	private int HP = 6;
	/// <summary>
	/// Every collision probe sits on a circle of this radius around the bear's position.
	/// </summary>
	private float size = 0.5f; //.5 = radius of the bear(length of the square)
	private float angularvelocity = 0f;
	private bool moving;
	public bool CameraWatch;
	/// <summary>
	/// Follow-camera gain: rises by 0.1 per off-centre axis each step and resets to 1 once the bear
	/// is back in the centre box.
	/// </summary>
	private float slerpy = 1f;
	private bool slerptoball;
	/// <summary>
	/// Set once HP drops below zero; blocks further damage and skips all input and physics in
	/// FixedUpdate.
	/// </summary>
	private bool ggnoob;
	private bool untouchable;
	private GameObject[] Claws;
	private bool jumping;
	private float initialtime;
	private bool attacking;
	/// <summary>
	/// Attack gate: set when testattack or Firething starts and cleared at their end, so holding
	/// Fire1 gives one claw check per 0.5 s or one bolt per 0.3 s.
	/// </summary>
	private bool currentlytesting;
	/// <summary>
	/// While set, input and physics are skipped; the bear only spins slowly, or slides toward
	/// freezebearx while movethebear is set.
	/// </summary>
	private bool freezebear;

	/// <summary>
	/// Set by Gunk for two seconds; while set the bear wobbles instead of moving.
	/// </summary>
	public bool gunked;
	private float gunkx;
	private float gunky;
	private float gunkstart;

	private bool movethebear;
	/// <summary>
	/// Target x for the door-transition slide, 1.7 units past the trigger point in the direction of
	/// travel.
	/// </summary>
	private float freezebearx;

	/// <summary>
	/// Grace window after a hit: ReduceHP starts this before subtracting, so a second hit in the
	/// same half second costs nothing.
	/// </summary>
	IEnumerator makeuntouchable(){
		untouchable = true;
		yield return new WaitForSeconds(0.5f);
		untouchable = false;
	}
	
	/// <summary>
	/// Ignored while the world is switching, after game over, or inside the grace window. Example:
	/// from 6, seven hits of 1 reach -1 and call GoGoGameOver once; the hearts are still updated on
	/// that final hit.
	/// </summary>
	public void ReduceHP(int amount){
		if ((!GameMaster.GetComponent<CollisionDetection>().switchingworld) && (!ggnoob) && (!untouchable)) {
			StartCoroutine (makeuntouchable ());
			HP = HP - amount;
			// HP starts at 6 and the game ends once it goes below zero; with armour HP is doubled
			// to 12.
			if (HP < 0) {
				ggnoob = true;
				GameMaster.GetComponent<CollisionDetection> ().GoGoGameOver ();
			} else {
				print ("HP: " + HP);
			}
			print(hasarmour);
			GameMaster.GetComponent<CollisionDetection> ().ChangeHearts (HP, hasarmour); ///manage hearts, obviously
		}
	}
	
	/// <summary>
	/// Resets the state fields and wires up references; child parts are matched by exact GameObject
	/// name, so a renamed child leaves its private field unset, or leaves the Inspector value in
	/// place for the public arm fields.
	/// </summary>
	void Start(){
		world = 1; //OVERWRITE!!! VERY IMPORT
		harpoonfactor = 1f;
		cameramode = 0; // (other things may change this, but it's the default)
		HP = 6;
		angularvelocity = 0f;
		size = 0.5f;
		slerptoball = false;
		untouchable = false;
		jumping = false;
		attacking = false;
		initialtime = 0f;
		currentlytesting = false;
		freezebear = false;
		gunked = false;
		moving = true;
		// Filled from Clawspot1 to Clawspot5; testattack reads every slot, so all five children
		// must exist.
		Claws = new GameObject[5];
		//gives references to the child parts
		foreach (Transform child in transform) {
			if(child.name == "Collider"){
				collider = child.gameObject;
			}else if(child.name == "2ndamendment"){
				RightArm = child.gameObject;
			}else if(child.name == "1stligament"){
				LeftArm = child.gameObject;
			}else if(child.name == "RightLeg"){
				RightLeg = child.gameObject;
			}else if(child.name == "LeftLeg"){
				LeftLeg = child.gameObject;
			}else if(child.name == "Snorkel"){
				Snorkel = child.gameObject;
				// Hidden until the snorkel is awarded.
				Snorkel.renderer.enabled = false;
			}else if(child.name == "RightPivot"){
				rightpivot = child.gameObject;
			}else if(child.name == "LeftPivot"){
				leftpivot = child.gameObject;
			}else if(child.name == "Clawspot1"){
				Claws[0] = child.gameObject;
			}else if(child.name == "Clawspot2"){
				Claws[1] = child.gameObject;
			}else if(child.name == "Clawspot3"){
				Claws[2] = child.gameObject;
			}else if(child.name == "Clawspot4"){
				Claws[3] = child.gameObject;
			}else if(child.name == "Clawspot5"){
				Claws[4] = child.gameObject;
			}
		}
		//we only need 1 of these so find the first one in the array (which will inevitably be the only one)
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Flux")) {
			GameMaster = g;
			break;
		}
	}
	
	/// <summary>
	/// Doubles whatever HP remains, e.g. 4 becomes 8, so armour taken after damage yields less than
	/// 12; CollisionDetection gets the new total.
	/// </summary>
	void UnlockArmour(){
		hasarmour = true;
		HP = HP * 2;
		GameMaster.GetComponent<CollisionDetection> ().FirstGetArmour(HP);
	}

	/// <summary>
	/// Locks out another jump for 0.5 s; jumping also drives the arm wobble in FixedUpdate during
	/// that time.
	/// </summary>
	IEnumerator jump(){
		yield return new WaitForSeconds(0.5f);
		jumping = false;
	}
	/// <summary>
	/// Only a living bear (HP not below zero) gets the win music and the chest.
	/// </summary>
	public void BeatBoss(int Bossno){ //remember we did -world so this ranges from 0 to -4
		if(HP >= 0){
			GameMaster.GetComponent<CollisionDetection> ().bosswinmusic();
			StartCoroutine(SpawnChestSequence(Bossno));
		}
	}

	public void Awardobject(int surprise){ //honestly sort of holds a stupid amount of importance because all boss stuff beats this function
		//0 is snorkel, -1 crossbow, -2 flipper, -3 armour, -4 torpedo
		if(surprise == 0){ //snorkel
			hassnorkel = true;
			Snorkel.renderer.enabled = true;
		}else if(surprise == -1){ //crossbow
			// Crossbow also lowers harpoonfactor, which slows horizontal acceleration and jumps.
			UnlockCrossbow();
		}else if(surprise == -2){ //flipper
			hasflipper = true;
		}else if(surprise == -3){ //armor
			hasarmour = true;
			UnlockArmour();
		}else if(surprise == -4){ //torpedo
		}
	}

	/// <summary>
	/// Switches both harpoon arms to the torpedo textures.
	/// </summary>
	void UnlockTorpedo(){
		hastorpedo = true;
		RightHarpoonArm.renderer.material.mainTexture = torpright;
		LeftHarpoonArm.renderer.material.mainTexture = torpleft;
	}

	/// <summary>
	/// Waits 1.5 s, then spawns a Chest at a fixed spot for each boss number from 0 to -4 and
	/// stores that number on it as surprise, using the numbering Awardobject accepts. Any other
	/// number leaves the spawn at the origin.
	/// </summary>
	IEnumerator SpawnChestSequence(int Bossno){
		yield return new WaitForSeconds(1.5f); //"now back to our show"
		//spawns chest
		float xspawn = 0f;
		float yspawn = 0f;
		if(Bossno == 0){ //this is WAY too dumb manual hard code, but what the hell
			xspawn = 19.85701f;
			yspawn = 17.3529f;
		}else if(Bossno == -1){
			xspawn = -14.63586f;
			yspawn = 2.15971f;
		}else if(Bossno == -2){
			xspawn = -39.84895f;
			yspawn = 1.100499f;
		}else if(Bossno == -3){
			xspawn = -63.87292f;
			yspawn = -6.164366f;
		}else if(Bossno == -4){
			xspawn = -39.37773f;
			yspawn = 14.24384f;
		}
		GameObject chesty = Instantiate(this.Chest, new Vector3(xspawn, yspawn, 0.1f), this.Chest.transform.rotation) as GameObject;
		chesty.GetComponent<Chest>().surprise = Bossno;
	}

	/// <summary>
	/// Fires one bolt from the arrow point on the side whose crossbow is visible, then holds
	/// currentlytesting for 0.3 s as the fire-rate limit.
	/// </summary>
	IEnumerator Firething(){
		bool rightcbshown = rightcb.renderer.enabled;
		Vector3 launchspot = leftAP.transform.position;
		// rightcb is shown while the bear faces left, so a left-facing shot leaves from rightAP.
		if(rightcbshown){ //cahnge this depending on the direction you are facing (just find which crossbow is the renderer on)
			launchspot = rightAP.transform.position;
		}
		GameObject harpoonthing = Instantiate(Projectile, launchspot, Projectile.transform.rotation) as GameObject;
		harpoonthing.GetComponent<Projectiles>().Launcher = gameObject;
		// Screen-space vector from the mouse to the bear, normalised and flipped, so the bolt
		// flies towards the cursor at speed 10. Only x and y are normalised because z is screen depth.
		Vector3 projvelocity = Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition;
		projvelocity = -10f * Vector3.Normalize(new Vector3(projvelocity.x, projvelocity.y, 0f));
		harpoonthing.GetComponent<Projectiles>().Velocity = projvelocity;
		harpoonthing.GetComponent<Projectiles>().world = GameMaster.GetComponent<CollisionDetection>().world;
		harpoonthing.GetComponent<Projectiles>().size = 0.1f; //might want to change this
		// Points the bolt along its flight direction before the fixed extra rotation.
		harpoonthing.transform.LookAt(harpoonthing.transform.position + projvelocity);
		harpoonthing.transform.Rotate(new Vector3(90f, 90f, 0f));

		yield return new WaitForSeconds(0.3f);
		currentlytesting = false;
	}

	/// <summary>
	/// Checks each claw spot against every enemy tagged MyCongratulationsNooneLikesYouAnymore; the
	/// first enemy that is in reach and on the side the bear faces takes 1 damage, and alreadydone
	/// ends both loops, so one swing hurts at most one enemy.
	/// </summary>
	IEnumerator testattack(){
		bool alreadydone = false;
		for(int i = 0; i<Claws.Length;i++){
			if(alreadydone){break;}
			foreach(GameObject Baddy in GameObject.FindGameObjectsWithTag("MyCongratulationsNooneLikesYouAnymore")){
				// Plain 2D distance in x and y; z is ignored.
				float distance = Mathf.Sqrt(Mathf.Pow(Baddy.transform.position.y-Claws[i].transform.position.y,2) +
				                            Mathf.Pow(Baddy.transform.position.x-Claws[i].transform.position.x,2));
				//some of the enemies have bigger areas for general fighting
				float comparedistance = 1f;
				// Larger enemies get a wider reach: 2 units, or 1.75 for Skate, against 1 for the
				// rest.
				if(Baddy.name == "Smashy"){
					comparedistance = 2f;
				}else if(Baddy.name == "Skate"){
					comparedistance = 1.75f;
				}else if(Baddy.name == "Radfish"){
					comparedistance = 2f;
				}else if(Baddy.name == "Sinistar"){
					comparedistance = 2f;
				}
				if(distance < comparedistance){
					bool rightdirection = false;
					// An enemy to the right counts only if the body shows RBR, one to the left or
					// at the same x only if it shows RBL.
					if((Baddy.transform.position.x - transform.position.x)>0f){
						if(renderer.material.mainTexture == RBR){
							rightdirection = true;
						}
					}else if(renderer.material.mainTexture == RBL){
							rightdirection = true;
					}
					if(rightdirection){
						HurtBaddy(Baddy, 1);
						alreadydone = true;
						break;
					}
				}
			}
		}
		// The 0.5 s wait is the swing cooldown before currentlytesting clears.
		yield return new WaitForSeconds(0.5f);
		currentlytesting = false;
	}
	
	/// <summary>
	/// Plays the hit sound at the bear, then picks the enemy script by the GameObject's exact name,
	/// including the (Clone) suffix Unity gives instantiated copies; an unlisted name still plays
	/// the sound but takes no damage.
	/// </summary>
	public void HurtBaddy(GameObject badguy, int amount){
		GameMaster.GetComponent<CollisionDetection>().PlaySound(gameObject.transform.position);
		if(badguy.name == "Spitter"){
			badguy.GetComponent<Spitter>().ReduceHP(amount);
		}else if(badguy.name == "Swarnile"){
			badguy.GetComponent<Swarnile>().ReduceHP(amount);
		}else if(badguy.name == "Stalac Might"){
			badguy.GetComponent<Stalactite>().ReduceHP(amount);
		}else if(badguy.name == "Fleance"){
			badguy.GetComponent<Fleance>().ReduceHP(amount);
		}else if(badguy.name == "Siner" || badguy.name == "Siner(Clone)"){
			badguy.GetComponent<Siner>().ReduceHP(amount);
		}else if(badguy.name == "Smashy"){
			badguy.GetComponent<Smashy>().ReduceHP(amount);
		}else if(badguy.name == "Skate"){
			badguy.GetComponent<Skate>().ReduceHP(amount);
		}else if(badguy.name == "Sinistar"){
			badguy.GetComponent<Sinistar>().ReduceHP(amount);
		}else if(badguy.name == "Radfish"){
			badguy.GetComponent<Radfish>().ReduceHP(amount);
		}else if(badguy.name == "BabyRadFish(Clone)"){
			badguy.GetComponent<BabyRadfish>().ReduceHP(amount);
		}else if(badguy.name == "Wizard"){
			badguy.GetComponent<Wizard>().ReduceHP(amount);
		}else if(badguy.name == "Doom"){
			badguy.GetComponent<Doom>().ReduceHP(amount);
		}
	}

	/// <summary>
	/// Starts a two-second stun; gunkstart sets the phase of the wobble in FixedUpdate.
	/// </summary>
	public void Gunk(){
		gunked = true;
		gunkx = transform.position.x;
		gunky = transform.position.y;
		gunkstart = Time.time;
		StartCoroutine(waitandungunk());
	}
	
	/// <summary>
	/// After two seconds clears gunked and snaps the rotation to Euler(90, 180, 0), discarding any
	/// roll or wobble.
	/// </summary>
	IEnumerator waitandungunk(){
		yield return new WaitForSeconds(2f);
		gunked = false;
		transform.rotation = Quaternion.Euler(new Vector3(90f, 180f, 0f));
	}

	/// <summary>
	/// Door transition timeline: 1.4 s frozen, then 1.8 s sliding toward freezebearx, then the bear
	/// is released. If the mode just entered is a boss arena (3, 8, 13, 18 or 24) that boss is
	/// activated, and boss music is requested for the current mode in every case.
	/// </summary>
	IEnumerator movecameraandbearslightly(){
		yield return new WaitForSeconds(1.4f);
		movethebear = true;
		yield return new WaitForSeconds(1.8f);
		movethebear = false;
		freezebear = false;
		if(cameramode == 3){
			Smashy.GetComponent<Smashy>().active = 1;
		}else if(cameramode == 8){
			Skate.GetComponent<Skate>().active = 1;
		}else if(cameramode == 13){
			Radfish.GetComponent<Radfish>().active = 1;
		}else if(cameramode == 18){
			Sinistar.GetComponent<Sinistar>().active = 1;
		}else if(cameramode == 24){
			Wizard.GetComponent<Wizard>().active = 1;
		}
		GameMaster.GetComponent<CollisionDetection>().bossmusic(cameramode);
	}

	/// <summary>
	/// Cuts harpoonfactor to 0.6 and hides the normal right arm; crossbow and harpoon-arm
	/// visibility then follow facing in FixedUpdate.
	/// </summary>
	void UnlockCrossbow(){
		harpoonfactor = 0.6f;
		hascrossbow = true;
		RightArm.renderer.enabled = false;
	}

	/// <summary>
	/// The whole step is skipped while CollisionDetection is switching worlds. Order per step:
	/// scripted camera, door slide, then one of input plus physics, gunk wobble or frozen spin, and
	/// the follow camera last.
	/// </summary>
	void FixedUpdate(){
		if(!GameMaster.GetComponent<CollisionDetection>().switchingworld){
			///////////CAMERA MODE MANAGE
			if(GameMaster.GetComponent<CollisionDetection>().world != 1 && cameramode != 21 && cameramode != 24){
				Camera.mainCamera.transform.rotation = Quaternion.identity;
				float lookdist = -1f; //this is because if it's not -1... the camera tells the bear his postiion and thus his very own to freeze.
				
				float newx = Camera.main.transform.position.x;
				float newy = Camera.main.transform.position.y;
				float newz = 0f;
				// Each door mode has a trigger x and a fixed camera target; e.g. mode 1 with the
				// bear at x 0.65 gives lookdist 0.05, which fires the transition. Boss modes keep
				// lookdist at -1, so they never trigger.
				if(cameramode == 1){
					lookdist = Mathf.Abs(0.7f - transform.position.x);
					newx = -3.446562f;
					newy = 23.9673f;
				}else if(cameramode == 2){
					lookdist = Mathf.Abs(12.5f - transform.position.x);
					newx = 6.845078f;
					newy = 23.32863f;
				}else if(cameramode == 3){
					newx = 20.1392f;
					newy = 23.77611f;
				}else if(cameramode == 6){
					lookdist = Mathf.Abs(-33.18f - transform.position.x);
					newx = -38.99598f;
					newy = 7.105f;
				}else if(cameramode == 7){
					lookdist = Mathf.Abs(-22.7f - transform.position.x);
					newx = -27.58992f;
					newy = 7.105002f;
				}else if(cameramode == 8){
					newx = -15.39314f;
					newy = 8.137954f;
				}else if(cameramode == 11){
					lookdist = Mathf.Abs(-59.4f - transform.position.x);
					newx = -64.75124f;
					newy = 8.43795f;
				}else if(cameramode == 12){
					lookdist = Mathf.Abs(-47.4f - transform.position.x);
					newx = -53.00825f;
					newy = 6.950534f;
				}else if(cameramode == 13){
					newx = -40.00165f;
					newy = 6.950534f;
				}else if(cameramode == 16){
					lookdist = Mathf.Abs(-83.5f - transform.position.x);
					newx = -89.70803f;
					newy = 0.7445574f;
				}else if(cameramode == 17){
					lookdist = Mathf.Abs(-71.7f - transform.position.x);
					newx = -76.51363f;
					newy = 0.7445574f;
				}else if(cameramode == 18){
					newx = -64.37437f;
					newy = 0.2045989f;
				}else if(cameramode == 22){
					lookdist = Mathf.Abs(-6.94f - transform.position.x);
					newx = -1.895244f;
					newy = 14.63219f;
				}else if(cameramode == 23){
					lookdist = Mathf.Abs(-25.9f - transform.position.x);
					newx = -17.31121f;
					newy = 14.47331f;
					newz = -13.34823f;
				}
				// Below mode 22 the slide goes 1.7 right of the trigger, from 22 on 1.7 left. The
				// door whose number equals the current mode opens, and the mode advances by one in
				// the same step, so the next step tests the next trigger.
				if(cameramode < 22){
					if((0f < lookdist) && (lookdist < 0.1f)){
						freezebear = true;
						foreach(GameObject bd in GameObject.FindGameObjectsWithTag("BossDoor")){
							if(bd.GetComponent<BossDoor>().number == cameramode){
								StartCoroutine(bd.GetComponent<BossDoor>().godoor());
								break;
							}
						}
						cameramode = cameramode + 1;
						freezebearx = transform.position.x + 1.7f;
						StartCoroutine(movecameraandbearslightly());
					}
				}else{
					if((0f < lookdist) && (lookdist < 0.1f)){
						freezebear = true;
						foreach(GameObject bd in GameObject.FindGameObjectsWithTag("BossDoor")){
							if(bd.GetComponent<BossDoor>().number == cameramode){
								StartCoroutine(bd.GetComponent<BossDoor>().godoor());
								break;
							}
						}
						cameramode = cameramode + 1;
						freezebearx = transform.position.x - 1.7f;
						StartCoroutine(movecameraandbearslightly());
					}
				}
				// The camera covers 10% of the gap to its target each step; from mode 23 on, z is
				// eased as well.
				if(cameramode < 23){
					Camera.main.transform.position = Camera.main.transform.position + 0.1f*new Vector3(newx - Camera.main.transform.position.x,
				                                 newy - Camera.main.transform.position.y, 0f);
				}else{
					Camera.main.transform.position = Camera.main.transform.position + 0.1f*new Vector3(newx - Camera.main.transform.position.x,
				                                 newy - Camera.main.transform.position.y, newz - Camera.main.transform.position.z);
				}
			}
			///////////PHYSICS BABY
			if(freezebear && movethebear){
				transform.position = transform.position + new Vector3(freezebearx - transform.position.x, 0f, 0f) * 0.1f;
			}
			if((!freezebear) && (!gunked)){
			if(!ggnoob){ //the key is to put else statements up here after each of these
				//ATTACK
				if(Input.GetAxis("Fire1")>0){
					attacking = true;
				}else{
					attacking = false;
				}
				// Door entry works only in world 1: each entrance has a reach of 2 or 1 units, and
				// the first four refuse entry once their reward is owned. Entrances are tested in
				// order, so the first match wins and sets the starting camera mode.
				if(Input.GetAxis("Fire2")>0 && !GameMaster.GetComponent<CollisionDetection>().switchingworld &&
				   GameMaster.GetComponent<CollisionDetection>().world == 1){
					//indiv. if each to call the function with appropriate args -- worth it to optimize, yes. pain and suffering though. :(
					float one =  Mathf.Sqrt(Mathf.Pow(-4.57f-transform.position.x,2) + Mathf.Pow(24.49f-transform.position.y,2));
					float two =  Mathf.Sqrt(Mathf.Pow(-42f-transform.position.x,2) + Mathf.Pow(7.36f-transform.position.y,2));
					float three =  Mathf.Sqrt(Mathf.Pow(-64.89125f-transform.position.x,2) + Mathf.Pow(5.971195f-transform.position.y,2));
					float four =  Mathf.Sqrt(Mathf.Pow(-87.85847f-transform.position.x,2) + Mathf.Pow(-1.262071f-transform.position.y,2));
					float five =  Mathf.Sqrt(Mathf.Pow(16.45498f-transform.position.x,2) + Mathf.Pow(5.971195f-transform.position.y,2));
					if((one < 2f) && (!hassnorkel)){
						GameMaster.GetComponent<CollisionDetection>().AccessWorld(0);
						cameramode = 1;
					}else if((two < 2f) && (!hascrossbow)){
						GameMaster.GetComponent<CollisionDetection>().AccessWorld(1);
						cameramode = 6;
					}else if((three < 1f) && (!hasflipper)){
						GameMaster.GetComponent<CollisionDetection>().AccessWorld(2);
						cameramode = 11;
					}else if((four < 1f) && (!hasarmour)){
						GameMaster.GetComponent<CollisionDetection>().AccessWorld(3);
						cameramode = 16;
					}else if(five < 1f){
						GameMaster.GetComponent<CollisionDetection>().AccessWorld(4);
						cameramode = 21;
					}
				}
				// Both crossbow pivots face along the screen-space aim, the left one in the
				// opposite direction, and each then gets the same fixed rotation.
				if(hascrossbow){
					Vector3 aim = Camera.main.WorldToScreenPoint(transform.position) - Input.mousePosition;
					rightpivot.transform.LookAt(rightpivot.transform.position + Vector3.Normalize(new Vector3(aim.x,aim.y,0f)));
					rightpivot.transform.Rotate(180f, 270f, 180f);
					//only change the right side?
					leftpivot.transform.LookAt(leftpivot.transform.position - Vector3.Normalize(new Vector3(aim.x,aim.y,0f)));
					leftpivot.transform.Rotate(180f, 270f, 180f);
				}
				if(attacking){
					if(!hascrossbow){
				// Arm swing uses time since the last jump (initialtime) at a different frequency
				// for each arm, so the arms move out of step; EulerAngles takes these values as
				// radians.
				float rightarmswing = 1f * Mathf.Sin((Time.time - initialtime)*20f);
						float leftarmswing = -1f * Mathf.Cos((Time.time - initialtime)*15f);
				RightArm.transform.localRotation = Quaternion.EulerAngles(0f, rightarmswing,0f);
				LeftArm.transform.localRotation = Quaternion.EulerAngles(0f, leftarmswing, 0f);
				if(!currentlytesting){
					currentlytesting = true;
					StartCoroutine(testattack());
				}
					}else{
						if(!currentlytesting){
							currentlytesting = true;
							StartCoroutine(Firething());
						}
					}
				}
				if((jumping) && (!attacking) && !(hascrossbow)){
					//these two only apply when arms aren't attacking
				//makes extra vibration for jump. feels nice!
					float rightarmswing = 1f * Mathf.Sin((Time.time - initialtime)*7f);
					float leftarmswing = -1f * Mathf.Cos((Time.time - initialtime)*5f);
					RightArm.transform.localRotation = Quaternion.EulerAngles(0f, rightarmswing,0f);
					LeftArm.transform.localRotation = Quaternion.EulerAngles(0f, leftarmswing, 0f);
				}
				if(moving){
					//legs, holy hell
				float legspeed = 1f;
				float legscale = 1f;
				// Flippers make the leg cycle 20% faster and 20% smaller.
				if(hasflipper){
					legspeed = 1.2f;
					legscale = 0.8f;
				}
				float rightlegswing = legscale * 0.5f * Mathf.Sin(Time.time*7*legspeed);
				float leftlegswing = legscale * 0.3f * Mathf.Cos(Time.time*7*legspeed); //sin and cos gives cool geome. path
				RightLeg.transform.localRotation = Quaternion.EulerAngles(0f, rightlegswing,0f);
				LeftLeg.transform.localRotation = Quaternion.EulerAngles(0f, leftlegswing, 0f);
					// Rolls the body about its local y in proportion to x speed, e.g. Vx 2 turns
					// 0.2 degrees a step, or 0.6 with flippers. Below the tilt limit the roll goes
					// on only while eulerAngles.z is still on the far side of 180 for the
					// direction of travel.
					if(Velocity.x != 0){
						float rollspeed = 1f;
						float tiltlimit = 60f;
						if(hasflipper){
							rollspeed = 3f;
							tiltlimit = 50f;
						}
						if(transform.rotation.eulerAngles.x < tiltlimit){
							//THE COODE JUST DOESN'T WORK IF YOU REMOVE ANYTHING. DON'T MODIFY THIS CODE
							bool keepturning = false;
							if(Velocity.x > 0){
								if(transform.rotation.eulerAngles.z > 180f){ //until it gets past the middle of the uh... rotation (180 degrees)
									keepturning = true;
								}
							}else{
								if(transform.rotation.eulerAngles.z < 180f){ //when facing left, the bottom will be left compared to the top. confusing i know.
									keepturning = true;
								}
							}
							if(keepturning){
								transform.Rotate(new Vector3(0f, rollspeed*Velocity.x/10f, 0f));
							}
						}else{
							transform.Rotate(new Vector3(0f, rollspeed*Velocity.x/10f, 0f));
						}
					}
					// A jump needs only the button and the 0.5 s lock; it replaces y speed with
					// 2.5 with flippers or 1.5 without, times harpoonfactor.
					if(!jumping && Input.GetAxis("Jump")>0){
						initialtime = Time.time;
						jumping = true;
						if(hasflipper){
							Velocity = new Vector3(Velocity.x, harpoonfactor*2.5f, Velocity.z);
						}else{
							Velocity = new Vector3(Velocity.x, harpoonfactor*1.5f, Velocity.z);
						}
						StartCoroutine(jump());
					}
					// The raw axis has no smoothing, so facing flips on the first frame of input.
					// The textures written here are the facing state that testattack and the
					// frozen spin read.
					float Hdir = Input.GetAxisRaw("Horizontal");
					if(Hdir != 0){
						if(Hdir >0){
							renderer.material.mainTexture = RBR;
							collider.renderer.material.mainTexture = RBRC;
							if(!this.hasflipper){
								RightLeg.renderer.material.mainTexture = RightBearRightLeg;
								LeftLeg.renderer.material.mainTexture = RightBearLeftLeg;
							}else{
								RightLeg.renderer.material.mainTexture = RightBearRightFlipper;
								LeftLeg.renderer.material.mainTexture = RightBearLeftFlipper;
							}
							RightArm.renderer.material.mainTexture = RightBearRightArm;
							LeftArm.renderer.material.mainTexture = RightBearLeftArm;
							Snorkel.renderer.material.mainTexture = rightsnorkel;
							// Facing right shows the left crossbow and harpoon arm, facing left
							// the right ones.
							if(hascrossbow){
								rightcb.renderer.enabled = false;
								leftcb.renderer.enabled = true;
								RightHarpoonArm.renderer.enabled = false;
								LeftHarpoonArm.renderer.enabled = true;
							}
						}else{
							renderer.material.mainTexture = RBL;
							collider.renderer.material.mainTexture = RBLC;
							if(!this.hasflipper){
								RightLeg.renderer.material.mainTexture = LeftBearRightLeg;
								LeftLeg.renderer.material.mainTexture = LeftBearLeftLeg;
							}else{
								RightLeg.renderer.material.mainTexture = LeftBearRightFlipper;
								LeftLeg.renderer.material.mainTexture = LeftBearLeftFlipper;
							}
							RightArm.renderer.material.mainTexture = LeftBearRightArm;
							LeftArm.renderer.material.mainTexture = LeftBearLeftArm;
							Snorkel.renderer.material.mainTexture = leftsnorkel;
							if(hascrossbow){
								rightcb.renderer.enabled = true;
								leftcb.renderer.enabled = false;
								RightHarpoonArm.renderer.enabled = true;
								LeftHarpoonArm.renderer.enabled = false;
							}
						}
						// X is fliped because we are checking the direction
						// it seems wrong not that it isn't, but it is correct
						bool blocked = false;
						// Horizontal probe at two heights, -size and 0 (the loop stops before
						// reaching +size). Each probe sits on the left half-circle of radius size,
						// e.g. offset -0.5 gives rimoffset 0.
						for(float offset = -size; offset < size; offset += size){
							if(!blocked){
								float rimoffset = -Mathf.Sqrt(Mathf.Pow(size,2)-Mathf.Pow(offset,2));
								// The test velocity adds a full Hdir, never smaller than the push
								// applied below.
								Vector3 nextvel = Velocity + Time.fixedDeltaTime*Acceleration + new Vector3(Hdir, 0f, 0f);
								Vector3 nextpos = transform.position + Time.fixedDeltaTime*nextvel; //horiz. component collision
								// Rays start at z -1 and point +z into the backdrop. firstcol
								// tests the next position and secondcol the current one.
								bool firstcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
									new Ray(nextpos + new Vector3(rimoffset, offset,-1f), new Vector3(0f,0f,1f)));
								bool secondcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
									new Ray(transform.position + new Vector3(rimoffset, offset,-1f), new Vector3(0f,0f,1f)));
								// Speed is capped before adding, so one step can overshoot: e.g.
								// Vx 1.8 without flippers or crossbow becomes 2.3.
								if(!firstcol && !secondcol){
									if(hasflipper){
										if(Hdir > 0){
											if(Velocity.x < 4f){
												Velocity = Velocity + new Vector3(harpoonfactor*Hdir, 0f, 0f);
											}
										}else{
											if(Velocity.x > -4f){
												Velocity = Velocity + new Vector3(harpoonfactor*Hdir, 0f, 0f);
											}
										}
									}else{
										if(Hdir > 0){
											if(Velocity.x < 2f){ //This makes you not accelerate too fast. Cool.
												Velocity = Velocity + new Vector3(harpoonfactor*Hdir/2f, 0f, 0f);
											}
										}else{
											if(Velocity.x > -2f){
												Velocity = Velocity + new Vector3(harpoonfactor*Hdir/2f, 0f, 0f);
											}
										}
									}
								}else{
									blocked = true;
									// Clear now but blocked next step: x speed is divided by 1 +
									// 0.1t until the next position is clear, e.g. Vx 2 first
									// clears at t 10 and keeps 1. If none of the 100 tries clears,
									// the last one (divisor 10.9) is kept.
									if(!secondcol){ //reduces speed until it fits
										for(float t = 0f; t < 100f; t++){
											nextvel = new Vector3(Velocity.x / (1f + .1f*t), Velocity.y, Velocity.z) + Time.fixedDeltaTime*Acceleration;
											nextpos = transform.position + Time.fixedDeltaTime * nextvel;
											if(!GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
												new Ray(nextpos + new Vector3(rimoffset, offset,-1f), new Vector3(0f,0f,1f)))){
												break;
											}
										}
										Velocity = nextvel; //return final (works)
									}else{
										// Already overlapping: x speed is reversed so the bear
										// moves back out.
										Velocity = new Vector3(-Velocity.x, Velocity.y, Velocity.z);
									}
								}
							}else{
								break;
							}
						}
					}
						if(Acceleration.y == 0){ //observe terrain and check for edge. if on edge, apply grav to check if edge is fake. then reverse the acc back to 0
							// Ground probes sit at x offsets -0.5 and 0 below the next position;
							// each one that finds no backdrop subtracts 1, so one step can lower y
							// acceleration by 2.
							for(float offset = -size; offset < size; offset += size){
								float rimoffset = -Mathf.Sqrt(Mathf.Pow(size,2)-Mathf.Pow(offset,2));
								Vector3 nextvel = Velocity + Time.fixedDeltaTime*Acceleration;
								Vector3 nextpos = transform.position + Time.fixedDeltaTime * nextvel;
								bool firstcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
									new Ray(nextpos + new Vector3(offset, rimoffset,-1f), new Vector3(0f,0f,1f)));
								if(!firstcol){
									Acceleration = Acceleration + new Vector3(0f,-1f,0f);
								}
							}
						}

					// x friction takes 5% per step, e.g. 2 falls to 1.9. Gravity is added only
					// while y speed is above -6, which caps the fall speed.
					Velocity = new Vector3(Velocity.x*.95f, Velocity.y, Velocity.z); //cool all speed in x gets reduced
					if(Velocity.y > -6f){ //update velocity
						Velocity = Velocity + Time.fixedDeltaTime*Acceleration;
					}
					transform.position = transform.position + Time.fixedDeltaTime*Velocity;
					angularvelocity = angularvelocity*0.8f;


////////////TOP COLLISION
					bool collided = false;
					// Top probes run only while moving up. Offsets step by 0.1 from 0 while below
					// size; each is tried on both sides, the first side chosen at random, and the
					// first hit sets collided, which ends the top, bottom and side checks for this
					// step.
					if(Velocity.y>0f){
						for(float offset = 0f; offset < size; offset += .1f){ 
							bool firstdone = false;
							float signedoffset = 0f;
							for(int t = 0; t < 2; t ++){
							if(!firstdone){
								if(Random.value>0.5f){
									signedoffset = -offset; //for actual squares.
								}else{
									signedoffset = offset; //for actual squares.
								}
							}else{
								signedoffset = -signedoffset;
							}
							firstdone = true;
						float rimoffset = Mathf.Sqrt(Mathf.Pow(size,2)-Mathf.Pow(signedoffset,2));
							if(!collided){
						Vector3 nextvel = Velocity + Time.fixedDeltaTime*Acceleration;
						Vector3 nextpos = transform.position + Time.fixedDeltaTime * nextvel;
						bool firstcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
							new Ray(nextpos + new Vector3(signedoffset, rimoffset,-1f), new Vector3(0f,0f,1f)));
						bool secondcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
							new Ray(transform.position + new Vector3(signedoffset, rimoffset,-1f), new Vector3(0f,0f,1f)));
						// If the current spot is clear, the whole velocity is divided by 1 + 0.05k
						// until the next spot is clear (divisor up to 5.95); if already
						// overlapping, x bounces back at half speed, y stops and gravity is
						// switched off until the edge check lowers it again.
						if(firstcol){
							collided = true;
							if(!secondcol){
								for(float k = 0f; k < 100f; k++){
									nextvel = (Velocity + Time.fixedDeltaTime*Acceleration) / (1f + .05f*k);
									nextpos = transform.position + Time.fixedDeltaTime * nextvel;
									if(!GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
										new Ray(nextpos + new Vector3(signedoffset, rimoffset,-1f), new Vector3(0f,0f,1f)))){
										break;
									}
								}
								Velocity = nextvel;
							}else{
								Velocity = new Vector3(-Velocity.x/2f, 0f, Velocity.z);
								Acceleration = new Vector3(Acceleration.x, 0f, Acceleration.z); //1 if you want it to roll forever
							}
							// Off-centre hits add a cubic push and spin: offset 0.4 subtracts 3.2
							// from x speed and 2.56 from angularvelocity, offset 0 adds nothing.
							// With x motion, y also changes by 3·rim³, e.g. rim 0.3 gives 0.081,
							// downward for top hits and upward for bottom ones, where rim is
							// negative.
							Velocity = Velocity - new Vector3(50f* Mathf.Pow(signedoffset,3), 0f, 0f); 
							angularvelocity = angularvelocity - 40f*Mathf.Pow(signedoffset, 3); //add some nasty rotation
							if(Velocity.x !=0){
								Velocity = Velocity - new Vector3(0f, 3*Mathf.Pow(rimoffset,3), 0f);
							}
							}
						}
						}
						}
					}
////////////BOTTOM COLLISION
						for(float offset = 0f; offset < size; offset += .1f){
						bool firstdone = false;
						float signedoffset = 0f;
						for(int t = 0; t < 2; t ++){
							if(!firstdone){
								if(Random.value>0.5f){
									signedoffset = -offset; //for actual squares.
								}else{
									signedoffset = offset; //for actual squares.
								}
							}else{
								signedoffset = -signedoffset;
							}
							firstdone = true;
						float rimoffset = -Mathf.Sqrt(Mathf.Pow(size,2)-Mathf.Pow(signedoffset,2));
							if(!collided){
						Vector3 nextvel = Velocity + Time.fixedDeltaTime*Acceleration;
						Vector3 nextpos = transform.position + Time.fixedDeltaTime * nextvel;
						bool firstcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
							new Ray(nextpos + new Vector3(signedoffset, rimoffset,-1f), new Vector3(0f,0f,1f)));
						bool secondcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
							new Ray(transform.position + new Vector3(signedoffset, rimoffset,-1f), new Vector3(0f,0f,1f)));
						if(firstcol){
							collided = true;
							if(!secondcol){
								for(float k = 0f; k < 100f; k++){
									nextvel = (Velocity + Time.fixedDeltaTime*Acceleration) / (1f + .05f*k);
									nextpos = transform.position + Time.fixedDeltaTime * nextvel;
									if(!GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
										new Ray(nextpos + new Vector3(signedoffset, rimoffset,-1f), new Vector3(0f,0f,1f)))){
										break;
									}
								}
								Velocity = nextvel;
							}else{
								Velocity = new Vector3(-Velocity.x/2f, 0f, Velocity.z);
								Acceleration = new Vector3(Acceleration.x, 0f, Acceleration.z); //1 if you want it to roll forever
							}
							Velocity = Velocity - new Vector3(50f* Mathf.Pow(signedoffset,3), 0f, 0f); 
							angularvelocity = angularvelocity - 40f*Mathf.Pow(signedoffset, 3); //add some nasty rotation
							if(Velocity.x !=0){
								Velocity = Velocity - new Vector3(0f, 3*Mathf.Pow(rimoffset,3), 0f);
							}
						}
						}
						}
						}
////////////SIDE COLLISION
									for(float offset = 0f; offset < size; offset += .1f){
									bool firstdone = false;
									float signedoffset = 0f;
									for(int t = 0; t < 2; t ++){
										if(!firstdone){
											if(Random.value>0.5f){
												signedoffset = -offset; //for actual squares.
											}else{
												signedoffset = offset; //for actual squares.
											}
										}else{
											signedoffset = -signedoffset;
										}
										firstdone = true;
										float rimoffset = -Mathf.Sqrt(Mathf.Pow(size,2)-Mathf.Pow(signedoffset,2));
							if(!collided){
								Vector3 nextvel = Velocity + Time.fixedDeltaTime*Acceleration;
								Vector3 nextpos = transform.position + Time.fixedDeltaTime * nextvel;
								bool firstcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
									new Ray(nextpos + new Vector3(rimoffset, signedoffset,-1f), new Vector3(0f,0f,1f)));
								bool secondcol = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
									new Ray(transform.position + new Vector3(rimoffset, signedoffset,-1f), new Vector3(0f,0f,1f)));
								if(firstcol){
									collided=true;
									if(!secondcol){
										for(float k = 0f; k < 100f; k++){
											nextvel = (Velocity + Time.fixedDeltaTime*Acceleration) / (1f + .05f*k);
											nextpos = transform.position + Time.fixedDeltaTime * nextvel;
											if(!GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(
												new Ray(nextpos + new Vector3(rimoffset, signedoffset,-1f), new Vector3(0f,0f,1f)))){
												break;
											}
										}
										Velocity = nextvel;
									}else{
										Velocity = new Vector3(-Velocity.x/2f, 0f, Velocity.z);
										Acceleration = new Vector3(Acceleration.x, 0f, Acceleration.z); //1 if you want it to roll forever
									}
									// Here rim drives the x push: rim -0.3 gives 50·0.027 = 1.35
									// added to x speed.
									Velocity = Velocity - new Vector3(50f* Mathf.Pow(rimoffset,3), 0f, 0f); 
									angularvelocity = angularvelocity - 40f*Mathf.Pow(rimoffset, 3); //add some nasty rotation
									if(Velocity.x !=0){
										Velocity = Velocity - new Vector3(0f, 3*Mathf.Pow(signedoffset,3), 0f);
									}
								}
							}
							}
							}
					}
				}
			}else if(gunked){
				// Gunk wobble: swings about y by up to 10 degrees per step, following a sine of
				// time since Gunk started.
				transform.Rotate(new Vector3(0f, 10f*Mathf.Sin((Time.time - gunkstart) * 20f), 0f));
			}else{
				// Frozen during a door transition: a slow 0.15 degree per step spin, its sign set
				// by facing.
				if(renderer.material.mainTexture == RBR){ //looking and going in the right direction.
					transform.Rotate(new Vector3(0f, -0.15f, 0f));
				}else{
					transform.Rotate(new Vector3(0f, 0.15f, 0f));
				}
			}
			// Follow camera for modes 0, 21 and 24; in mode 21 it moves to 22 once the bear passes
			// x 0, which starts the scripted door run.
			if(CameraWatch){
		if(cameramode == 0 || cameramode == 21 || cameramode == 24){
					if(cameramode == 21){
						if(transform.position.x < 0f){
							cameramode = 22;
						}
					}
			// Pitch sways up to 5 degrees either way over time.
			float camerasway = Mathf.Sin(Time.time/1.5f);
				Camera.main.transform.rotation = Quaternion.Euler(new Vector3(camerasway*5f, 0, 0));
				///the bad thing about this is that the camera doesn't know when bear switches worlds
				Vector2 screenpos = Camera.main.WorldToScreenPoint(transform.position);
				// Normalised screen position, 0 to 1 on each axis.
				screenpos = new Vector2(screenpos.x/Screen.width, screenpos.y/Screen.height);
		// Leaving the middle 40% on an axis starts following and raises slerpy by 0.1 for each
		// axis out of range, so the pull grows the longer the bear stays off-centre.
		if(screenpos.y < 0.3f){
			slerptoball = true;
			slerpy = slerpy + 0.1f;
			}else if(screenpos.y > 0.7f){
				slerptoball = true;
				slerpy = slerpy + 0.1f;
			}
		if(screenpos.x < 0.3f){
			slerptoball = true;
			slerpy = slerpy + 0.1f;
		}else if(screenpos.x > 0.7f){
			slerptoball = true;
			slerpy = slerpy + 0.1f;
		}
		// Back inside the central 2% box: following stops and the gain resets.
		if(screenpos.y < 0.51f && screenpos.y > 0.49f && screenpos.x < 0.51f && screenpos.x > 0.49f){
			slerptoball = false;
			slerpy = 1f;
		}
				// Moves 2% of the xy gap times slerpy, e.g. slerpy 2 closes 4% per step; z is left
				// as it is.
				if(slerptoball){
					Camera.main.transform.position = Camera.main.transform.position +0.02f*
						slerpy*new Vector3(transform.position.x - Camera.main.transform.position.x,
				                           transform.position.y - Camera.main.transform.position.y, 0f);
				}
		 }
		}
		}
	}
}
