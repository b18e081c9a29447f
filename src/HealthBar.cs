/*
 * Picks one of six textures to show a health value and makes the bar trail its owner. Start
 * records the original parent as owner before re-parenting, and FixedUpdate eases toward an offset
 * from that owner.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	public UnityEngine.Texture HP5;
	public UnityEngine.Texture HP4;
	public UnityEngine.Texture HP3;
	public UnityEngine.Texture HP2;
	public UnityEngine.Texture HP1;
	public UnityEngine.Texture HP0;

	private GameObject Master;
	private float speed = 0.36f;

	public float xposition;

	public int world = 1;

	public float yposition = 0.4f;

	// Use this for initialization
	void Start () {
	// Must be read before the re-parenting below, or the owner would be lost.
	Master = transform.parent.gameObject;
	foreach(GameObject pl in GameObject.FindGameObjectsWithTag("Flux")){
		transform.parent = pl.GetComponent<CollisionDetection>().Pivot.transform;
		}
	if (world != 1) renderer.enabled = false;
	}

	public string masteroutput(){
		return Master.name;
	}

	public void HPDown(int newhp)
	{
		// Values outside 0 to 5 leave the current texture unchanged.
		if (newhp == 5) renderer.material.mainTexture = HP5;
		else if (newhp == 4) renderer.material.mainTexture = HP4;
		else if (newhp == 3) renderer.material.mainTexture = HP3;
		else if (newhp == 2) renderer.material.mainTexture = HP2;
		else if (newhp == 1) renderer.material.mainTexture = HP1;
		else if (newhp == 0) renderer.material.mainTexture = HP0;
	}
	
	void FixedUpdate () {
		// Closes 36% of the gap each step and keeps its own z: with a 1-unit gap the bar moves
		// 0.36, then about 0.23.
		if (Master) transform.position = transform.position + (new Vector3(Master.transform.position.x + xposition,Master.transform.position.y + yposition,transform.position.z) - transform.position) * speed;
	}
}
