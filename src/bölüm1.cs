/*
 * Plays the level's opening monologue as timed text changes on a shared label, then shows the E
 * unlock notice for two seconds once fireball is learned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class bölüm1 : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Spells spells;
    bool stop = false;
    void Start()
    {
        StartCoroutine(Text());
    }

    IEnumerator Text()
    {
        // The lines change after 2, 2, 2, 4 and 2 seconds, so the label is cleared 12 seconds
        // after Start.
        text.text = "HUH. Neredeyim ben neler oluyor.";
        yield return new WaitForSeconds(2);
        text.text = "Dedem? Kitaplar? Güç?";
        yield return new WaitForSeconds(2);
        text.text = "Hiçbir şey anlamıyorum. Dedemin ruhunu neyden kurtarmam gerekiyor.";
        yield return new WaitForSeconds(2);
        text.text = "Galiba hala rüyadayım. Neden uyanamıyorum. Kitaplarla güçlenmemi istemişti. Galiba onları bulmalıyım.";
        yield return new WaitForSeconds(4);
        text.text = "(Kitaplar ile sağ mouse butonuyla etkileşime girebilirsiniz)";
        yield return new WaitForSeconds(2);
        text.text = "";
    }

    private void Update()
    {
        // If fireball is learned while Text is still running, both write to the same label and
        // whichever writes last is what shows.
        if (spells.fireball == true && stop == false)
        {
            text.text = "(E yeteneği açıldı)";
            StartCoroutine(Bos());
        }
    }

    /// <summary>
    /// stop turns true only after two seconds, so until then Update starts another Bos every frame;
    /// the first one to finish clears the label.
    /// </summary>
    IEnumerator Bos()
    {
        yield return new WaitForSeconds(2);
        text.text = "";
        stop = true;
    }
}
