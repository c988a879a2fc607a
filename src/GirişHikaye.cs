/*
 * Runs the opening dialogue as a step state machine. Left clicks advance the lines at steps 0, 1,
 * 3 and 4, but step 2 waits for the Q key, which Spells also uses to cast its search. The final
 * click stops the audio, fires two animator triggers and loads the Bölüm1 scene after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GirişHikaye : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Animator anim;
    public Animator animGreen;
    /// <summary>
    /// The else-if chain runs at most one branch per frame, so a single input can never skip more
    /// than one step.
    /// </summary>
    int step;
    public AudioSource dede;
    public AudioClip cl1;
    public AudioClip cl2;
    public AudioClip cl3;
    public AudioClip cl4;
    public AudioClip cl5;
    void Start()
    {
        text.text = "Uzun süredir bu anı bekliyordum. Sonunda geldin.";
        dede.PlayOneShot(cl1);
        step = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && step == 0)
        {
            dede.Stop();
            text.text = "Konuşan benim evet. Ölmüş deden. Şu an beni göremiyorsun biliyorum. Daha yeteneğini kullanamıyorsun.";
            dede.PlayOneShot(cl2);
            StartCoroutine(Bekleme());
            step = 1;
        }
        else if (Input.GetMouseButtonDown(0) && step == 1)
        {
            dede.Stop();
            text.text ="İçindeki gücü serbest bırak ve beni gör.(Q'ya basarak yeteneğinizi kullanın)";
            dede.PlayOneShot(cl3);
            StartCoroutine(Bekleme());
            step = 2;
        }
        else if (Input.GetKeyDown(KeyCode.Q) && step == 2)
        {
            dede.Stop();
            text.text = "Hehehe naber. Artık ruhları görebilirsin.";
            dede.PlayOneShot(cl4);
            StartCoroutine(Bekleme());
            step = 3;
        }
        else if (Input.GetMouseButtonDown(0) && step == 3)
        {
            dede.Stop();
            text.text = "Bu rüyayı boşuna görmüyorsun. Beni kurtarman lazım. Şu an daha fazla açıklayamam. Kitapları bul ve güçlen.";
            dede.PlayOneShot(cl5);
            StartCoroutine(Bekleme());
            step = 4;
        }
        else if (Input.GetMouseButtonDown(0) && step == 4)
        {
            dede.Stop();
            // The triggers fire immediately, and the 1.5-second wait in Bekleme2 lets their
            // animations play before the scene changes.
            anim.SetTrigger("uç");
            animGreen.SetTrigger("green");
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
        // The scene is loaded by name, so it must be in the build settings under exactly this
        // name.
        SceneManager.LoadScene("Bölüm1");
    }
}
