/*
 * Destroys its GameObject lifeTime seconds after Start, which Unity runs here as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class DecalDestroyer : MonoBehaviour
{
    public float lifeTime = 5;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(lifeTime);

        Destroy(this.gameObject);
    }
}
