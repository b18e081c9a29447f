/*
 * Fades the colours of objects under several world containers toward a target colour, and switches
 * which world is shown. Start finds the containers among this object's direct children by name and
 * hides worlds 0 to -4, leaving world 1 visible. EnableWorld and DisableWorld toggle renderers,
 * health bars and effects by world number. EnableWorld gives a fixed target colour for each world
 * but 1, while world 1 resumes cycling through ColourArray. FixedUpdate eases eligible
 * grandchildren toward intendedcolour and, once they are close, starts Changetoiteration to pick
 * the next cycle colour.
 */
using UnityEngine;
using System.Collections;

public class ColourFader : MonoBehaviour {
	private bool colourswitching;
	private bool iterate;
	/// <summary>
	/// Index into ColourArray of the current cycle colour; it starts at 0, so the first advance
	/// picks yellow.
	/// </summary>
	private int iterator;
	private Color intendedcolour = Color.white;
	/// <summary>
	/// Fraction of the remaining colour difference applied on each fixed step.
	/// </summary>
	private float colourspeed = 0.01f;
	private GameObject MainWorld;
	private GameObject TreeWorld;
	private GameObject CaveWorld;
	private GameObject HouseWorld;
	private GameObject DitchWorld;
	private GameObject TowerWorld;
	private bool gameover;
	/// <summary>
	/// While true, Changetoiteration leaves the colour alone; EnableWorld sets it for every world
	/// and clears it again for world 1.
	/// </summary>
	private bool switchedtoaworld;
	private Color[] ColourArray = {Color.red, Color.yellow, Color.green, Color.cyan, Color.blue, Color.magenta};
	/// <summary>
	/// Lets only one timed advance be pending, since FixedUpdate may start Changetoiteration many
	/// times per step once colours converge.
	/// </summary>
	private bool dontiteratetwice;
	private int i;
	
