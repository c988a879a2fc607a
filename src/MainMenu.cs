/*
 * Button handlers: one loads the Giriş scene and the other quits the application, which has no
 * effect inside the editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void Oyna_btn()
    {
        SceneManager.LoadScene("Giriş");
    }
    public void Cikis_btn()
    {
        Application.Quit();
    }
}
