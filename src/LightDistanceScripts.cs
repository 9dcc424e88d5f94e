/*
 * Turns this object's Light on only while the character controller is within maxDistace, checking
 * on each physics step.
 */
using UnityEngine;

public class LightDistanceScripts : MonoBehaviour
{
    private Light Lights;
    [SerializeField] private float maxDistace = 5f;
    [SerializeField] private CharacterController characterController;
    private void Awake()
    {
        Lights = GetComponent<Light>();
    }
    private void DistanceMeter()
    {
        // The check is strict: at exactly the default 5 units the light turns off.
        if (Vector3.Distance(characterController.transform.position, Lights.transform.position) < maxDistace)
        {
            Lights.enabled = true;
        }
        else
        {
            Lights.enabled = false;
        }
    }
    private void FixedUpdate()
    {
        DistanceMeter();
    }
}
