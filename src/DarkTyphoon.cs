/*
 * Particle hits on Ghost- or Boss-tagged objects set their NavMeshAgent speed to 0, and Ghost and
 * Boss restore it after three seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class DarkTyphoon : MonoBehaviour
{
    private void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Ghost"))
        {
            other.GetComponent<NavMeshAgent>().speed = 0;
        }
        if (other.CompareTag("Boss"))
        {
            other.GetComponent<NavMeshAgent>().speed = 0;
        }
    }
}
