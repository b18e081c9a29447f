/*
 * Drives a hanging hazard that waits until the bear comes near, or until outside code starts it,
 * then falls and drifts sideways toward the bear each physics step while probing for hits. Start
 * caches the first objects tagged for the bear and for the game master, and every later method
 * reads those two references. The game master's CollisionDetection world gates both damage and
 * movement. A probe that hits a target hurts it and removes the stalactite at once, while a
 * backdrop hit plays particles first; any removal also destroys the health bar.
 */
using System.Collections;
using UnityEngine;

public class Stalactite : MonoBehaviour
{

    int currentvalue;
    /// <summary>
    /// Acts or takes damage only while this equals the game master's current world; world 0 also
    /// changes how the fall starts, the sideways speed and the damage to the bear.
    /// </summary>
    public int world = 1;

    GameObject RudeBear;
    GameObject GameMaster;

    public GameObject healthbar;

    float size = 1.0f;
    float yspeed = -0.1f;
    float xspeed = 0.05f;
    public GameObject Deathparticles;

    /// <summary>
    /// 0 hanging, 1 falling straight, 2 drifting left, 3 drifting right; any value from 1 up counts
    /// as falling.
    /// </summary>
    int falling;
    float initialposition;

    /// <summary>
    /// Keeps backdrop probes off for the first second of a fall, so scenery it starts inside does
    /// not blow it up at once.
    /// </summary>
    bool dontblowuponback = true;
    /// <summary>
    /// Set when the particle death starts, so the 0.2 second wait before removal does no further
    /// probing or damage.
    /// </summary>
    bool nomoreharm;
    int hp = 1;

    public void ReduceHP(int amount)
    {
        if (world == GameMaster.GetComponent<CollisionDetection>().world)
        {
            hp -= amount;
            // The health bar gets five times the remaining hp, so 1 hp shows as 5.
            healthbar.GetComponent<HealthBar>().HPDown(hp * 5);
            // Removal needs hp below zero, so with the starting hp of 1 a one-point hit leaves it
            // at 0 and a second hit removes it.
            if (hp < 0)
            {
                Destroy(healthbar);
                Destroy(gameObject);
            }
        }
    }

