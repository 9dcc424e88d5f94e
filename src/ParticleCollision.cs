/*
 * Puts out fires hit by this object's particles. For each object a particle strikes, every
 * collision event whose collider carries an ExtinguishableFire calls Extinguish on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    ParticleSystem m_ParticleSystem;
    /// <summary>
    /// The same list is reused on every call; GetCollisionEvents fills it and returns how many
    /// entries are valid.
    /// </summary>
    List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
        
    }

    void OnParticleCollision(GameObject other)
    {
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        for (int i = 0; i < numCollisionEvents; i++)
        {
            var fire = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();
            if(fire != null)
            {
                fire.Extinguish();
            }
        }
    }
}
