/*
 * Respawn, meant to be called from the menu, resumes normal time, moves the assigned player to the
 * spawn point, hides the panel, and locks and hides the cursor again.
 */
using UnityEngine;

public class RespawnMenu : MonoBehaviour
{
    [SerializeField] private PlayerMovement playerPrefab;
    [SerializeField] private Transform Spawn;
    [SerializeField] private GameObject panel;

    public void Respawn()
    {
        // A time scale of 1 restores normal speed if the game was paused by setting it to 0.
        Time.timeScale = 1;

        playerPrefab.enabled = false;

        playerPrefab.transform.position = Spawn.position;

        playerPrefab.enabled = true;

        panel.SetActive(false);

        Cursor.lockState = CursorLockMode.Locked;

        Cursor.visible = false;
    }
}
