/*
 * Runs a boss whose behaviour is driven by the integer state active, advanced once per physics
 * step. The cycle raises the arm, picks one of nine attacks at random, possibly teleporting to one
 * of eight fixed points, and fires it. It then lowers the arm and waits 1.5 seconds before raising
 * it again. Attacks create shots, a vortex, a chaser or a puppet swarnile, or swap places with the
 * bear, and each Projectiles shot gets this object as its launcher. Damage counts only while the
 * game master's world matches this fixed world, and a death from damage spawns the death effect
 * and reports the win to the bear.
 */
using System.Collections;
using UnityEngine;

public class Wizard : MonoBehaviour {

    /// <summary>
    /// Fixed at -4; ReduceHP ignores damage unless the game master reports this world.
    /// </summary>
    int world = -4;

    GameObject RudeBear;
    GameObject GameMaster;

    public GameObject healthbar;
    public GameObject Fireshit;
    public GameObject Blackorb;
    public GameObject glint;
    public GameObject potato;
    public GameObject swarnile;
    public GameObject vortex;
    public GameObject Chaser;

    public Texture bodyleft;
    public Texture bodyright;
    public Texture sleeveleft;
    public Texture sleeveright;

    public bool facingright;

    /// <summary>
    /// Eight points used both as teleport targets and as vortex spawn points.
    /// </summary>
    Vector3[] positionarray = new Vector3[] { new Vector3(-32.76478f, 14.79365f, 0), new Vector3(-32.33465f, 10.62156f, 0), new Vector3(-37.08103f, 10.35833f, 0), new Vector3(-48.17449f, 10.65263f, 0), new Vector3(-48.90899f, 14.97356f, 0), new Vector3(-46.22237f, 20.60915f, 0), new Vector3(-36.05049f, 19.61809f, 0), new Vector3(-28.62474f, 20.09169f, 0) };

    Vector3 Velocity = new Vector3(0, 0, 0);

    int hp = 30;

    /// <summary>
    /// 0 idle until set from outside, 1 raising the arm, 2 choosing, then one-step attack states,
    /// 21 lowering the arm, 22 starting the pause, 23 parked while the pause runs.
    /// </summary>
    public int active;
    public GameObject actionpoint;

    public GameObject arm;

    float timesinceactionstart;
    float initialtime;
    Vector3 initialposition;

    public GameObject Death;

    bool raisingwand;

    /// <summary>
    /// Rises by one with each swarnile attack.
    /// </summary>
    public int swarnilecount;

    /// <summary>
    /// Body and sleeve textures switch together so the arm matches the body's facing.
    /// </summary>
    private void faceleft()
    {
        renderer.material.mainTexture = bodyleft;
        arm.renderer.material.mainTexture = sleeveleft;
    }

    private void faceright()
    {
        renderer.material.mainTexture = bodyright;
        arm.renderer.material.mainTexture = sleeveright;
    }

    void Start()
    {
        active = 0;

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("RudeMcBear"))
        {
            RudeBear = p;
            break;
        }

