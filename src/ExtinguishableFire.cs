using UnityEngine;

/// <summary>
/// A fire that a spray puts out: ParticleCollision calls Extinguish when its particles hit it.
/// </summary>
public class ExtinguishableFire : MonoBehaviour
{
    public void Extinguish()
    {
        foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
        {
            system.Stop();
        }
    }
}
