using UnityEngine;

/// <summary>
/// Level 1 ghost waves: after fireball unlocks, spawns two ghosts every 20 seconds until 65 seconds
/// have passed.
/// </summary>
public class spawner : MonoBehaviour
{
    public GameObject ghost;
    public Transform[] spawnPoints;
    public Spells spells;
    bool a;
    bool b;
    float timer;
    float timer1;
    public AudioClip spawnSound;

    private void Start()
    {
        a = true;
        b = true;
    }
    private void Update()
    {
        // Both points are chosen independently, so the two ghosts can share one spawn point.
        if (spells.fireball && a && b)
        {
            Spawn();    
        }

        if (a == false)
        {
            timer += Time.deltaTime;
            if (timer > 20)
            {
                a = true;
                timer = 0;
            }
        }
        if (spells.fireball)
        {
            timer1 += Time.deltaTime;
            // Once past 65 seconds b stays false for good, so no further waves start.
            if (timer1 > 65)
            {
                b = false;
            }
        }
    }

    void Spawn()
    {
        Instantiate(ghost, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        Instantiate(ghost, spawnPoints[Random.Range(0, spawnPoints.Length)].position, Quaternion.identity);
        GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>().PlayOneShot(spawnSound);
        a = false;

    }
}
