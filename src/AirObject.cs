/*
 * A trigger pickup: when a collider tagged Player enters, it adds airRestore to that object's
 * AirScript and destroys itself.
 */
using UnityEngine;

public class AirObject : MonoBehaviour
{
    public float airRestore;
    [SerializeField] private AirScript air;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            air = other.GetComponent<AirScript>();
            air.CurrentRestore(airRestore);
            Destroy(gameObject);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            air = null;
        }
    }
}
