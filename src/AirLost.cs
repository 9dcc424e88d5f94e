/*
 * Reacts when the AirScript on the same object runs out of air. It spawns a copy of a prefab at
 * this object's position and rotation, shows a panel, pauses time and frees the cursor.
 */
using UnityEngine;

public class AirLost : MonoBehaviour
{
    [Header("SpawnPrefab")]
    [SerializeField] private GameObject panel;
    [SerializeField] private GameObject Airprefab;
    private AirScript airScript;
    private void Start()
    {
        airScript = GetComponent<AirScript>();
        airScript.OnDestroyed += AirSpawn;
        airScript.OnDestroyed += PlayerDied;
    }
    private void AirSpawn()
    {
        Instantiate(Airprefab, gameObject.transform.position, gameObject.transform.rotation);
    }
    private void PlayerDied()
    {
        panel.SetActive(true);
        Time.timeScale = 0f;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