	private void Start () {
		// Starts the colour cycle after a three-second wait.
		StartCoroutine(Changetoiteration(3f));
		foreach(Transform j in transform) {
			if(j.name == "MainWorld") {
				MainWorld = j.gameObject;
			}
			if(j.name == "TreeWorld") {
				TreeWorld = j.gameObject;
			}
			if(j.name == "CaveWorld") {
				CaveWorld = j.gameObject;
			}
			
			if(j.name == "HouseWorld") {
				HouseWorld = j.gameObject;
			}
			
			if(j.name == "DitchWorld") {
				DitchWorld = j.gameObject;
			}
			
			if(j.name == "TowerWorld") {
				TowerWorld = j.gameObject;
			}
		}
		// Hides worlds 0, -1, -2, -3 and -4, so only world 1 starts visible.
		for (int i = 0; i > -5; i--) {DisableWorld(i);}
	}
	public void EnableWorld(int worldno) {
		// Shows only the health bars whose world matches worldno.
		foreach(GameObject healthbar in GameObject.FindGameObjectsWithTag("Healthbar")) {
				if ((healthbar.GetComponent<HealthBar>().world)==worldno) {
					print("Enabling " + healthbar.GetComponent<HealthBar>().masteroutput() + "'s HP bar.");
					healthbar.renderer.enabled=true;
				}
			}
		iterate=false;
		switchedtoaworld=true;
		if (worldno == 0) {
		foreach(Transform child in TreeWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = true;
				intendedcolour = Color.green;
				colourswitching = true;
			}
		}
		}
		else if (worldno == 1) {
			// Clearing switchedtoaworld here lets Changetoiteration resume the colour cycle.
			foreach(Transform child in MainWorld.transform) {
				if(child.renderer) {
					child.renderer.enabled = true;
					iterate = true;
					switchedtoaworld=false;
				}
			}
			foreach(GameObject bubbles in GameObject.FindGameObjectsWithTag("Bubbles")) {
					bubbles.GetComponent<ParticleSystem>().enableEmission = true;
				}
			foreach(GameObject text in GameObject.FindGameObjectsWithTag("Worldtext")) {
					text.renderer.enabled = true;
				}
			
		}
		else if (worldno == -1) {
			foreach(Transform child in CaveWorld.transform) {
			if(child.renderer) {
				// The Skate child is given relimb each time the cave world is shown.
				if(child.name == "Skate") {
					child.GetComponent<Skate>().relimb();
					print("Relimbing Skate");
				}
				child.renderer.enabled = true;
				intendedcolour = Color.gray;
				colourswitching = true;
			}
		}
			}
		else if (worldno == -2) {
			foreach(Transform child in HouseWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = true;
				intendedcolour = Color.cyan;
				colourswitching = true;
			}
		}
			}
		else if (worldno == -3) {
			foreach(Transform child in DitchWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = true;
				intendedcolour = Color.magenta;
				colourswitching = true;
			}
		}
			}
		else if (worldno == -4) {
			foreach(Transform child in TowerWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = true;
				intendedcolour = Color.red;
				colourswitching = true;
			}
		}
			
			}
			
	}
	
	public void DisableWorld(int worldno) {
		foreach(GameObject healthbar in GameObject.FindGameObjectsWithTag("Healthbar")) {
				if (healthbar.GetComponent<HealthBar>().world==worldno) {
					healthbar.renderer.enabled=false;
					
				}
			}
		if (worldno == 0) {
		foreach(Transform child in TreeWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = false;
			}
		}
		}
		else if (worldno == 1) {
			foreach(GameObject text in GameObject.FindGameObjectsWithTag("Worldtext")) {
					text.renderer.enabled = false;
				}
			foreach(GameObject bubbles in GameObject.FindGameObjectsWithTag("Bubbles")) {
					bubbles.GetComponent<ParticleSystem>().enableEmission = false;
				}
			foreach(Transform child in MainWorld.transform) {
				if(child.renderer) {
					child.renderer.enabled = false;
				}
			}
		}
		else if (worldno == -1) {
			foreach(Transform child in CaveWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = false;
			}
		}
			}
		else if (worldno == -2) {
			foreach(Transform child in HouseWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = false;
			}
		}
			}
		else if (worldno == -3) {
			foreach(Transform child in DitchWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = false;
			}
		}
			}
		else if (worldno == -4) {
			foreach(Transform child in TowerWorld.transform) {
			if(child.renderer) {
				child.renderer.enabled = false;
			}
		}
			}
		}
	

	/// <summary>
	/// The gameover flag stops Changetoiteration from picking further cycle colours, so the fade to
	/// black holds.
	/// </summary>
	public void GameOver() {
		gameover = true;
		iterate = false;
		colourswitching=true;
		intendedcolour = Color.black;
	}
	IEnumerator Waitfor3secondsthenswitch() {yield return new WaitForSeconds(3.0f);		if(gameover == false){
			print ("Switching");
		   intendedcolour = new Color32(100, 0, 0, 0);
			colourswitching = true;
		}
		else {
			intendedcolour = Color.black;
		}
		
	}
	void Changetobloodred() {
		intendedcolour = new Color32(100, 0, 0, 0);
			colourswitching = true;
			iterate = false;
	}
	IEnumerator Changetoiteration(float time) {
		// A second call made while one is waiting skips the whole body.
		if(dontiteratetwice==false) {
				dontiteratetwice=true;
				yield return new WaitForSeconds(time);
				if(gameover == false && switchedtoaworld == false) {
			      iterator++;
			      // Wraps the index, so after magenta at 5 it becomes 6 and resets to red at 0.
			      if (iterator>= ColourArray.Length) {iterator = 0;}
			     
			     intendedcolour = ColourArray[iterator];
				    colourswitching = true;
				    iterate=true;
				}
				// Cleared after the wait whether or not a new colour was picked.
				dontiteratetwice = false;
		}
		
	}

	private void FixedUpdate () {
		if (colourswitching == true) {
				foreach(Transform colour_to_change in transform) {
					foreach(Transform child in colour_to_change) {
						// Only grandchildren on the Default layer are faded, skipping objects
						// named Background or Holder and materials without a _Color property.
						if(LayerMask.LayerToName(child.gameObject.layer) == "Default" && child.gameObject.name != "Background" && child.gameObject.name != "Holder" && child.renderer.material.HasProperty("_Color")) {
							float r_diff = intendedcolour.r - child.renderer.material.color.r;
							float g_diff = intendedcolour.g - child.renderer.material.color.g;
							float b_diff = intendedcolour.b - child.renderer.material.color.b;
							// Each channel moves 1% of the way to the target per step, so a
							// channel going from 0 to 1 reads 0.01, then 0.0199, and needs about
							// 552 steps to get within 1/256. Alpha is set to 0.
							child.renderer.material.color = new Color(child.renderer.material.color.r + (r_diff*colourspeed),child.renderer.material.color.g + (g_diff*colourspeed),child.renderer.material.color.b + (b_diff*colourspeed),0);
							// The check uses the differences from before this step; once all are
							// under one 8-bit level, the colour snaps exactly to the target.
							if ( Mathf.Abs(r_diff)*256 < 1 && Mathf.Abs(g_diff)*256 < 1 && Mathf.Abs(b_diff)*256 < 1) {
								child.renderer.material.color = intendedcolour;
								StartCoroutine(Changetoiteration(1f));
							}
						}
					}
				}
			}
		}
}
