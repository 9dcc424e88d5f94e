/*
 * Acts as a trigger zone. When a Player-tagged collider enters, it turns its lights on. On every
 * physics step while the player stays, it drains that player's air through AirScript.AirWasting.
 * On exit, it forgets the player and turns the lights off.
 */
using System;
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public Action<Collider> OnTrigger;

    [SerializeField] private AirScript air;

    [SerializeField] private Light[] lights;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // The AirScript is cached on entry; if the player has none, this is null and
            // OnTriggerStay does nothing.
            air = other.GetComponent<AirScript>();
            foreach (Light lc in lights)
            {
                lc.enabled = true;
            }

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
            air = null;
            foreach (Light lc in lights)
            {
                lc.enabled = false;
            }
            
        }
    }
}
