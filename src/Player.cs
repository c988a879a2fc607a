/*
 * Handles first-person movement and mouse look, caps Health at 100 and shows it on the can label.
 * It also watches the kill counters that Ghost and Boss increment and changes scene from them.
 * Health at or below zero reloads Giriş, and killCountB3 equal to 1 starts a delayed switch to the
 * ending camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class Player : MonoBehaviour
{
    public float speed;
    float xRotation;
    /// <summary>
    /// Holds degrees per second per unit of mouse axis; OnStart overwrites it from PlayerPrefs.
    /// </summary>
    public float sensivity = 100f;
    public float Health= 100f;
    public GameObject cam;
    public GameObject cam1;
    public Animator anim;
    public GameObject dede;
    public int killCountB1;
    public int killCountB2;
    public int killCountB3;
    public TextMeshProUGUI can;


    private void Awake()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
    void Update()
    {
        //Movement section
        Vector3 moveVector = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        transform.Translate(moveVector * speed * Time.deltaTime);


        //Camera part
        xRotation -= Input.GetAxis("Mouse Y") * Time.deltaTime * sensivity;
        // Mouse Y is subtracted, so moving the mouse up gives a negative pitch, which looks up.
        // The clamp allows 90 degrees up and 60 down, so a pitch of -95 becomes -90.
        xRotation = Mathf.Clamp(xRotation, -90f, 60f);

        // Pitch is applied only to the main camera while yaw turns the whole body, so movement
        // stays level.
        Camera.main.transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        transform.Rotate(0, Input.GetAxis("Mouse X") * Time.deltaTime * sensivity, 0);


        Death();

        print(Health);

        if (Health > 100)
        {
            // This subtracts the excess: for example, 110 minus (110 - 100) gives 100.
            Health -= Health - 100;
        }
        can.text = "Can: " + ((int)Health);


        // These are equality checks, so the scene loads only on exactly 8 or exactly 10 kills.
        if (killCountB1 == 8)
        {
            SceneManager.LoadScene("Bölüm2");
        }
        if (killCountB2 == 10)
        {
            SceneManager.LoadScene("Bölüm3");
        }
        if (killCountB3 == 1)
        {
            StartCoroutine(Delay());
        }
        
    }

    /// <summary>
    /// Waits 4 seconds, enables the animator, waits 1 more second, then switches from cam to cam1
    /// and activates dede.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(4);
        anim.enabled = true;
        yield return new WaitForSeconds(1);
        cam.SetActive(false);
        cam1.SetActive(true);
        dede.SetActive(true);
        
    }

    void Death()
    {
        if (Health <= 0)
        {
            SceneManager.LoadScene("Giriş");
        }
    }
}
