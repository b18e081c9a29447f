// The plainest stand-in for the game's scene file, which Unity would load (engine scenes are not
// written here): every object the scripts look up, by the name, tag, layer and parent they use,
// and every public field they read, wired. Art is blank: each texture is a placeholder named
// after its field; only the floors (blue where solid) and the "Collider" planes (red) carry pixels.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
	/// <summary>
	/// The one tag every enemy carries, set by Foe and on the baby radfish prefab.
	/// </summary>
	const string Enemy = "MyCongratulationsNooneLikesYouAnymore";
	/// <summary>
	/// Euler composes the y, x and z turns, so local +y goes to +z under the 90° x turn and then to
	/// -z under the 180° y turn; a flat plane child then faces the camera, which sits at z -10.
	/// </summary>
	static readonly Quaternion Facing = Quaternion.Euler(90f, 180f, 0f);
	/// <summary>
	/// Placeholder art by name, shared so that one name always yields one object. Build replaces it
	/// first, so every rebuild makes fresh placeholders; Piece and Arts must not run before that.
	/// </summary>
	static Dictionary<string, Object> arts;

	// Builds the level; registered as what Application.LoadLevel reloads.
	public static void Build()
	{
		// These keys get one-pixel red textures before anything asks for art, so Hitplane can look
		// them up by key; a piece named after one of them would also come out red.
		arts = new Dictionary<string, Object> { ["RBRC"] = Red("RBRC"), ["RBLC"] = Red("RBLC"), ["Collider"] = Red("Collider") };

		GameObject pivot = new GameObject("Pivot");
		pivot.transform.position = new Vector3(-99.61613f, 3.34202f, -9.744089f);
		// Every world hangs under Slolder, which hangs under Pivot, so turning the Pivot turns all
		// the worlds together.
		GameObject slolder = Empty("Slolder", pivot.transform, 0f, 0f);
		slolder.AddComponent<ColourFader>();
		Transform main = Empty("MainWorld", slolder.transform, 0f, 0f).transform;
		Transform tree = Empty("TreeWorld", slolder.transform, 0f, 0f).transform;
		tree.position = new Vector3(0f, 31.31f, 0f);
		Transform cave = Empty("CaveWorld", slolder.transform, 0f, 0f).transform;
		Transform house = Empty("HouseWorld", slolder.transform, 0f, 0f).transform;
		Transform ditch = Empty("DitchWorld", slolder.transform, 0f, 0f).transform;
		Transform tower = Empty("TowerWorld", slolder.transform, 0f, 0f).transform;

		// Floors: solid below each top, with a wall 2 wide at each end. Each texture starts so that
		// a pixel edge lies just (0.02) under the floor's top.
		Backdrop(main, -100f, 26f, 5.47f - 20.02f, (x, y) => x > -93f && x < -83f ? y < -1.76f : y < 5.47f || (x > -9f && x < 0f && y > 23.49f && y < 23.99f));
		Backdrop(tree, -10f, 28f, 18.55f - 10.02f, (x, y) => y < 18.55f);
		Backdrop(cave, -44f, -6f, 3.36f - 10.02f, (x, y) => y < 3.36f);
		Backdrop(house, -68f, -32f, 2.30f - 10.02f, (x, y) => y < 2.30f);
		Backdrop(ditch, -92f, -56f, -4.97f - 10.02f, (x, y) => y < -4.97f);
		// The tower has one ledge, left of x -28, from 14.94 to 15.44.
		Backdrop(tower, -52f, 20f, 5.47f - 10.02f, (x, y) => y < 5.47f || (x < -28f && y > 14.94f && y < 15.44f));

		GameObject flux = new GameObject("Flux") { tag = "Flux" };
		// Arts fills the placeholder textures and clips before the rest of the fields are wired by
		// hand.
		CollisionDetection master = Arts(flux.AddComponent<CollisionDetection>());
		master.musicplayer = flux.AddComponent<AudioSource>();
		master.smallhit = Prefab(Empty("smallhit", null, 0f, 0f));
		master.smallhit.AddComponent<AudioSource>();
		master.Terriblefate = Prefab(Piece("Terriblefate", null, 0f, 0f));
		master.Terriblefate.AddComponent<TextMesh>();
		master.Wizard = Prefab(Model("Wizard", null, 0f, 0f));
		// Children are placed in world coordinates, so with the Wizard prefab at the origin this
		// Sleeve sits 0.5 right of it and 0.2 above.
		Piece("Sleeve", master.Wizard.transform, 0.5f, 0.2f);
		// Heart holds the GUITexture component, not the object.
		master.Heart = Prefab(new GameObject("Heart")).AddComponent<GUITexture>();
		master.death = Prefab(Piece("death", null, 0f, 0f));
		master.Pivot = pivot;
		master.Slolder = slolder;
		master.scapegoat = flux;

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(-30f, 5.97f, -10f);
		GameObject cameras = new GameObject("CollisionCameras");
		cameras.AddComponent<CollisionCameras>().CollisionCamsOn = false;
		Empty("Camera1", cameras.transform, 0f, 0f).AddComponent<Camera>();
		Empty("Camera2", cameras.transform, 0f, 0f).AddComponent<Camera>();

		GameObject deathparticles = Prefab(Piece("Deathparticles", null, 0f, 0f));
		GameObject death = Prefab(Piece("Death", null, 0f, 0f));
		GameObject dust = Prefab(Piece("Dust", null, 0f, 0f));
		dust.AddComponent<Dust>();
		// Shot, SinerProjectile and Gunk get an Acceleration of -6 on y; the rest get none.
		// Fireball and Chaser carry -4, the number the tower's Wizard is given, and Gunk carries
		// -2, that of the house's Radfish.
		GameObject shot = Shot("Shot", 1, -6f);
		GameObject fireball = Shot("Fireball", -4, 0f);
		GameObject darkorb = Shot("DarkOrb", 1, 0f);
		darkorb.GetComponent<Projectiles>().secondary = fireball;
		GameObject rudeammo = Shot("RudeAmmo", 1, 0f);
		Empty("Hitbox", rudeammo.transform, 0f, 0f);

		// The overworld's enemies.
		Spitter spitter = Foe<Spitter>("Spitter", main, -20f, 4.5f, 1, out GameObject bar);
		spitter.healthbar = bar;
		spitter.projectile = Shot("Tongue", 1, 0f);
		spitter.leftestallowed = -1;
		spitter.rightestallowed = 1;
		// Placed 0.2 above the Spitter and parented to it, so it moves with it.
		Piece("Viscera Eyes", spitter.transform, -20f, 4.7f);
		Swarnile(main, -52f, 8f, dust, deathparticles);
		Fleance fleance = Foe<Fleance>("Fleance", main, -75f, 7f, 1, out bar);
		fleance.healthbar = bar;
		fleance.projectile = shot;
		// Child finds the red plane that Foe added, so these lookups work only after Foe has run.
		fleance.Collider = Child(fleance, "Collider");
		fleance.Deathparticles = deathparticles;
		GameObject sinerprojectile = Shot("SinerProjectile", 1, -6f);
		// The same projectile prefab serves this Siner and the crab prefab made for Sinistar
		// below.
		Siner(main, 5f, 7.5f, sinerprojectile, deathparticles);
		Stalactite stalactite = Foe<Stalactite>("Stalac Might", main, -12f, 11f, 1, out bar);
		stalactite.healthbar = bar;
		stalactite.Deathparticles = deathparticles;

		// The bosses, each in its world, with that world's two doors.
		Smashy smashy = Foe<Smashy>("Smashy", tree, 20f, 19.554f, 0, out bar);
		smashy.healthbar = bar;
		smashy.collider = Child(smashy, "Collider");
		smashy.Stalag = Prefab(Piece("Stalag", null, 0f, 0f));
		// Arts returns the script, so Deathparticles is set on the Stalactite that the Stalag
		// prefab now carries.
		Arts(smashy.Stalag.AddComponent<Stalactite>()).Deathparticles = deathparticles;
		smashy.gameObject.AddComponent<AudioSource>();
		smashy.Death = death;
		Door(tree, 1, 0.7f, 18.55f);
		Door(tree, 2, 12.5f, 18.55f);

		Skate skate = Foe<Skate>("Skate", cave, -20f, 4.8f, -1, out bar);
		skate.healthbar = bar;
		skate.collider = Child(skate, "Collider");
		skate.projectile = shot;
		skate.gameObject.AddComponent<AudioSource>();
		skate.Death = death;
		Piece("Left Arm", skate.transform, -20.8f, 5f);
		Piece("Left Leg", skate.transform, -20.4f, 4.2f);
		Piece("Right Arm", skate.transform, -19.2f, 5f);
		Piece("Right Leg", skate.transform, -19.6f, 4.2f);
		// The Flip shoulders swap places: RightShoulderFlip is at the left shoulder's x, -20.6,
		// and LeftShoulderflip is at the right shoulder's x, -19.4.
		Empty("RightShoulder", skate.transform, -19.4f, 5.3f);
		Empty("LeftShoulder", skate.transform, -20.6f, 5.3f);
		Empty("RightShoulderFlip", skate.transform, -20.6f, 5.3f);
		Empty("LeftShoulderflip", skate.transform, -19.4f, 5.3f);
		Door(cave, 6, -33.18f, 3.36f);
		Door(cave, 7, -22.7f, 3.36f);

		Radfish radfish = Foe<Radfish>("Radfish", house, -40f, 7f, -2, out bar);
		radfish.healthbar = bar;
		radfish.leftlight = Empty("leftlight", radfish.transform, -41f, 6.5f);
		radfish.rightlight = Empty("rightlight", radfish.transform, -39f, 6.5f);
		radfish.babyfish = Prefab(Model("BabyRadFish", null, 0f, 0f));
		radfish.babyfish.tag = Enemy;
		Arts(radfish.babyfish.AddComponent<BabyRadfish>());
		radfish.gunk = Shot("Gunk", -2, -6f);
		radfish.gameObject.AddComponent<AudioSource>();
		radfish.Death = death;
		Door(house, 11, -59.4f, 2.30f);
		Door(house, 12, -47.4f, 2.30f);

		Sinistar sinistar = Foe<Sinistar>("Sinistar", ditch, -64.5f, -1f, -3, out bar);
		sinistar.healthbar = bar;
		// Siner with no world builds a loose copy at the origin, which Prefab then turns into the
		// crab template.
		sinistar.crab = Prefab(Siner(null, 0f, 0f, sinerprojectile, deathparticles));
		sinistar.projectile = shot;
		sinistar.actionpoint = Empty("actionpoint", sinistar.transform, -64.5f, -1.5f);
		sinistar.gameObject.AddComponent<AudioSource>();
		sinistar.Death = death;
		Door(ditch, 16, -83.5f, -4.97f);
		Door(ditch, 17, -71.7f, -4.97f);

		Wizard wizard = Foe<Wizard>("Wizard", tower, -32.76478f, 14.79365f, -4, out bar);
		wizard.healthbar = bar;
		wizard.arm = Piece("Sleeve", wizard.transform, -32.3f, 15f);
		wizard.actionpoint = Empty("actionpoint", wizard.transform, -32f, 15.3f);
		wizard.Fireshit = fireball;
		wizard.Blackorb = darkorb;
		wizard.potato = Shot("Potato", 1, 0f);
		wizard.swarnile = Prefab(Swarnile(null, 0f, 0f, dust, deathparticles));
		wizard.vortex = Prefab(Piece("Vortex", null, 0f, 0f));
		wizard.vortex.AddComponent<Vortex>();
		wizard.Chaser = Shot("Chaser", -4, 0f);
		wizard.Death = death;
		Door(tower, 22, -6.94f, 5.47f);
		Door(tower, 23, -25.9f, 5.47f);

		// Each boss world is turned edge-on about its entry; the Pivot's turn brings it back.
		tree.RotateAround(new Vector3(-5f, 0f, 0f), Vector3.up, -90f);
		cave.RotateAround(new Vector3(-40.27f, 0f, 0f), Vector3.up, -90f);
		house.RotateAround(new Vector3(-64.971291f, 0f, 0f), Vector3.up, -90f);
		ditch.RotateAround(new Vector3(-89.23445f, 0f, 0f), Vector3.up, -90f);
		tower.RotateAround(new Vector3(17.436290f, 0f, 0f), Vector3.up, -90f);

		GameObject doom = new GameObject("Doom") { tag = "Doom" };
		doom.transform.position = new Vector3(-110f, 10f, 0f);
		// Doom has a renderer, switched off, so it starts unseen.
		doom.AddComponent<Renderer>().enabled = false;
		Arts(doom.AddComponent<Doom>());
		// One bubble emitter per spot; the first is at the bear's and the camera's starting point.
		foreach (Vector2 spot in new[] { new Vector2(-30f, 5.97f), new Vector2(-4.57f, 25.49f), new Vector2(-42f, 8.36f), new Vector2(-64.89f, 6.97f), new Vector2(-87.86f, -0.26f), new Vector2(16.45f, 6.97f) })
			Empty("Bubbles", null, spot.x, spot.y).AddComponent<ParticleSystem>().gameObject.tag = "Bubbles";
		GameObject worldtext = Piece("Worldtext", null, -30f, 9f);
		worldtext.tag = "Worldtext";
		worldtext.AddComponent<TextMesh>();

		// The bear's art is named RBR, not Bear.
		GameObject bear = Model("Bear", null, -30f, 5.97f, "RBR");
		bear.tag = "RudeMcBear";
		FallingObject body = Arts(bear.AddComponent<FallingObject>());
		body.CameraWatch = true;
		// The bear's hit plane uses the red RBRC texture seeded in Build.
		Hitplane(bear, "RBRC", 1f);
		foreach (string limb in new[] { "2ndamendment", "1stligament", "RightLeg", "LeftLeg", "Snorkel" })
			Piece(limb, bear.transform, -30f, 5.97f);
		// Each side has a pivot 0.3 from the bear's centre, a hidden cb piece on that pivot, and
		// an AP point another 0.4 out; the left side mirrors the right.
		body.rightcb = Piece("rightcb", Empty("RightPivot", bear.transform, -29.7f, 5.97f).transform, -29.7f, 5.97f);
		body.rightcb.renderer.enabled = false;
		body.rightAP = Empty("rightAP", body.rightcb.transform, -29.3f, 5.97f);
		body.leftcb = Piece("leftcb", Empty("LeftPivot", bear.transform, -30.3f, 5.97f).transform, -30.3f, 5.97f);
		body.leftcb.renderer.enabled = false;
		body.leftAP = Empty("leftAP", body.leftcb.transform, -30.7f, 5.97f);
		// Offsets from the bear's centre: Clawspot1 is 0.7 to the left, and Clawspot3 is 0.7
		// above, at (-30, 6.67).
		Vector2[] claws = { new Vector2(-0.7f, 0f), new Vector2(0.7f, 0f), new Vector2(0f, 0.7f), new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f) };
		for (int i = 0; i < claws.Length; i++) Empty("Clawspot" + (i + 1), bear.transform, -30f + claws[i].x, 5.97f + claws[i].y);
		body.RightHarpoonArm = Piece("RightHarpoonArm", bear.transform, -29.7f, 5.97f);
		body.RightHarpoonArm.renderer.enabled = false;
		body.LeftHarpoonArm = Piece("LeftHarpoonArm", bear.transform, -30.3f, 5.97f);
		body.LeftHarpoonArm.renderer.enabled = false;
		body.Projectile = rudeammo;
		body.Chest = Prefab(Piece("Chest", null, 0f, 0f));
		Chest chest = Arts(body.Chest.AddComponent<Chest>());
		chest.bladdyarpoon = Prefab(Piece("Harpoon", null, 0f, 0f));
		chest.flippers = Prefab(Piece("Flippers", null, 0f, 0f));
		chest.shield = Prefab(Piece("Armour", null, 0f, 0f));
		chest.torpedo = Prefab(Piece("Torpedo", null, 0f, 0f));
		// Art goes by name, so this snorkel shares its placeholder with the bear's Snorkel limb.
		chest.snorkel = Prefab(Piece("Snorkel", null, 0f, 0f));
		chest.GETtext = Prefab(Piece("GETtext", null, 0f, 0f));
		chest.GETtext.AddComponent<TextMesh>();
		body.Smashy = smashy.gameObject;
		body.Skate = skate.gameObject;
		body.Radfish = radfish.gameObject;
		body.Sinistar = sinistar.gameObject;
		body.Wizard = wizard.gameObject;
	}

	static GameObject Swarnile(Transform world, float x, float y, GameObject dust, GameObject deathparticles)
	{
		// With a null world the Swarnile is built loose at (x, y); the Wizard's prefab is made
		// this way at the origin.
		Swarnile swarnile = Foe<Swarnile>("Swarnile", world, x, y, 1, out GameObject bar);
		swarnile.healthbar = bar;
		swarnile.Dust = dust;
		swarnile.Deathparticles = deathparticles;
		swarnile.Collider = Child(swarnile, "Collider");
		// Along x, Mouth is 0.6 ahead of the centre, Tail is 0.6 behind and SwarnSpawn is 0.8
		// behind.
		Empty("Mouth", swarnile.transform, x + 0.6f, y);
		Empty("Tail", swarnile.transform, x - 0.6f, y);
		Empty("SwarnSpawn", swarnile.transform, x - 0.8f, y);
		return swarnile.gameObject;
	}

	static GameObject Siner(Transform world, float x, float y, GameObject projectile, GameObject deathparticles)
	{
		Siner siner = Foe<Siner>("Siner", world, x, y, 1, out GameObject bar);
		siner.healthbar = bar;
		siner.projectile = projectile;
		siner.Deathparticles = deathparticles;
		return siner.gameObject;
	}

	// An enemy: a tagged model with its script, a red "Collider" plane and a "Healthbar" child.
	static T Foe<T>(string name, Transform world, float x, float y, int home, out GameObject bar) where T : MonoBehaviour, new()
	{
		GameObject foe = Model(name, world, x, y);
		foe.tag = Enemy;
		// The four named bosses get a 2-unit plane; every other name, the Wizard included, gets 1.
		// Names are matched exactly.
		Hitplane(foe, "Collider", name == "Smashy" || name == "Skate" || name == "Radfish" || name == "Sinistar" ? 2f : 1f);
		// The bar sits 0.4 above the foe, and every bar shares the HP5 placeholder.
		bar = Piece("Healthbar", foe.transform, x, y + 0.4f, "HP5");
		bar.tag = "Healthbar";
		Arts(bar.AddComponent<HealthBar>()).world = home;
		// Arts runs on both the bar's script and the foe's, filling their texture and clip fields
		// before the caller wires the rest.
		return Arts(foe.AddComponent<T>());
	}

	static void Door(Transform world, int number, float x, float floor)
	{
		// Every door shares the door5 placeholder and stands 1 above its floor's top.
		GameObject door = Piece("BossDoor", world, x, floor + 1f, "door5");
		door.tag = "BossDoor";
		Arts(door.AddComponent<BossDoor>()).number = number;
	}

	// A shot prefab: its world, and gravity for those that drop.
	static GameObject Shot(string name, int world, float gravity)
	{
		GameObject shot = Prefab(Piece(name, null, 0f, 0f));
		Projectiles p = shot.AddComponent<Projectiles>();
		p.world = world;
		p.Acceleration = new Vector3(0f, gravity, 0f);
		return shot;
	}

	// A world's backdrop: a blank renderer holding the "Floor", a layer-10 plane whose texture
	// (4 pixels a unit, up to about y 30) is blue where the world is solid.
	static void Backdrop(Transform world, float left, float right, float bottom, Func<float, float, bool> solid)
	{
		// The blank Backdrop sits at the middle of the span, at the texture's bottom.
		GameObject backdrop = Piece("Backdrop", world, (left + right) / 2f, bottom);
		// Two extra units on each side make the walls: any pixel outside left to right is blue
		// whatever solid says.
		float x0 = left - 2f, x1 = right + 2f;
		// Sizes are in pixels, 4 to a unit. The tree, -10 to 28, spans x0 -12 to x1 30, which is
		// 168 pixels; its bottom of 8.53 gives ceil(21.47 × 4) = 86 rows, so its top is 8.53 +
		// 21.5 = 30.03.
		Texture2D tex = new Texture2D((int)((x1 - x0) * 4f), (int)Math.Ceiling((30f - bottom) * 4f)) { name = "Floor" };
		float top = bottom + tex.height / 4f;
		for (int i = 0; i < tex.width; i++)
			for (int j = 0; j < tex.height; j++)
			{
				// Each pixel is tested at its centre.
				float x = x0 + (i + 0.5f) / 4f, y = bottom + (j + 0.5f) / 4f;
				if (x < left || x > right || solid(x, y)) tex.SetPixel(i, j, Color.blue);
			}
		GameObject floor = Empty("Floor", backdrop.transform, (x0 + x1) / 2f, (bottom + top) / 2f);
		floor.layer = 10;
		floor.AddComponent<MeshCollider>();
		floor.AddComponent<Renderer>().material.mainTexture = tex;
		// A -90° x turn lays the plane's local z along world +y and turns its face toward -z, so
		// its z scale sets the height. Dividing by 10 sizes it to the span if the mesh is 10 units
		// across.
		floor.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
		floor.transform.localScale = new Vector3((x1 - x0) / 10f, 1f, (top - bottom) / 10f);
	}

	// The red plane that CheckActiveCollision finds, size by size units, facing the camera.
	static void Hitplane(GameObject owner, string art, float size)
	{
		// The plane sits at the owner's x, y and, through Empty, takes the owner's turn, which
		// Model sets to Facing.
		GameObject plane = Empty("Collider", owner.transform, owner.transform.position.x, owner.transform.position.y);
		plane.layer = 12;
		plane.transform.localScale = new Vector3(size / 10f, 1f, size / 10f);
		plane.AddComponent<MeshCollider>();
		// art must be a key seeded in Build; any other key makes the dictionary lookup throw.
		plane.AddComponent<Renderer>().material.mainTexture = (Texture)arts[art];
	}

	static Texture2D Red(string name)
	{
		Texture2D red = new Texture2D(1, 1) { name = name };
		red.SetPixel(0, 0, Color.red);
		return red;
	}

	// A model faces the camera as the bear does, so that its "Collider" plane does too.
	static GameObject Model(string name, Transform parent, float x, float y, string art = null)
	{
		GameObject g = Piece(name, parent, x, y, art);
		g.transform.rotation = Facing;
		return g;
	}

	static GameObject Piece(string name, Transform parent, float x, float y, string art = null)
	{
		GameObject g = Empty(name, parent, x, y);
		// Art goes by name, so pieces with the same name or art share one placeholder, as all HP5
		// bars and both Sleeves do.
		g.AddComponent<Renderer>().material.mainTexture = (Texture)Art(art ?? name, () => new Texture());
		return g;
	}

	// Children keep their parent's turn, at world (x, y).
	static GameObject Empty(string name, Transform parent, float x, float y)
	{
		GameObject g = new GameObject(name);
		// The parent is set first, then an identity local turn, then the world position, so (x, y)
		// lands where asked whatever the parent's transform; z is always 0.
		g.transform.parent = parent;
		g.transform.localRotation = Quaternion.identity;
		g.transform.position = new Vector3(x, y, 0f);
		return g;
	}

	static GameObject Prefab(GameObject g) { return Engine.Prefab(g); }

	static GameObject Child(Component owner, string name)
	{
		// Only direct children are searched; the first match wins, and null comes back if no child
		// has that name.
		foreach (Transform child in owner.transform) if (child.name == name) return child.gameObject;
		return null;
	}

	// Each public texture or clip field gets the placeholder named after it.
	static T Arts<T>(T script) where T : Component
	{
		// GetFields returns only public fields, and the types must match exactly, so a field
		// declared as Texture2D is left alone.
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(Texture)) f.SetValue(script, Art(f.Name, () => new Texture()));
			else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, Art(f.Name, () => new AudioClip()));
		return script;
	}

	static Object Art(string name, Func<Object> make)
	{
		// The first request makes and names the object; later requests with the same name return
		// it and ignore make.
		if (!arts.TryGetValue(name, out Object art)) { art = make(); art.name = name; arts[name] = art; }
		return art;
	}
}
