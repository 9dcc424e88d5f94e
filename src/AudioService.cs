/*
 * Plays positional sound clips through a fixed pool of AudioSource copies created once in Awake
 * and reached through the static Instance. PlaySound takes the first inactive source, points it at
 * the clip, activates and plays it, then a coroutine deactivates it after the clip's length so it
 * returns to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioService : MonoBehaviour
{
    public static AudioService Instance;

    [SerializeField] private AudioSource sourcePrefab;
    /// <summary>
    /// The pool is filled once in Awake, so at most this many clips can play at the same time.
    /// </summary>
    [SerializeField] private int PoolSize = 20;

    private List<AudioSource> pool = new List<AudioSource>();
    private void Awake()
    {
        Instance = this;
        for (int i = 0; i < PoolSize; i++)
        {
            var source = Instantiate(sourcePrefab, transform);
            source.gameObject.SetActive(false);
            pool.Add(source);
        }
    }

    public void PlaySound(AudioClip clip, Vector3 position, float volume)
    {
        if (clip == null) return;

        // If every source is still active, the loop ends without a match and the sound is dropped.
        foreach (var s in pool)
        {
            if (!s.gameObject.activeInHierarchy)
            {
                s.clip = clip;
                s.transform.position = position;
                s.volume = volume;
                s.gameObject.SetActive(true);
                s.Play();
                StartCoroutine(DeactivateSource(s, clip.length));
                break;
            }
        }
    }

    IEnumerator DeactivateSource(AudioSource source, float delay)
    {
        yield return new WaitForSeconds(delay);
        source.gameObject.SetActive(false);
    }
}
