/*
 * Deals timed damage to the Player while it stays inside this trigger, and switches the Animator
 * between the attack and süzülme flags on stay and on exit.
 */
using UnityEngine;

public class AttackArea : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// This starts at the 1.8 threshold, so the first stay frame hits at once; exit resets it to 0,
    /// so after re-entry the next hit waits a full 1.8 seconds.
    /// </summary>
    public float aTimer= 1.8f;
    public float damage= 20;
    void OnTriggerStay(Collider other) 
    {
        if (other.CompareTag("Player"))
        {
            aTimer += Time.deltaTime;
            anim.SetBool("süzülme", false);
            anim.SetBool("attack",true);
            if (aTimer >= 1.8f)
            {
                other.GetComponent<Player>().Health   -= damage;
                aTimer = 0;
            }  
        }  
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            anim.SetBool("attack",false);    
            anim.SetBool("süzülme", true);
            aTimer = 0;
        }  
    }  
}