        foreach (GameObject p in GameObject.FindGameObjectsWithTag("Flux"))
        {
            GameMaster = p;
            break;
        }

    }

    public void ReduceHP(int amount)
    {
        if (world == GameMaster.GetComponent<CollisionDetection>().world)
        {
            hp -= amount;
            print("Smashy HP: " + hp + "/15");
            // Integer division maps hp onto the bar: 30 / 6 = 5, while 29 / 6 = 4.
            healthbar.GetComponent<HealthBar>().HPDown(hp / 6);
            // Death needs hp below zero, which takes 31 points of damage from the starting 30.
            if (hp < 0)
            {
                Destroy(healthbar);
                Destroy(gameObject);
            }
        }
    }

    IEnumerator Waitamimboandgo()
    {
        yield return new WaitForSeconds(1.5f);
        active = 1;
    }

    void OnDestroy()
    {
        // Only a death by hits beats the boss: a game over or an unload destroys it too.
        if (hp < 0)
        {
            Instantiate(Death, transform.position, Death.transform.rotation);
            RudeBear.GetComponent<FallingObject>().BeatBoss(world);
        }
    }

    /// <summary>
    /// Hands a shot the wizard's world after half a second; the asteroid ring starts at world 0
    /// until then.
    /// </summary>
    IEnumerator waitandgo(GameObject fireshit)
    {
        yield return new WaitForSeconds(0.5f);
        fireshit.GetComponent<Projectiles>().world = world;
    }

    void FixedUpdate()
    {
        if (active == 1)
        {
            // Raises the arm one degree per step; these blocks are separate ifs, so the step that
            // reaches state 2 also picks and fires the attack.
            arm.transform.Rotate(0, 1, 0);
            Vector3 armrotation = arm.transform.localRotation.eulerAngles;
            // eulerAngles.y lies between 0 and 360, so after lowering past 0 the arm reads near
            // 359, and it climbs through 0 to 31 before this passes.
            if (armrotation.y > 30)
            {
                active++;
            }
        }
        if (active == 2)
        {
            // One draw picks the attack, with each band 10% except the vortex at 20% (0.3 to 0.5);
            // teleport is a separate coin flip, and the point is drawn whether or not it is used.
            float rand = UnityEngine.Random.value;
            bool teleport = UnityEngine.Random.value < 0.5f;
            Vector3 position = positionarray[UnityEngine.Random.Range(0, positionarray.Length)];
            if (rand < 0.1f)
            {
                active = 3; //fires a potato
            }
            else if (rand < 0.2f)
            {
                active = 24; //chasing
            }
            else if(rand < 0.3f)
            {
                active = 5; //lines of black in the sky
            }
            else if (rand < 0.5f)
            {
                active = 7; //spawns vortex
            }
            else if (rand < 0.6f)
            {
                active = 9; //switch places
            }
            else if (rand < 0.7f)
            {
                active = 27; //fires projectile
            }
            else if (rand < 0.8f)
            {
                active = 16; //spawns asteroids
            }
            else if(rand < 0.9f)
            {
                active = 11; //smokin purple death orb
            }
            else
            {
                active = 13; //spawn swarnile that circumnavigates
            }
            if (teleport)
            {
                transform.position = position; // get points from the array
            }
        }
        if (active == 3)
        {
            //fires projectile.
            Vector3 Velocity1 = 10 * Vector3.Normalize(RudeBear.transform.position - actionpoint.transform.position);
            // Aims from the action point at the bear's current position at speed 10, using the
            // fire shot's rotation.
            GameObject projectile1 = Instantiate(potato, actionpoint.transform.position, Fireshit.transform.rotation) as GameObject;
            projectile1.GetComponent<Projectiles>().Velocity = Velocity1;
            projectile1.GetComponent<Projectiles>().Launcher = gameObject;
            projectile1.GetComponent<Projectiles>().world = world;
            // State 21 is checked later in this step, so the arm also starts lowering right after
            // the potato shot.
            active = 21;
        }
        if (active == 5)
        {
            float y = 21.12303f;
            // Sweeps a row at fixed height across the arena in 0.8 steps, about 30 shots, each
            // moving at (3, -8).
            for (float x = -51.58829f; x < -27.67393f; x+=0.8f)
            {
                GameObject projectile3 = Instantiate(Fireshit, new Vector3(x, y, 0), Fireshit.transform.rotation) as GameObject;
                projectile3.GetComponent<Projectiles>().Velocity = new Vector3(3,-8,0);
                projectile3.GetComponent<Projectiles>().Launcher = gameObject;
                projectile3.GetComponent<Projectiles>().world = world;
                // Points the shot along its velocity, then adds a fixed extra turn, as the other
                // fire shots do.
                projectile3.transform.LookAt(projectile3.transform.position + projectile3.GetComponent<Projectiles>().Velocity);
                projectile3.transform.Rotate(90, 0, 90);
            }
            active = 21;
        }
        else if (active == 7)
        {
            //spawn vortex
            Instantiate(vortex, positionarray[UnityEngine.Random.Range(0, positionarray.Length)], vortex.transform.rotation);
            active = 21;
        }
        else if (active == 9)
        {
            //switch places
            Vector3 rudespot = RudeBear.transform.position;
            // The chained assignment first lifts the wizard by 0.2, and the bear gets that raised
            // spot; the wizard then takes the bear's saved old position.
            RudeBear.transform.position = transform.position += new Vector3(0, 0.2f,0);
            transform.position = rudespot;
            active = 21;
        }
        else if (active == 11)
        {
            //shit death orb
            Vector3 Velocity1 = 20 * Vector3.Normalize(RudeBear.transform.position - actionpoint.transform.position);
            // The orb flies at speed 20 toward the bear.
            GameObject orbofdoom = Instantiate(Blackorb, actionpoint.transform.position, Fireshit.transform.rotation) as GameObject;
            orbofdoom.GetComponent<Projectiles>().Velocity = Velocity1;
            orbofdoom.GetComponent<Projectiles>().Launcher = gameObject;
            orbofdoom.GetComponent<Projectiles>().world = world;
            active = 21;
        }
        else if (active == 13)
        {
            //swarnile dude
            GameObject swarnileDude = Instantiate(swarnile, transform.position + new Vector3(3, 3, 0), swarnile.transform.rotation) as GameObject;
            // Spawned 3 right and 3 up, marked as a puppet, given this world for itself and its
            // health bar, and sent off at (3, -3).
            swarnileDude.GetComponent<Swarnile>().puppet = true;
            swarnileDude.GetComponent<Swarnile>().world = world;
            swarnileDude.GetComponent<Swarnile>().healthbar.GetComponent<HealthBar>().world = world;
            swarnileDude.GetComponent<Swarnile>().Velocity = new Vector3(3, -3, 0);
            swarnilecount++;
            active = 21;
        }
        else if(active == 16)
        {
            //asteroids!
            float x = -5;
            // x runs from -5 to 5 in eleven steps, and sqrt(25 - x²) places a pair of shots above
            // and below the bear on a radius-5 circle, 22 in all; at x = ±5 the pair share one
            // spot. Velocity is 5 times the vector back to the centre, so each moves inward at
            // speed 25: x = 3 gives yoffset 4, a spawn at (+3, +4) and velocity (-15, -20).
            for (x = -5; x < 6; x++)
            {
                float yoffset = Mathf.Sqrt(25 - Mathf.Pow(x, 2));
                float otherside = -yoffset;
                Vector3 Velocity1 = 5 * new Vector3(-x, -yoffset, 0);
                Vector3 Velocity2 = 5 * new Vector3(-x, -otherside, 0);
                GameObject projectile3 = Instantiate(Fireshit, RudeBear.transform.position + new Vector3(x, yoffset, 0), Fireshit.transform.rotation) as GameObject;
                projectile3.GetComponent<Projectiles>().Velocity = Velocity1;
                projectile3.GetComponent<Projectiles>().Launcher = gameObject;
                // Starts at world 0; waitandgo switches it to the wizard's world after 0.5
                // seconds.
                projectile3.GetComponent<Projectiles>().world = 0;
                projectile3.transform.LookAt(projectile3.transform.position + Velocity1);
                projectile3.transform.Rotate(90, 0, 90);
                GameObject projectile4 = Instantiate(Fireshit, RudeBear.transform.position + new Vector3(x, otherside, 0), Fireshit.transform.rotation) as GameObject;
                projectile4.GetComponent<Projectiles>().Velocity = Velocity2;
                projectile4.GetComponent<Projectiles>().Launcher = gameObject;
                projectile4.GetComponent<Projectiles>().world = 0;
                projectile4.transform.LookAt(projectile4.transform.position + Velocity2);
                projectile4.transform.Rotate(90, 0, 90);
                StartCoroutine(waitandgo(projectile3));
                StartCoroutine(waitandgo(projectile4));
            }
            active = 21;
        }
        else if (active == 21)
        {
            // Lowers the arm a degree per step until the angle wraps past 0 to above 300.
            arm.transform.Rotate(0, -1, 0);
            Vector3 armrotation = arm.transform.localRotation.eulerAngles;
            if (armrotation.y > 300)
            {
                active++;
            }
        }
        else if (active == 22)
        {
            //wait a mimbo and go back
            active = 23;
            // State 23 stays parked so the coroutine starts only once; after 1.5 seconds it sets
            // state 1 and the cycle repeats.
            StartCoroutine(Waitamimboandgo());
        }
        else if(active == 24)
        {
            // The chaser spawns at the action point with no further setup.
            Instantiate(Chaser, actionpoint.transform.position, Chaser.transform.rotation);
            active = 21;
        }
        else if (active == 27)
        {
            //fires projectile.
            Vector3 Velocity1 = 20 * Vector3.Normalize(RudeBear.transform.position - actionpoint.transform.position);
            // Fires a shot at speed 20 toward the bear, oriented like the other fire shots.
            GameObject projectile1 = Instantiate(Fireshit, actionpoint.transform.position, Fireshit.transform.rotation) as GameObject;
            projectile1.GetComponent<Projectiles>().Velocity = Velocity1;
            projectile1.GetComponent<Projectiles>().Launcher = gameObject;
            projectile1.GetComponent<Projectiles>().world = world;
            projectile1.transform.LookAt(projectile1.transform.position + Velocity1);
            projectile1.transform.Rotate(90, 0, 90);
            active = 21;
        }
    }

    void HurtPerson(GameObject Target)
    {
        // Only an object named Bear is hurt, by 1 hp through its FallingObject.
        int HPdrop = 1;
        if (Target.name == "Bear")
        {
            Target.GetComponent<FallingObject>().ReduceHP(HPdrop);
        }
    }
}
