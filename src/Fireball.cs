/*
 * Moves a projectile forward at speed units per second for up to five seconds. It spawns the
 * explosion effect when it expires and on every trigger it enters, and entering a trigger damages
 * any Ghost or Boss it hits. The projectile is destroyed when it leaves a trigger or when its
 * lifetime runs out.
 */
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public float speed = 200f;
    private float lifetime = 5f;
    public GameObject expMagic;

    void Update()
    {
        // Translate uses local space by default, so the projectile flies along its own forward
        // axis; Spells sets that axis from the camera rotation when it spawns the projectile.
        transform.Translate(Vector3.forward * Time.deltaTime * speed);

        lifetime -= Time.deltaTime;
        if (lifetime <= 0f)
        {
            Instantiate(expMagic, transform.position, Quaternion.identity);
            Destroy(gameObject);

        }
    }

    void OnTriggerEnter(Collider other)
    {
        Instantiate(expMagic, transform.position, Quaternion.identity);

        if (other.CompareTag("Ghost"))
        {
            // Three hits bring a 100-health Ghost to -0.2, so exactly three fireballs banish it.
            other.GetComponentInParent<Ghost>().Health -= 33.4f;
        }
        if (other.CompareTag("Boss"))
        {
            // A 500-health Boss needs 34 hits, because 33 hits remove 495 and leave 5.
            other.GetComponentInParent<Boss>().Health -= 15;
        }
    }

    void OnTriggerExit(Collider other)
    {
        Destroy(gameObject);
    }
}
