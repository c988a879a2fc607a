/*
 * Swaps menu panels by activating open_menu and deactivating close_menu.
 */
using UnityEngine;

public class OpenMenu : MonoBehaviour
{
    public GameObject open_menu;
    public GameObject close_menu;

    public void Open_menu()
    {
        open_menu.SetActive(true);
        close_menu.SetActive(false);
    }
}