    void Start()
    {
        currentvalue = 0;
        falling = 0;
        initialposition = transform.position.y;

        // Keeps only the first match; later code reads both references without checking them.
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

    IEnumerator dontblowuponinitialbackground()
    {
        yield return new WaitForSeconds(1.0f);
        dontblowuponback = false;
    }

    IEnumerator destroy()
    {
        nomoreharm = true;

        //create particles

        GameObject dp = Instantiate(Deathparticles, transform.position + new Vector3(0,1,0), Deathparticles.transform.rotation) as GameObject;
        // Parenting to the stalactite makes the particles follow it during the short wait; moving
        // them under the game master afterwards keeps them alive when Destroy removes this object
        // and its children.
        dp.transform.parent = transform;
        yield return new WaitForSeconds(0.2f);
        dp.transform.parent = GameMaster.transform;

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Runs on every removal path, including the direct Destroy after hitting a target.
        Destroy(healthbar);
    }

    /// <summary>
    /// Lets other code start the fall after a delay; in world 0 this is the only way to start it,
    /// since the proximity check skips that world.
    /// </summary>
    public IEnumerator RemoteActivation(float time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine(dontblowuponinitialbackground());
        falling = 1;
    }

    void FixedUpdate()
    {

        if (world == GameMaster.GetComponent<CollisionDetection>().world)
        {
            if (falling == 0)
            {
                //drop when the bear comes close
                if (world != 0)
                {
                    // Triggers when the bear is within 2 units sideways and 6 units vertically.
                    if (Mathf.Abs(transform.position.x - RudeBear.transform.position.x) < 2)
                    {
                        if (Mathf.Abs(transform.position.y - RudeBear.transform.position.y) < 6)
                        {
                            StartCoroutine(dontblowuponinitialbackground());
                            falling = 1;
                        }
                    }
                }
            }
            else if (falling >= 1)
            {
                if (!nomoreharm)
                {
                    bool break_out = false;

                    // With size 1 the loop runs for w = 0 and w = 0.4, and each width gets two
                    // probes, one per side, with a random side first; at w = 0 both probes are the
                    // same ray.
                    for (float w = 0; w < size / 2; w += 0.4f)
                    {
                        bool firstdone = false;
                        float signedoffset = 0;
                        for (int p = 0; p < 2; p++)
                        {
                            if (!firstdone)
                            {
                                if (UnityEngine.Random.value > 0.5f)
                                {
                                    signedoffset = -w;
                                }
                                else
                                {
                                    signedoffset = w;
                                }
                            }
                            else
                            {
                                signedoffset = -signedoffset;
                            }

                            firstdone = true;

                            if (!break_out)
                            {
                                // The probe point rises with distance from the centre: offset 0
                                // gives 0 - 1 - 0.2 = -1.2, and offset 0.4 gives 1.7 - 1.2 = 0.5.
                                float targetheight = 4.25f * Mathf.Abs(signedoffset) - size - 0.2f;
                                bool blowup = false;
                                if (!dontblowuponback)
                                {
                                    // Each ray starts at z - 1 and points along +z through the
                                    // stalactite's plane.
                                    blowup = GameMaster.GetComponent<CollisionDetection>().CheckBackdropCollision(new Ray(transform.position + new Vector3(signedoffset, targetheight, -1), new Vector3(0, 0, 1)));
                                }

                                GameObject hitobject = GameMaster.GetComponent<CollisionDetection>().CheckActiveCollision(new Ray(transform.position + new Vector3(signedoffset, targetheight, -1), new Vector3(0, 0, 1)));

                                bool hitaperson = false;

                                // Anything other than the game master or an object with this same
                                // name counts as a target; a target named neither Bear nor Smashy
                                // takes no damage but still removes the stalactite.
                                if (hitobject != GameMaster && hitobject.name != gameObject.name)
                                {
                                    hitaperson = true;
                                    HurtPerson(hitobject);
                                    blowup = true;
                                }

                                if (blowup)
                                {
                                    // Stops the remaining probes this step; the movement below
                                    // still runs.
                                    break_out = true;

                                    if (!hitaperson)
                                    {
                                        StartCoroutine(destroy());
                                    }
                                    else
                                    {
                                        Destroy(gameObject);
                                    }
                                }
                            }
                        }
                    }
                }

                // Falls 0.1 units every physics step.
                transform.position += new Vector3(0, yspeed, 0);
                if (falling == 2)
                {
                    if (world == 0)
                    {
                        // World 0 drifts slower: 0.05 / 1.6 = 0.03125 per step.
                        transform.position -= new Vector3(xspeed / 1.6f, 0, 0);
                    }
                    else
                    {
                        transform.position -= new Vector3(xspeed, 0, 0);
                    }
                }
                else if (falling == 3)
                {
                    if (world == 0)
                    {
                        transform.position += new Vector3(xspeed / 1.6f, 0, 0);
                    }
                    else
                    {
                        transform.position += new Vector3(xspeed, 0, 0);
                    }
                }

                //falling direction management
                if (transform.position.x - RudeBear.transform.position.x > 0)
                {
                    // Sets the drift for the next step toward the bear: a stalactite right of the
                    // bear moves left; equal x keeps the current direction.
                    falling = 2;
                }
                else if (transform.position.x - RudeBear.transform.position.x < 0)
                {
                    falling = 3;
                }
            }
        }
    }

    void HurtPerson(GameObject Target)
    {
        // Bear loses 2 hp, or 1 in world 0, through its FallingObject; Smashy loses 1.
        if (Target.name == "Bear")
        {
            int HPdrop = 2;
            if (world == 0)
            {
                HPdrop = 1; 
            }
            Target.GetComponent<FallingObject>().ReduceHP(HPdrop);
        }
        else if (Target.name == "Smashy")
        {
            Target.GetComponent<Smashy>().ReduceHP(1);
        }
    }
}
