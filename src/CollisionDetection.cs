/*
 * Runs one player scene as a MonoBehaviour. It swaps music tracks for bosses and wins, draws
 * hearts, armour and an air bar from GUITexture copies, and turns the world in or out by rotating
 * a pivot. It also plays a timed game-over scene and tests rays against texture pixels on two
 * layers. Start must run first, because it finds the RudeMcBear object and builds the HUD that
 * every other method touches. The public calls only set shared flags and fields (world,
 * switchingworld, rotateback, gogowizard); FixedUpdate reads them each physics step and carries
 * out the motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollisionDetection : MonoBehaviour {

	public AudioClip initialsong; 
	public AudioClip boss1;
	public AudioClip boss2;
	public AudioClip preboss;
	public AudioClip pretower;
	public AudioClip atmos2;
	public AudioClip atmos3;
	public AudioSource musicplayer;
	public GameObject smallhit;
	public GameObject Pivot;
	public GameObject Terriblefate;
	public GameObject Wizard;
	public GameObject scapegoat;
	public GameObject Slolder;
	public GameObject Deaththing;
	public Texture HalfHeart;
	public Texture Fullheart;
	public Texture FullArmour;
	public Texture HalfArmour;
	public GUITexture Heart;
	public Texture BubbleBarT;
	public Texture BubbleBarSliderT;
	private GUITexture BubbleBar;
	private GUITexture BubbleBarSlider;
	private GUITexture[] HeartArray;
	private GUITexture[] ArmourArray;
	public GameObject death;
	private float heartsize = 80f;
	/// <summary>
	/// Seconds of air from a full bar; the fill fraction is 1 - (Time.time - lastbubbletime) /
	/// timeuntildie.
	/// </summary>
	private float timeuntildie = 120f;
	private bool gogowizard = false;
	private GameObject RudeBear;
	private GameObject endcreditwizzy;
	private float lastbubbletime = 0f;
	private int bossesbeaten = 0;
	private bool rotateback = false;
	private bool rotatetofinale = false;
	private bool GameOverisalreadygogoing = false;
	private GameObject wizardhand;
	private bool wizzyhand = false;
	private bool worldisrotating = false;
	/// <summary>
	/// While true, AccessWorld ignores requests; FixedUpdate clears it when a rotation finishes.
	/// </summary>
	public bool switchingworld = false;
	private bool snorkelacknowledged = false;
	private int quicktemp = 0;
	
	/// <summary>
	/// 1 is the overworld; AccessWorld stores the negated world number, so world 3 gives -3.
	/// </summary>
	public int world = 1;
	/// <summary>
	/// RudeBear's position when a world was entered, used as the turn centre and as the return
	/// point.
	/// </summary>
	private Vector3 storedrotator = new Vector3(0f, 0f, 0f);

	public void bosswinmusic()
	{
		// The first two wins queue atmos2 after the 7 s pretower clip; the third and later wins
		// queue atmos3.
		bossesbeaten += 1;
		musicplayer.GetComponent<AudioSource>().clip = pretower;
		musicplayer.Play();
		if(bossesbeaten <= 2)
		{
			StartCoroutine(changesongaftertime(7f, atmos2));
		}
		else
		{
			StartCoroutine(changesongaftertime(7f, atmos3));
		}
	}

	private IEnumerator changesongaftertime(float time, AudioClip song)
	{
		yield return new WaitForSeconds(time);
		musicplayer.GetComponent<AudioSource>().clip = song;
		musicplayer.Play();
	}
	
	public void bossmusic(int cameramode)
	{
		// Camera modes 3, 8, 13 and 18 play boss1 and 24 plays boss2; any other value leaves the
		// current track playing.
		if (cameramode == 3)
		{
			musicplayer.GetComponent<AudioSource>().clip = boss1;
			musicplayer.Play();
		}
		else if (cameramode == 8)
		{
			musicplayer.GetComponent<AudioSource>().clip = boss1;
			musicplayer.Play();
		}
		else if (cameramode == 13)
		{
			musicplayer.GetComponent<AudioSource>().clip = boss1;
			musicplayer.Play();
		}
		else if (cameramode == 18)
		{
			musicplayer.GetComponent<AudioSource>().clip = boss1;
			musicplayer.Play();
		}
		else if (cameramode == 24)
		{
			musicplayer.GetComponent<AudioSource>().clip = boss2;
			musicplayer.Play();
		}
	}
	
	public void PlaySound(Vector3 pos)
	{
		// Spawns the hit effect at pos and destroys it after half a second.
		GameObject sound = Instantiate(smallhit, pos, Quaternion.identity) as GameObject;
		Destroy (sound, 0.5f);
	}
	// Use this for initialization
	void Start () {
		timeuntildie = 120f;
		lastbubbletime = Time.time;
		gogowizard = false;
		rotateback = false;
		rotatetofinale = false;
		GameOverisalreadygogoing = false;
		wizzyhand = false;
		worldisrotating = false;
		switchingworld = false;
		snorkelacknowledged = false;
		musicplayer.GetComponent<AudioSource>().clip = initialsong;
		musicplayer.Play();

		// Keeps the first object tagged RudeMcBear; the other methods dereference RudeBear, so one
		// must exist when the scene starts.
		foreach (GameObject Mover in GameObject.FindGameObjectsWithTag("RudeMcBear"))
		{
			RudeBear = Mover;
			break;
		}

		// Sizes scale with screen height; at 1080 px, initialsize is 54, the bar is 324 wide, its
		// gutter is 13.5 and the slider is 36 tall.
		float initialsize = Screen.height / 20f;
		float barwidth = initialsize * 576f / 96f;
		float gutterwidth = barwidth * 24f / 576f;
		float barheight = initialsize * 64f / 96f;

		BubbleBar = Instantiate(Heart) as GUITexture;
		BubbleBar.texture = BubbleBarT;
		BubbleBar.name = "BB";
		BubbleBar.pixelInset = new Rect(0, 0, barwidth, initialsize);
		// GUITexture positions are viewport fractions while the inset is in pixels, so the pixel
		// width is divided by Screen.width to right-align the bar at a 1% margin.
		BubbleBar.transform.position = new Vector3(0.99f - barwidth/Screen.width, 0.99f - initialsize/Screen.height, 0f);

		BubbleBarSlider = Instantiate(Heart) as GUITexture;
		BubbleBarSlider.texture = BubbleBarSliderT;
		BubbleBarSlider.name = "BBS";
		BubbleBarSlider.pixelInset = new Rect(0, 0, gutterwidth, barheight);
		// Set z to 1 so the slider draws over the bar, and raise it by initialsize*40/276 pixels,
		// converted to a viewport fraction.
		BubbleBarSlider.transform.position = new Vector3(0.99f - barwidth/Screen.width, 0.99f - initialsize/Screen.height + initialsize * 40f / 276f/Screen.height, 1f);

		// Three hearts, each holding two HP when there is no armour, so 6 HP fills them.
		HeartArray = new GUITexture[3] {
			Instantiate(Heart) as GUITexture,
			Instantiate(Heart) as GUITexture,
			Instantiate(Heart) as GUITexture
		};
		
		ArmourArray = new GUITexture[3] {
			Instantiate(Heart) as GUITexture,
			Instantiate(Heart) as GUITexture,
			Instantiate(Heart) as GUITexture
		};
		
		for (int i = 0; i < HeartArray.Length; i++) {
			HeartArray[i].pixelInset = new Rect(0, 0, heartsize, heartsize);
			HeartArray[i].guiTexture.texture = Fullheart;
			// Hearts sit left to right, heartsize pixels apart; each armour icon shares its
			// heart's spot at z 1 and stays hidden until FirstGetArmour.
			HeartArray[i].transform.position = new Vector3(0.01f + i*1f * heartsize/Screen.width, 0.99f - heartsize/Screen.height, 0f);
			
			ArmourArray[i].pixelInset = new Rect(0, 0, heartsize, heartsize);
			ArmourArray[i].guiTexture.texture = FullArmour;
			ArmourArray[i].transform.position = new Vector3(0.01f + i*1f * heartsize/Screen.width, 0.99f - heartsize/Screen.height, 1f);
			ArmourArray[i].guiTexture.enabled = false;
			
		}
	}

	public void Returntooverworld()
	{
		// Read before world is overwritten; from the world -3 map, RudeBear is set down 3 right
		// and 1 up from the stored point.
		bool menumapactive = (world == -3);

		// World -4 does not return; it is moved to -5 and no rotation starts.
		if (world != -4)
		{
			world = 1;
			RudeBear.GetComponent<FallingObject>().cameramode = 0;
			Slolder.GetComponent<ColourFader>().EnableWorld(1);
			switchingworld = true;
			// FixedUpdate sees rotateback and turns the pivot back to the rest pose.
			rotateback = true;
			RudeBear.transform.position = storedrotator;
			Camera.main.transform.position = storedrotator + new Vector3(0f, 0f, -10f);
			if(menumapactive)
			{
				RudeBear.transform.position += new Vector3(3f, 1f, 0f);
			}
		}
		else
		{
			world = -5;
		
		}
	}
	
	public void GoGoGameOver()
	{
		// FixedUpdate calls this on every step once air runs out, so the flag makes the sequence
		// run only once.
		if(!GameOverisalreadygogoing)
		{
			GameOverisalreadygogoing = true;
			// Every object with this tag is swapped for a death effect at its position.
			foreach(GameObject baddy in GameObject.FindGameObjectsWithTag("MyCongratulationsNooneLikesYouAnymore"))
			{
				Instantiate(death, baddy.transform.position, death.transform.rotation);
				Destroy(baddy);
			}
			
			foreach (Transform child in this.transform)
			{
				if (child.name == "Healthbar")
					Destroy (child.gameObject);
			}
			Slolder.GetComponent<ColourFader>().GameOver();
			StartCoroutine(WizardGameOver());
		}
	}
	
	private IEnumerator WizardGameOver()
	{
		yield return new WaitForSeconds(0.2f);
		// Spawns the wizard 3 right and 7 below RudeBear; only direct children are searched for
		// the Sleeve.
		endcreditwizzy = Instantiate(this.Wizard, RudeBear.transform.position + new Vector3(3f, -7f, 0f), this.Wizard.transform.rotation) as GameObject;
		foreach (Transform child in endcreditwizzy.transform)
		{
			if (child.name == "Sleeve")
			{
				wizardhand = child.gameObject;
				break;
			}
		}
		// From here FixedUpdate eases the wizard's height toward RudeBear, and after wizzyhand it
		// turns the sleeve.
		gogowizard = true;

		yield return new WaitForSeconds(4.0f);
		wizzyhand = true;
		print ("Gogogo");
		yield return new WaitForSeconds(1.0f);


		GameObject farewell = Instantiate(Terriblefate, (RudeBear.transform.position + new Vector3(-6f, 2f, 0f)), Terriblefate.transform.rotation) as GameObject;
		yield return new WaitForSeconds(5f);
		farewell.transform.position -= new Vector3(2f, 0f, 0f);
		TextMesh farewelltext = farewell.GetComponent<TextMesh>();
		farewelltext.text = "You have proven yourself though. And you may join my ranks.";
		yield return new WaitForSeconds(5f);
		farewell.transform.position += new Vector3(1.5f, 0f, 0f);
		farewelltext.text = "The denizens of this world will know and fear you.";
		yield return new WaitForSeconds(5f);
		farewell.transform.position += new Vector3(4f, 0f, 0f);
		farewelltext.text = "And they shall call you.." ;
		yield return new WaitForSeconds(4f);
		Destroy (farewell);
		// Counting the waits, the scene reloads about 24.2 s after the call, which resets every
		// field.
		Application.LoadLevel(Application.loadedLevel);
	}

	public void FirstGetArmour(int initialhp)
	{
		// Shows every heart and armour icon at full, because the armoured branch of ChangeHearts
		// only hides or halves icons.
		for (int i = 0; i < HeartArray.Length; i++) {
			ArmourArray[i].guiTexture.enabled = true;
			ArmourArray[i].guiTexture.texture = FullArmour;
			HeartArray[i].guiTexture.enabled = true;
			HeartArray[i].guiTexture.texture = Fullheart;
		}
		ChangeHearts(initialhp, true);
	}

	public void ChangeHearts(int newHP, bool hasarmour)
	{
		// Zero HP hides every icon, with or without armour.
		if (newHP == 0)
		{
			for (int loop = HeartArray.Length - 1; loop >= 0; loop--) {			
				HeartArray[loop].guiTexture.enabled = false;
				ArmourArray[loop].guiTexture.enabled = false;
			}
		}
		else if (!hasarmour)
		{
			for (int loop = HeartArray.Length - 1; loop >= 0; loop--) {
				// The integer division already floors; heart loop shows when (newHP-1)/2 >= loop.
				// For newHP 3, heart 2 hides, heart 1 turns half and the loop breaks, leaving
				// heart 0 as it was. For newHP 4, heart 2 hides and hearts 1 and 0 are full.
				if (Mathf.Floor ((newHP-1) / 2) >= loop)
				{
					HeartArray[loop].guiTexture.enabled = true;
					if(newHP % 2 != 0)
					{
						HeartArray[loop].guiTexture.texture = HalfHeart;
						break;
					}
					else
					{
						HeartArray[loop].guiTexture.texture = Fullheart;
					}
				}
				else{
					HeartArray[loop].guiTexture.enabled = false;
				}
			}
		}
		else
		{
			// The checks stack, so every threshold at or above newHP applies. For newHP 5, armour
			// 1, heart 2 and armour 2 hide and heart 1 turns half. Values of 12 or more change
			// nothing.
			if(newHP <=1) {ArmourArray[0].guiTexture.enabled = false;}
			if(newHP <=2) {HeartArray[0].guiTexture.texture = HalfHeart;}
			if(newHP <=3) {ArmourArray[0].guiTexture.texture = HalfArmour;}
			if(newHP <=4) {HeartArray[1].guiTexture.enabled = false;}
			if(newHP <=5) {ArmourArray[1].guiTexture.enabled = false;}
			if(newHP <=6) {HeartArray[1].guiTexture.texture = HalfHeart;}
			if(newHP <=7) {ArmourArray[1].guiTexture.texture = HalfArmour;}
			if(newHP <=8) {HeartArray[2].guiTexture.enabled = false;}
			if(newHP <=9) {ArmourArray[2].guiTexture.enabled = false;}
			if(newHP <=10) {HeartArray[2].guiTexture.texture = HalfHeart;}
			if(newHP <=11) {ArmourArray[2].guiTexture.texture = HalfArmour;}
		}
	
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButtonUp(0))
		{


		}
	}
	
	public bool CheckBackdropCollision(Ray castThis)
	{
		RaycastHit hit ;
		// Only layer 10 is tested; a hit counts when the texel under the ray has any blue and the
		// parent's renderer is enabled.
		LayerMask mask = (1 << 10);
		if (Physics.Raycast(castThis,out hit,  Mathf.Infinity, mask.value)) 
		{
			Renderer rend = hit.collider.renderer;
			MeshCollider meshCollider = hit.collider as MeshCollider;
			
			// textureCoord is only meaningful on a MeshCollider, so other colliders and untextured
			// objects count as no hit.
			if (rend == null || rend.sharedMaterial == null || rend.sharedMaterial.mainTexture == null || meshCollider == null)
				return false;
			
			Texture2D tex = rend.material.mainTexture as Texture2D;
			Vector2 pixelUV = hit.textureCoord;
			// UV is scaled to texels; uv (0.5, 0.25) on a 256x256 texture reads pixel (128, 64).
			pixelUV.x *= tex.width;
			pixelUV.y *= tex.height;
			
			Color col = tex.GetPixel((int)pixelUV.x, (int)pixelUV.y);
			if (!hit.collider.transform.parent.renderer.enabled)
			{
				return false;
			}
			return ( col.b > 0f ) ; 
		}
		return false;
	}
	
	public void AccessWorld(int worldno)
	{
		if (!switchingworld)
		{
			// Worlds 0 and 1 move only x; worlds 2 to 4 also set y, and z is always kept.
			if (worldno == 0)
			{
				RudeBear.transform.position = new Vector3(-5f, RudeBear.transform.position.y, RudeBear.transform.position.z);
			}
			else if (worldno == 1)
			{
				RudeBear.transform.position = new Vector3(-40.27f, RudeBear.transform.position.y, RudeBear.transform.position.z);
			}
			else if (worldno == 2)
			{
				RudeBear.transform.position = new Vector3(-64.971291f, 6.9401430f, RudeBear.transform.position.z);
			}
			else if (worldno == 3)
			{
				RudeBear.transform.position = new Vector3(-89.23445f, -0.2660046f, RudeBear.transform.position.z);
			}
			else if (worldno == 4)
			{
				RudeBear.transform.position = new Vector3(17.436290f, 5.971195f, RudeBear.transform.position.z);
			}
			switchingworld = true;
				
			world = -worldno;
			print ("Accessing world number " + worldno);
			// Saved after the teleport, so the turn and the later return both centre on the entry
			// point.
			storedrotator = RudeBear.transform.position;
			worldisrotating = true;
			Slolder.GetComponent<ColourFader>().EnableWorld(world);
		
			musicplayer.GetComponent<AudioSource>().clip = preboss;
			musicplayer.Play();
		}
		
	}
	private IEnumerator NoTurningBack()
	{
		yield return new WaitForSeconds(4f);
	}
	// FixedUpdate is called once per physics step
	void FixedUpdate () {

		quicktemp ++;
		if (quicktemp == 20)
		{
			quicktemp = 0;
		}

		foreach (GameObject bubble in GameObject.FindGameObjectsWithTag("Bubbles"))
		{
			if (Vector3.Distance(bubble.transform.position, RudeBear.transform.position) < 2f)
			{
				// Each bubble within 2 units moves lastbubbletime 6% of the way toward Time.time+1
				// per step. With lastbubbletime 10 and time 70, it rises by 3.66 to 13.66, so air
				// refills gradually.
				lastbubbletime += (Time.time + 1f - lastbubbletime)*0.06f;
			}
		}

		if (!RudeBear.GetComponent<FallingObject>().hassnorkel)
		{
			// With 120 s of air and 60 s since lastbubbletime, timeleft is 0.5; refills can push
			// it past 1, so it is clamped.
			float timeleft = 1-((Time.time - lastbubbletime))/timeuntildie;
			if (timeleft > 1f)
			{
				timeleft = 1f;
			}
			// The slider's leftmost x is the bar's left edge plus its gutter, which is 24/576 of
			// the bar width.
			float minx = BubbleBar.transform.position.x+(BubbleBar.pixelInset.width /Screen.width) * 24f / 576f;
			
			if ( timeleft > 0f)
			{
				// The track runs from minx to 0.99 less the right gutter and the slider width, and
				// timeleft scales the slider across it.
				BubbleBarSlider.transform.position = new Vector3( minx + timeleft *
				                                                 (0.99f
				 - minx
				  - BubbleBar.pixelInset.width * (24f / 576f) / Screen.width
				  - BubbleBarSlider.pixelInset.width / Screen.width
				  ), BubbleBarSlider.transform.position.y, 1f);
			}
			else
			{
				BubbleBarSlider.transform.position = new Vector3( minx, BubbleBarSlider.transform.position.y, 1f);
				GoGoGameOver();
			}

		}

		else if (!snorkelacknowledged)
		{
			float minx = BubbleBar.transform.position.x+(BubbleBar.pixelInset.width /Screen.width) * 24f / 576f;
			// Same full-air position as above; with a snorkel the slider eases 10% per step toward
			// it and snaps there once within 0.01.
			float destx = minx + (0.99f
			                      - minx
			                      - BubbleBar.pixelInset.width * (24f / 576f) / Screen.width
			                      - BubbleBarSlider.pixelInset.width / Screen.width
			   );
			BubbleBarSlider.transform.position += new Vector3((destx-BubbleBarSlider.transform.position.x)*0.1f, 0f, 0f);
			if (Mathf.Abs(destx - BubbleBarSlider.transform.position.x) <= 0.01f)
			{
				BubbleBarSlider.transform.position = new Vector3(destx, BubbleBarSlider.transform.position.y, BubbleBarSlider.transform.position.z);
				// Once set, neither air branch runs again, so the bar stays full and air no longer
				// drains.
				snorkelacknowledged = true;
			}

		}

		if (worldisrotating)
		{
			// Turns 0.5 degrees per physics step about RudeBear; passing 90 degrees takes about
			// 180 steps, after which the pivot snaps to 90 and world 1 is hidden.
			Pivot.transform.RotateAround(RudeBear.transform.position, Vector3.up, 0.5f);
			
			if(Pivot.transform.localRotation.eulerAngles.y > 90f)
			{
				Slolder.GetComponent<ColourFader>().DisableWorld(1);
				worldisrotating = false;
				Pivot.transform.localRotation = Quaternion.Euler(0f,90f,0f);
				switchingworld = false;
			}
		}
		else if (rotateback)
		{
			Pivot.transform.RotateAround(storedrotator, Vector3.up, -0.5f);
			// The turn back starts at 90 and steps by -0.5, so local y wraps from 0 to 359.5; the
			// test above 359 catches that first wrapped step.
			if(Pivot.transform.localRotation.eulerAngles.y > 359f)
			{
				// Hides worlds 0 to -4 and returns the pivot to its fixed rest transform.
				for (int i = 0; i > -5; i --)
				{
					Slolder.GetComponent<ColourFader>().DisableWorld(i);

				}

				rotateback = false;
				Pivot.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				Pivot.transform.localPosition = new Vector3(-99.61613f, 3.34202f, -9.744089f);
				switchingworld = false;
			}
		}
		else if (rotatetofinale)
		{
			Pivot.transform.RotateAround(RudeBear.transform.position, Vector3.left, -0.5f);
			if(Pivot.transform.localRotation.eulerAngles.y <90f)
			{
				for (int i = 0; i > -5; i --)
				{
					Slolder.GetComponent<ColourFader>().DisableWorld(i);
				}
				rotatetofinale = false;
				Pivot.transform.localRotation = Quaternion.Euler(0f,0f,0f);
				Pivot.transform.localPosition = new Vector3(-99.61613f, 3.34202f, -9.744089f);
				switchingworld = false;
				foreach(GameObject Wall in GameObject.FindGameObjectsWithTag("Doom"))
				{
					Wall.renderer.enabled = true;
					Wall.GetComponent<Doom>().active = 1;
				}
			}
		}
		if (gogowizard)
		{
			// The wizard closes 1% of the height gap to RudeBear each step and never fully
			// arrives.
			endcreditwizzy.transform.position += new Vector3(0f, (RudeBear.transform.position.y - endcreditwizzy.transform.position.y) * 0.01f, 0f);
			if (wizzyhand)
			{
				wizardhand.transform.Rotate(1f, 0f, 0f);
			}
		}

	}
	
	
	public GameObject CheckActiveCollision(Ray castThis)
	{
		RaycastHit hit ;
		// Only layer 12 is tested, and only a collider named Collider whose texel has any red
		// returns its parent; every other result returns scapegoat, so callers can compare against
		// it.
		LayerMask mask = (1 << 12);
		if (Physics.Raycast(castThis,out hit,  Mathf.Infinity, mask.value)) 
		{
			if(hit.collider.name == "Collider")
			{
				Renderer rend = hit.collider.renderer;
				MeshCollider meshCollider = hit.collider as MeshCollider;
				
				if (rend == null || rend.sharedMaterial == null || rend.sharedMaterial.mainTexture == null || meshCollider == null)
					return scapegoat;
				
				Texture2D tex = rend.material.mainTexture as Texture2D;
				Vector2 pixelUV = hit.textureCoord;
				pixelUV.x *= tex.width;
				pixelUV.y *= tex.height;
				
				Color col = tex.GetPixel((int)pixelUV.x, (int)pixelUV.y);
				if ( col.r > 0f )
				{
					return hit.collider.transform.parent.gameObject;
				}
				else
				{
					return scapegoat;
				}
			}
			else
			{
				return scapegoat;
			}
		}
		return scapegoat; 
	}
}
