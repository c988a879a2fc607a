/*
 * Once heal is learned, plays a sound and spawns the boss at spawn a single time, and shows the C
 * unlock notice for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class spawnBoss : MonoBehaviour
{
    public GameObject boss;
    public Transform spawn;
    public Spells spells;
    bool bossPending = true;
    public AudioClip spawnSound;
    public TextMeshProUGUI text;
    bool stop = false;

    void Update()
    {
        if (spells.heal && bossPending)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(spawnSound,3);
            Instantiate(boss, spawn.position, Quaternion.identity);
            // Clearing bossPending makes the spawn one-shot for this component's lifetime.
            bossPending = false;
        }

        // A separate stop flag is used here, so the notice is rewritten every frame until the
        // first Bos finishes.
        if (spells.heal && stop == false)
        {
            text.text = "(C yeteneği açıldı)";
            StartCoroutine(Bos());
        }
    }

    IEnumerator Bos()
    {
        yield return new WaitForSeconds(2);
        text.text = "";
        stop = true;
    }
}
