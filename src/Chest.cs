/*
 * Runs a treasure chest that rises 1.69776 units from its spawn point, then opens once the object
 * tagged RudeMcBear comes within 0.5 units in the xy plane. On opening, it spawns the prefab
 * chosen by surprise and lifts it. A coroutine then shows a GETtext label and passes surprise to
 * FallingObject.Awardobject. It then either plays the ending text for the torpedo or removes the
 * chest and calls Returntooverworld.
 */
using UnityEngine;
using System.Collections;

public class Chest : MonoBehaviour {
	public int surprise;
	/* controls what the item is. Possibitities:
	   0: Snorkel
	   -1: Harpoon
	   -2: Flippers
	   -3: Armour
	   -4: Torpedo, ends the game
	 */
	private float desiredy;
	
	//prefabs and textures
	public Texture chestopen;
	public GameObject bladdyarpoon;//harpoon
	public GameObject flippers;//flippers
	public GameObject shield;
	public GameObject torpedo;
	public GameObject snorkel;//snorkel
	
	//Where mcboy is
	private GameObject RudeBear;
	private GameObject Fluxy;
	public GameObject GETtext;
	
	void Start () {
		print ("You'd better do this");
		desiredy = transform.position.y + 1.69776f;
		
		foreach (GameObject Target in GameObject.FindGameObjectsWithTag ("RudeMcBear")) RudeBear = Target;
		foreach (GameObject Target in GameObject.FindGameObjectsWithTag ("Flux")) Fluxy = Target;
		up = false;
		gotreasure = false;
		
	}
	
	private IEnumerator AwardTreasureAndContinue () {
		yield return new WaitForSeconds(1.5f);
		GameObject itemtext = Instantiate (GETtext,transform.position + new Vector3(-1.5f, 3, 0), Quaternion.identity) as GameObject;
		bool finalitem = false;
		string itemname = string.Empty;
		if (surprise == 0) itemname = "SNORKEL";
		else if (surprise == -1) itemname = "HARPOON";
		else if (surprise == -2) itemname = "FLIPPERS";
		else if (surprise == -3) itemname = "ARMOUR";
		else if (surprise == -4) {
			itemname = "TORPEDO";
			// Subtracting (3,-1.5,0) moves the torpedo label 3 units left and 1.5 units up.
			itemtext.transform.position -= new Vector3(3,-1.5f,0);
			finalitem = true;
		}
		itemtext.GetComponent<TextMesh>().text = itemname + " GET";
		yield return new WaitForSeconds(1.5f);
		RudeBear.GetComponent<FallingObject>().Awardobject (surprise);
		yield return new WaitForSeconds (1.5f);
		if (finalitem) {
			itemtext.GetComponent<TextMesh>().text = "CONGRATURATION";
			yield return new WaitForSeconds(1.5f);
			itemtext.GetComponent<TextMesh>().text = "A WINNER IS YOU";
			yield return new WaitForSeconds(1.5f);
			itemtext.GetComponent<TextMesh>().text = "POLITE BEAR WAKES UP. IT WAS ALL A DREAM. SCENE.";
		}
		else {
			Destroy(itemtext);
			Destroy(treasure);
			// Destroy is deferred to the end of the frame, so the Returntooverworld call below
			// still runs.
			Destroy (gameObject); //close the door
			Fluxy.GetComponent<CollisionDetection>().Returntooverworld ();
		}
	}
	
	/// <summary>
	/// up becomes true when the rise ends, and gotreasure becomes true when the chest opens; Start
	/// resets both to false.
	/// </summary>
	bool up;
	bool gotreasure;
	GameObject treasure;
	void FixedUpdate () {
		if (gotreasure)
			treasure.transform.position += new Vector3(0,desiredy - treasure.transform.position.y,0)*0.1f;
		else if (!up) {
			//move towards first desired y
			transform.position += new Vector3(0,desiredy - transform.position.y,0)*0.1f;
			// Each step closes 10% of the remaining gap, so the 1.69776 gap falls below 0.2 after
			// 21 steps (1.69776 × 0.9^21 ≈ 0.19).
			if (desiredy - transform.position.y < 0.2f)
				up = true;
		}
		else { //polite bear in range
			if (Mathf.Sqrt(Mathf.Pow(RudeBear.transform.position.x - transform.position.x, 2) + Mathf.Pow(RudeBear.transform.position.y - transform.position.y, 2)) < 0.5f) {
				renderer.material.mainTexture = chestopen;
				// Unlisted surprise values fall back to the snorkel prefab, and in the coroutine
				// their label reads just " GET".
				GameObject item = snorkel;
				if (surprise == 0) item = snorkel;
				else if (surprise == -1) item = bladdyarpoon;
				else if (surprise == -2) item = flippers;
				else if (surprise == -3) item = shield;
				else if (surprise == -4) item = torpedo;
					
				treasure = Instantiate (item, transform.position, transform.rotation) as GameObject; //create the item
				// Setting this in the same step that opens the chest keeps the open, spawn and
				// coroutine start from repeating.
				gotreasure = true;
				desiredy = transform.position.y + 1.5f;
				StartCoroutine (AwardTreasureAndContinue());
			}
		}
	}
}
