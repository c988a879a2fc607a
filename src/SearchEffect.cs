/*
 * Particle hits make Dede, Ghost and Boss skinned meshes visible and give Searchİtem-tagged
 * objects the search material; Ghost and Boss hide their meshes again after five seconds, and the
 * Searchİtem script restores the material after five seconds.
 */
using UnityEngine;

public class SearchEffect : MonoBehaviour
{
    public Material searchMaterial;

    void OnParticleCollision(GameObject other)
    {
        if (other.CompareTag("Dede"))
        {
            other.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        }
        if (other.CompareTag("Searchİtem"))
        {
            other.GetComponent<MeshRenderer>().material = searchMaterial;
            
            
        }
        if (other.CompareTag("Ghost"))
        {
            other.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        }
        if (other.CompareTag("Boss"))
        {
            other.GetComponentInChildren<SkinnedMeshRenderer>().enabled = true;
        }
    }
}
