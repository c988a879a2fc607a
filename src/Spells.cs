/*
 * Casts the player's spells from key presses every frame. X, E and C each need their unlock flag
 * and an elapsed cooldown, while the Q search needs only its cooldown. Each cast fires an animator
 * trigger, then a coroutine spawns a prefab 0.4 seconds later, or 0.8 seconds for search.
 * Spellbook sets the flags, and the spawners and level scripts read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spells : MonoBehaviour
{
    public bool dark_typhoon;
    public bool fireball;
    public bool heal;

    public GameObject dt;
    public GameObject fb;
    public GameObject h;
    public GameObject searchEffect;


    public Animator anim;

    public Transform magicSpawner;

    /// <summary>
    /// Starting at 7 makes dark typhoon and heal ready from the first frame, because one frame's
    /// deltaTime pushes the timers past the greater-than-7 check.
    /// </summary>
    float darkTyphoonTimer = 7;
    float healTimer = 7;
    float fireballTimer;
    float searchTimer;

    public AudioClip fireballSound;
    public AudioClip DTSound;
    public AudioClip healSound;

    void Update()
    {
        castDarkTyphoon();
        castFireball();
        castHeal();
        castSearchEffect();
    }

    void castDarkTyphoon()
    {
        // The timer advances even before the spell is unlocked, so the spell is ready as soon as
        // it is learned if 7 seconds have passed.
        darkTyphoonTimer += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.X) && darkTyphoonTimer > 7 && dark_typhoon)
        {
            anim.SetTrigger("magicattack2");
            // The second argument of PlayOneShot is a volume scale.
            GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(DTSound,2);
            StartCoroutine(DelayDarkTyphoon());
            darkTyphoonTimer = 0;
        }
    }

    IEnumerator DelayDarkTyphoon()
    {
        yield return new WaitForSeconds(0.4f);
        // The camera rotation aims the prefab where the player is looking, and magicSpawner's
        // position is read only after the delay.
        Instantiate(dt, magicSpawner.position, Camera.main.transform.rotation);
    }

    void castFireball()
    {
        // Fireball cooldown is 1.2 seconds; fireballTimer starts at 0 so the first cast waits that long.
        fireballTimer += Time.deltaTime;
        if (Input.GetKeyDown(KeyCode.E) && fireballTimer > 1.2f && fireball)
        {
            anim.SetTrigger("magicattack");
            GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(fireballSound,2f);
            StartCoroutine(DelayFireball());
            fireballTimer = 0;
        }
    }

    IEnumerator DelayFireball()
    {
        yield return new WaitForSeconds(0.4f);
        Instantiate(fb, magicSpawner.position, Camera.main.transform.rotation);
    }

    void castHeal()
    {
        healTimer += Time.deltaTime;
        // Heal requires Health below 100, and the +15 can overshoot: 95 becomes 110, which
        // Player's Update then cuts back to 100.
        if (Input.GetKeyDown(KeyCode.C) && healTimer > 7 && heal && GetComponent<Player>().Health < 100)
        {
            anim.SetTrigger("heal");
            GetComponent<Player>().Health += 15;
            GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(healSound,3);
            StartCoroutine(DelayHeal());
            healTimer = 0;
        }
    }

    IEnumerator DelayHeal()
    {
        yield return new WaitForSeconds(0.4f);
        // The effect is placed 1.4 units below the player's pivot, using the position at the end
        // of the delay.
        GameObject healEffect = Instantiate(h, new Vector3(transform.position.x,transform.position.y-1.4f,transform.position.z), Quaternion.identity);
        healEffect.transform.position = new Vector3(transform.position.x, transform.position.y - 1.4f, transform.position.z);
    }

    void castSearchEffect()
    {
        searchTimer += Time.deltaTime;
        // Search has no unlock flag; its first cast waits 2 seconds because searchTimer starts at
        // 0.
        if (Input.GetKeyDown(KeyCode.Q) && searchTimer > 2)
        {
            anim.SetTrigger("search");
            StartCoroutine(DelaySearchEffect());
            searchTimer = 0;
        }
    }

    IEnumerator DelaySearchEffect()
    {
        yield return new WaitForSeconds(0.8f);
        Instantiate(searchEffect, transform.position, Quaternion.identity);
    }
}
