/*
 * Picks one of two attacks each time a collider enters this trigger and applies it while the
 * Player stays inside: attack 1 drains health continuously and attack 2 hits in one-second pulses.
 */
using UnityEngine;

public class AttackAreaBoss : MonoBehaviour
{
    public Animator anim;
    public float at1Damage = 2;
    public float at2Damage = 20;
    public float aTimer;
    int at;
    private void OnTriggerEnter(Collider other)
    {
        // The integer overload of Random.Range excludes its upper bound, so at becomes 1 or 2.
        // There is no tag check here, so any entering collider rerolls it.
        at = Random.Range(1, 3);
    }
    void OnTriggerStay(Collider other) 
    {
        if (other.CompareTag("Player"))
        {
            anim.SetBool("süzülme", false);
            if (at == 1)
            {
                anim.SetBool("at1", true);
                // This is scaled by deltaTime, so the drain is at1Damage per second of contact;
                // with the default of 2, half a second removes about 1 health.
                other.GetComponent<Player>().Health -= at1Damage * Time.deltaTime;   
            }
            else if (at == 2)
            {
                anim.SetBool("at2", true);
                // aTimer is not reset on exit, so leftover time carries over into the next
                // attack-2 contact.
                aTimer += Time.deltaTime;
                if (aTimer >= 1f)
                {
                    other.GetComponent<Player>().Health  -= at2Damage;
                    aTimer = 0;
                }  
            }
        }  
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            anim.SetBool("at1",false);
            anim.SetBool("at2",false);
            anim.SetBool("süzülme", true);
            // An at of 0 matches neither branch, so no damage is dealt until the next entry
            // rerolls it.
            at = 0;
        }  
    }  
}
