/*
 * A hinged door that swings by turning a pivot about its local Y axis in a coroutine. Impacts and
 * keys can lock it, force it open or break it off. ToggleDoor flips the open state and restarts
 * the swing. An assigned locker keeps the door locked until repeated hard hits knock it off or a
 * key whose KeyID matches DooRiD releases it. Hard impacts also wear down DoorHealth until the
 * door gets a Rigidbody, is unparented and this component removes itself.
 */
using System.Collections;
using UnityEngine;

public class PhysicsDoor : MonoBehaviour
{
    [SerializeField] private float Angle = 120f;
    [SerializeField] private float speed = 2f;
    [SerializeField] private Transform pivot;
    [SerializeField] private bool IsOpen;
    [SerializeField] private bool SmartDoor;
    [SerializeField] private bool IsLocked;
    [SerializeField] private bool blockedDoor;
    [Header("Lock")]
    [SerializeField] private float HealthLock = 2f;
    [Header("Door")]
    [SerializeField] private float DoorHealth = 10f;
    [SerializeField] private string DooRiD = "";
    [Header("Door handle")]
    [SerializeField] private Transform handle;
    [SerializeField] private string chair;
    [Header("Sounds")]
    [SerializeField] private AudioClip[] audioClips;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private Coroutine Sounds;
    [SerializeField] private bool PlayAudio;
    [SerializeField] private GameObject locker, Door;
    private Quaternion targetrotation;
    private Coroutine Animation;
    public float StartAngle;
    private Quaternion startPivotRotation;
    private float startPivotAngle;
    void Start()
    {
        // Lock state comes only from whether a locker is assigned, overriding the serialized
        // IsLocked.
        if (locker != null)
        {
            IsLocked = true;
        }
        else
        {
            IsLocked = false;
        }
        if (pivot == null)
        {
            // Without a pivot, the door turns about its own transform.
            pivot = this.transform;
        }
        // The closed pose is recorded once, so the open target is always Angle degrees past it.
        startPivotRotation = pivot.localRotation;
        startPivotAngle = pivot.localEulerAngles.y;
    }
    public void ToggleDoor()
    {
        if (!blockedDoor)
        {
            if (IsLocked == true)
            {
                return;
            }
            IsOpen = !IsOpen;
            // Stopping the running swing lets a toggle mid-motion reverse from the current angle.
            if (Animation != null)
            {
                StopCoroutine(Animation);
            }
            Animation = StartCoroutine(OpenDoor());
        }
        // The sound plays on every call, including when the door is locked or blocked and does not
        // move.
        audioSource.PlayOneShot(audioClips[0]);
    }
    private IEnumerator OpenDoor()
    {
        // Open targets startPivotAngle plus Angle, for example 0 to 120 degrees; closed returns to
        // the start.
        float targetAngle = IsOpen ? startPivotAngle + Angle : startPivotAngle;
        Quaternion targetrotation = Quaternion.Euler(startPivotRotation.eulerAngles.x, targetAngle, startPivotRotation.eulerAngles.z);
        while (Quaternion.Angle(pivot.localRotation, targetrotation) > 0.1f)
        {
            // speed is in degrees per second, so the default of 2 takes 60 seconds to turn 120
            // degrees.
            pivot.localRotation = Quaternion.RotateTowards(pivot.localRotation, targetrotation, Time.deltaTime * speed);
            // While swinging, the door sits on IgnorePlayer; it returns to Default once it reaches
            // the target.
            gameObject.layer = LayerMask.NameToLayer("IgnorePlayer");
            yield return null;
        }
        // Snaps the last 0.1 degrees so the final pose is exact.
        pivot.localRotation = targetrotation;
        gameObject.layer = LayerMask.NameToLayer("Default");
    }
    private void OnCollisionEnter(Collision collision)
    {
        Keys key = collision.collider.GetComponent<Keys>();
        // Only impacts faster than 2 damage the lock or the door.
        if (collision.relativeVelocity.magnitude > 2f)
        {
            if (locker != null)
            {
                IsLocked = true;
                // Each hit removes 0.5, so the default 2 breaks the lock on the fourth hard
                // impact.
                HealthLock -= 0.5f;
                HealthLock = Mathf.Clamp(HealthLock, 0, 10f);
                if (HealthLock <= 0f)
                {
                    // The lock falls off as a loose, grabbable body and the door unlocks.
                    Rigidbody rb = locker.AddComponent<Rigidbody>();
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                    rb.gameObject.layer = LayerMask.NameToLayer("GrabItems");
                    locker = null;
                    IsLocked = false;
                }
            }
            if (Door != null)
            {
                // At 0.2 per hit, the default 10 takes 50 hard impacts.
                DoorHealth -= 0.2f;
                DoorHealth = Mathf.Clamp(DoorHealth, 0, 10);
                if (DoorHealth <= 0)
                {
                    Rigidbody rb = Door.GetComponent<Rigidbody>();
                    if (rb == null)
                    {
                        rb = Door.AddComponent<Rigidbody>();
                    }
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                    // Destroy is deferred to the end of the frame, so the unparenting below and
                    // the key checks still run; after that the door moves only by physics.
                    Destroy(GetComponent<PhysicsDoor>());
                    Door.transform.SetParent(null);
                }
            }
        }
        if (key != null)
        {
            // A matching key detaches the lock as a light dynamic body, whatever the impact speed.
            if (key.KeyID == DooRiD)
            {
                if (locker != null)
                {
                    Rigidbody rb = locker.GetComponent<Rigidbody>();
                    if (rb == null)
                    {
                        rb = locker.AddComponent<Rigidbody>();
                    }
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                    // Continuous detection keeps the small falling lock from passing through thin
                    // colliders.
                    rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
                    rb.gameObject.layer = LayerMask.NameToLayer("GrabItems");
                    rb.mass = 0.5f;
                    locker.transform.SetParent(null);
                    locker = null;
                    IsLocked = false;
                }
            }
            else if (key.DoorID == chair)
            {
                // A key whose DoorID equals the chair string is fixed in place: its Rigidbody is
                // removed and its local rotation ends at Euler 30, 90, 0.
                if (handle != null)
                {
                    Rigidbody rb = key.GetComponent<Rigidbody>();
                    Destroy(rb);
                    Vector3 Rotation = new Vector3(30, 90, 0);
                    key.gameObject.transform.localRotation = handle.localRotation;
                    key.gameObject.transform.localRotation = Quaternion.Euler(Rotation);
                }
            }
        }
    }
}
