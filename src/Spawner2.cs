/*
 * Once dark_typhoon is learned, spawns waves of two ghosts at random spawn points, one wave every
 * 20 seconds. New waves stop 105 seconds after the cutoff timer begins, and that timer runs
 * whenever fireball is true. It also shows the X unlock notice for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Spawner2 : MonoBehaviour
{
    public GameObject ghost;
    public Transform[] spawnPoints;
    public Spells spells;
    /// <summary>
    /// Spawn clears waveReady, and it turns true again after 20 seconds; for example, a wave at t=0
    /// allows the next one just after t=20.
    /// </summary>
    bool waveReady;
    bool beforeCutoff;
    float waveTimer;
    float cutoffTimer;
    public TextMeshProUGUI text;
    bool stop = false;
    public AudioClip spawnSound;

    private void Start()
    {
        waveReady = true;
        beforeCutoff = true;
    }
    private void Update()
    {
        if (spells.dark_typhoon && waveReady && beforeCutoff)
        {
            Spawn();    
        }

        if (waveReady == false)
        {
            waveTimer += Time.deltaTime;
            if (waveTimer > 20)
            {
                waveReady = true;
                waveTimer = 0;
            }
        }
        if (spells.fireball)
        {
            cutoffTimer += Time.deltaTime;
            // This counts while fireball is true, independently of dark_typhoon. If both become
            // true together, waves near 0, 20, 40, 60, 80 and 100 seconds give six waves.
            if (cutoffTimer > 105)
            {
                beforeCutoff = false;
            }
        }

        // The notice is rewritten and Bos is started every frame until the first Bos finishes and
        // sets stop.
        if (spells.dark_typhoon && stop == false)
        {
            text.text = "(X yeteneği açıldı)";
            StartCoroutine(Bos());
        }
    }

    IEnumerator Bos()
    {
        yield return new WaitForSeconds(2);
        text.text = "";
        stop = true;
    }

    void Spawn()
    {
        // The integer Random.Range excludes its upper bound, so the index stays inside the array;
        // both ghosts may land on the same point.
        Instantiate(ghost, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        Instantiate(ghost, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(spawnSound);
        waveReady = false;

    }
}
