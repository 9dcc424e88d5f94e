/*
 * Button handlers for the pause menu. Continue undoes Menu's pause by hiding the panel, clearing
 * its flag, restoring time scale and locking the cursor.
 */
using UnityEngine;
public class MenuScript : MonoBehaviour
{
    [Header("Menu")]
    [SerializeField] private GameObject Menu;
    [SerializeField] private Menu menu;
    [SerializeField] private PlayerCamera playerCamera;
    // Выход из игры.
    public void ExitGame()
    {
        Application.Quit();
        Debug.Log("ClosedGame");
    }
    // Зкарытие меню.
    public void ContinueGame()
    {
        // Does nothing unless Menu reports that it is open.
        if (menu.isOpenMenu)
        {
            Menu.SetActive(false);
            menu.isOpenMenu = false;
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.Locked;
            playerCamera.enabled = true;
            Cursor.visible = false;
        }
    }
}
