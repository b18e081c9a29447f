/*
 * Plays a door animation by swapping this object's texture down through door4 to door0, holding
 * for 0.8 s, then back up through door1 to door5. Each of the ten frame changes plays a positional
 * sound through the Flux object's CollisionDetection. godoor is a coroutine, so callers must run
 * it with StartCoroutine, and Start must already have found Flux.
 */
using UnityEngine;
using System.Collections;

public class BossDoor : MonoBehaviour {

	private GameObject Flux;
	
	public int number;
	
	public Texture door5;
	public Texture door4;
	public Texture door3;
	public Texture door2;
	public Texture door1;
	public Texture door0;
	
	/// <summary>
	/// Delay between frames; the full sequence takes 8 × 0.25 + 0.8 = 2.8 seconds.
	/// </summary>
	float doortime = 0.25f;
	
	void Start () {
		// There is no break here, so the last object tagged Flux is the one kept.
		foreach (GameObject otherthing in GameObject.FindGameObjectsWithTag ("Flux")) {
				Flux = otherthing;
				}
	}
	public IEnumerator godoor() {
		renderer.material.mainTexture = door4;
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door3;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door2;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door1;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door0;
		yield return new WaitForSeconds(0.8f);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door1;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door2;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door3;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door4;
		yield return new WaitForSeconds (doortime);
		Flux.GetComponent<CollisionDetection>().PlaySound (transform.position);
		renderer.material.mainTexture = door5;
	}
}
