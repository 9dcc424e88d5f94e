/*
 * Toggles the pause menu with Escape. Opening it shows the menu, freezes time, frees the cursor
 * and disables the camera script, and closing reverses each step.
 */
using UnityEngine;
public class Menu : MonoBehaviour
{
    [SerializeField] private PlayerCamera playerCamera;
    [SerializeField] private GameObject menu;
    public bool isOpenMenu;
    private void MenuAppear()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // isOpenMenu is public because MenuScript's continue handler also clears it; both must
            // stay in step with the menu object.
            isOpenMenu = !isOpenMenu;
            if (isOpenMenu)
            {
                menu.SetActive(true);
                Time.timeScale = 0f;
                Cursor.lockState = CursorLockMode.None;
                playerCamera.enabled = false;
                Cursor.visible = true;
            }
            else
            {
                menu.SetActive(false);
                Time.timeScale = 1f;
                Cursor.lockState = CursorLockMode.Locked;
                playerCamera.enabled = true;
                Cursor.visible = false;
            }
        }
    }
    private void Update()
    {
        MenuAppear();
    }
}
