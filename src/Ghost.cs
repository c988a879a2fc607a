/*
 * Drives a NavMesh ghost that chases the Player while attackPlayer is set. It hides its skinned
 * mesh five seconds after something enables it, and restores its speed three seconds after a
 * freeze. When Health reaches zero it is destroyed with an effect and a sound. On destruction it
 * also increments killCountB1 or killCountB2 according to its Bölüm1 and Bölüm2 flags, and Player
 * changes scene at 8 and at 10 of those kills.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Ghost : MonoBehaviour
{
    /// <summary>
    /// This guard ensures that only one Count coroutine is pending per reveal; Count sets it back
    /// to true after hiding the mesh.
    /// </summary>
    bool isVisible;
    NavMeshAgent agent;
    GameObject player;
    public float Health= 100f;
    public bool attackPlayer;
    Animator anim;
    public GameObject banishEffect;
    float timer;
    public bool Bölüm1;
    public bool Bölüm2;
    public AudioClip banishSound;
    float startspeed;

    void Start()
    {
        isVisible = true;
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.Find("Player");
        anim = GetComponentInChildren<Animator>();
        startspeed = agent.speed;
    }
    
    
    void Update()
    {
        // SearchEffect's particle hits enable the renderer, and Count disables it again five
        // seconds later.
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

        // A DarkTyphoon hit writes speed 0 exactly; after more than 3 seconds, startspeed is
        // restored and the timer resets.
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
            // The two flags are checked independently, so a ghost with both set counts toward both
            // kill counters.
            if (Bölüm1)
            {
                GameObject.Find("Player").GetComponent<Player>().killCountB1 += 1;
            }
            if (Bölüm2)
            {
                GameObject.Find("Player").GetComponent<Player>().killCountB2 += 1;
            }


            // The effect is placed 1.5 units above the ghost's pivot.
            Instantiate(banishEffect, transform.position + new Vector3(0f,1.5f,0f), Quaternion.identity);
            GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(banishSound);
            Destroy(gameObject);
        }
    }
}
