/*
 * Plays the first clip of audioClips through AudioService at the first contact point when a
 * collision's relative speed exceeds minForce.
 */
using UnityEngine;

public class ColliderSounds : MonoBehaviour
{
    public AudioClip[] audioClips;
    public float minForce = 1f;

    private void OnCollisionEnter(Collision collision)
    {
        float force = collision.relativeVelocity.magnitude;

        if(force > minForce && audioClips.Length > 0 && AudioService.Instance != null)
        {
            // A relative speed of 5 gives volume 0.5, and 10 or more gives full volume.
            float volume = Mathf.Clamp01(force / 10f);

            AudioService.Instance.PlaySound(audioClips[0], collision.contacts[0].point, volume);
        }
    }
}
