/*
 * Casts rays from the centre of the player camera's view, limited to Distance units, for
 * interaction checks.
 */
using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    [Header("RaySettings")]
    [SerializeField] private PlayerCamera Camera;
    [SerializeField] private float Distance = 2f;

    public bool Raycast(LayerMask mask, out RaycastHit hit)
    {
        // Viewport point (0.5, 0.5) is the middle of the screen, so the ray follows the crosshair.
        Ray ray = Camera.Camera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        return Physics.Raycast(ray, out hit, Distance, mask);
    }
    public bool GrabItemRayCast(LayerMask masks, out RaycastHit hit)
    {
        Ray ray = Camera.Camera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        return Physics.Raycast(ray, out hit, Distance, masks);
    }
    /// <summary>
    /// With no mask, this ray uses Unity's default raycast layers.
    /// </summary>
    public bool tryRaycast(out RaycastHit hit)
    {
        Ray ray = Camera.Camera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        return Physics.Raycast(ray, out hit, Distance);
    }
}
