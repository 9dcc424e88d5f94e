/*
 * Makes an object breathe by adding a sine offset to its starting scale each frame, and pulses an
 * optional child light's intensity at twice that frequency around its starting value.
 */
using UnityEngine;

public class BreathPulse : MonoBehaviour
{
    public float pulseSpeed = 1.0f;
    public float scaleAmount = 0.2f;
    public float lightIntensityVar = 0.5f;

    private Light pointLight;
    private Vector3 originalScale;
    private float originalIntensity;

    void Start()
    {
        pointLight = GetComponentInChildren<Light>();
        originalScale = transform.localScale;

        if (pointLight != null)
        {
            originalIntensity = pointLight.intensity;
        }
    }

    void Update()
    {
        // With pulseSpeed 1 and scaleAmount 0.2, each axis swings 0.2 above and below its start
        // over about 6.28 seconds.
        float breath = Mathf.Sin(Time.time * pulseSpeed) * scaleAmount;
        transform.localScale = originalScale + (Vector3.one * breath);

        if (pointLight != null)
        {
            float pulse = Mathf.Sin(Time.time * pulseSpeed * 2.0f) * lightIntensityVar;
            pointLight.intensity = originalIntensity + pulse;
        }
    }
}
