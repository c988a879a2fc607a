/*
 * Drives a NavMesh boss that chases the Player while attackPlayer is set. It hides its skinned
 * mesh five seconds after something enables it, and recovers from a speed-zero freeze after three
 * seconds. Once Health reaches zero it is destroyed with an effect, a sound and a kill count.
 * Update runs these checks every frame and ends with Banish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Boss : MonoBehaviour
{
    /// <summary>
    /// This works as a guard so only one hide coroutine runs per reveal: it is false while Count is
    /// pending and true again once the mesh is hidden.
    /// </summary>
    bool isVisible;
    NavMeshAgent agent;
    GameObject player;
    public float Health = 500;
    public bool attackPlayer;
    public GameObject banishEffect;
    Animator anim;
    float timer;
    public AudioClip banishSound;
    float startspeed;

    void Start()
    {
        isVisible = true;
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.Find("Player");
        anim = GetComponentInChildren<Animator>();
        // The starting speed is saved so that a freeze that sets speed to 0, such as a DarkTyphoon
        // hit, can be undone later.
        startspeed = agent.speed;
    }


    void Update()
    {
        if (GetComponentInChildren<SkinnedMeshRenderer>().enabled && isVisible)
        {
            isVisible = false;
            StartCoroutine(Count());
        }

        if (attackPlayer)
        {
            agent.SetDestination(player.transform.position);
            anim.SetBool("süzülme", true);
        }

        // The exact comparison works because the freeze writes 0 directly. The timer then has to
        // pass 3 seconds before startspeed is restored and the timer goes back to 0.
        if (agent.speed == 0)
        {
            timer += Time.deltaTime;
            if (timer > 3)
            {
                agent.speed = startspeed;
                timer = 0;
            }
        }


        Banish();
    }

    IEnumerator Count()
    {
        yield return new WaitForSeconds(5);
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        isVisible = true;
    }

    void Banish()
    {
        if (Health <= 0)
        {
            Instantiate(banishEffect, transform.position,Quaternion.identity);
            GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(banishSound);
            // This increments killCountB3, which Player watches; when it equals 1, Player starts
            // its delayed ending sequence.
            GameObject.Find("Player").GetComponent<Player>().killCountB3 += 1;
            Destroy(gameObject);
        }
    }
}
