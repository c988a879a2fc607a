/*
 * Copies the saved mouse sensitivity, defaulting to 100, onto the Player during Awake.
 */
using UnityEngine;

public class OnStart : MonoBehaviour
{
    private void Awake()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().sensivity = PlayerPrefs.GetFloat("MouseSensitivity", 100);
    }
}
