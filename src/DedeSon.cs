/*
 * Runs a click-through closing dialogue. Each left click stops the current voice clip, shows the
 * next line and plays the next clip, moving step from 0 up to 4. A click at step 4 stops the audio
 * and loads scene index 0 after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class DedeSon : MonoBehaviour
{
    public TextMeshProUGUI text;
    /// <summary>
    /// step turns the else-if chain into a state machine: only the first matching branch runs in a
    /// frame, so one click advances exactly one line.
    /// </summary>
    int step;
    public AudioSource dede;
    public Animator anim;
    public AudioClip cl1;
    public AudioClip cl2;
    public AudioClip cl3;
    public AudioClip cl4;
    public AudioClip cl5;
    void Start()
    {
        text.text = "Başardın beni kurtardın.";
        dede.PlayOneShot(cl1);
        step = 0;
        
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && step == 0)
        {
            dede.Stop();
            text.text = "Artık bu yeteğin yeni varisi sensin!";
            dede.PlayOneShot(cl2);
            StartCoroutine(Bekleme());
            step = 1;
        }
        else if (Input.GetMouseButtonDown(0) && step == 1)
        {
            dede.Stop();
            text.text = "İlerde varisini iyi seç, çünkü onun da seni kurtarması gerekecek.";
            dede.PlayOneShot(cl3);
            StartCoroutine(Bekleme());
            step = 2;
        }
        else if (Input.GetMouseButtonDown(0) && step == 2)
        {
            dede.Stop();
            text.text = "Maalesef sahip olduğun yeteneğin laneti bu.";
            dede.PlayOneShot(cl4);
            StartCoroutine(Bekleme());
            step = 3;
        }
        else if (Input.GetMouseButtonDown(0) && step == 3)
        {
            dede.Stop();
            text.text = "Tekrar sağol sevgili torunum. Kendine iyi bak...";
            dede.PlayOneShot(cl5);
            StartCoroutine(Bekleme());
            step = 4;
        }
        else if (Input.GetMouseButtonDown(0) && step == 4)
        {
            // step is not advanced here; the scene load in Bekleme2 is what ends the dialogue.
            dede.Stop();
            StartCoroutine(Bekleme2());
        }
    }

    IEnumerator Bekleme()
    {
        yield return new WaitForSeconds(1);
    }

    IEnumerator Bekleme2()
    {
        yield return new WaitForSeconds(1.5f);
        // Index 0 is the first scene in the build settings list.
        SceneManager.LoadScene(0);
    }
}
