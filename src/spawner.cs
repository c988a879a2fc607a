/*
 * Once fireball is learned, starts waves of two ghosts at random spawn points every 20 seconds,
 * until 65 seconds after fireball became true.
 */
using UnityEngine;

public class spawner : MonoBehaviour
{
    public GameObject ghost;
    public Transform[] spawnPoints;
    public Spells spells;
    bool waveReady;
    bool beforeCutoff;
    float waveTimer;
    float cutoffTimer;
    public AudioClip spawnSound;

    private void Start()
    {
        waveReady = true;
        beforeCutoff = true;
    }
    private void Update()
    {
        // waveReady starts true, so the first wave spawns on the same frame that fireball becomes
        // true.
        if (spells.fireball && waveReady && beforeCutoff)
        {
            Spawn();    
        }

        if (waveReady == false)
        {
            waveTimer += Time.deltaTime;
            // Waves come near 0, 20, 40 and 60 seconds, and the fifth, near 80, is past the
            // 65-second cutoff. That gives eight ghosts, which matches Player's check for exactly
            // 8 kills.
            if (waveTimer > 20)
            {
                waveReady = true;
                waveTimer = 0;
            }
        }
        if (spells.fireball)
        {
            cutoffTimer += Time.deltaTime;
            // Once past 65 seconds beforeCutoff stays false for good, so no further waves start.
            if (cutoffTimer > 65)
            {
                beforeCutoff = false;
            }
        }
    }

    void Spawn()
    {
        Instantiate(ghost, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        Instantiate(ghost, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(spawnSound);
        waveReady = false;

    }
}
