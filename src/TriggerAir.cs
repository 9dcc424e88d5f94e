/*
 * Acts as an air-draining zone for Player-tagged colliders. It caches the entering player's
 * AirScript, calls AirWasting on each physics step while the player stays inside, and clears the
 * reference on exit.
 */
using System;
using UnityEngine;

public class TriggerAir : MonoBehaviour
{
    public Action<Collider> OnTrigger;

    [SerializeField] private AirScript air;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            air = other.GetComponent<AirScript>();
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player") && air != null)
        {
            air.AirWasting();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // After the reference is cleared, no air is drained until the player enters again.
            air = null;
        }
    }
}
