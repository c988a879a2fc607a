/*
 * On a right click, casts a 10-unit ray from the main camera against spellBookLayer. If it hits a
 * book, it spawns the learn effect there and sets on the Player's Spells each flag that the hit
 * book's bookType fields enable.
 */
using UnityEngine;

public class Spellbook : MonoBehaviour
{
    public bool bookType_dt;
    public bool bookType_fb;
    public bool bookType_h;
    RaycastHit hit;
    public LayerMask spellBookLayer;
    public GameObject learnEffect;

    void Update()
    {
        // Every Spellbook instance runs this, so one click raycasts once per book; setting a flag
        // that is already set changes nothing.
        if (Input.GetMouseButtonDown(1))
        {    
            UnlockSpell();
        }
    }

    public void UnlockSpell()
    {
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 10f, spellBookLayer))
        {
            Instantiate(learnEffect, hit.transform.position, Quaternion.Euler(new Vector3(-90f, 0f, 0f)));
            // The hit book's own flags decide which spells unlock, not this instance's flags, and
            // a book with several flags set unlocks all of them.
            if (hit.transform.GetComponent<Spellbook>().bookType_dt)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Spells>().dark_typhoon = true;
            }
            if (hit.transform.GetComponent<Spellbook>().bookType_fb)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Spells>().fireball = true;
            }
            if (hit.transform.GetComponent<Spellbook>().bookType_h)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Spells>().heal = true;
            }
        }
    }
}
