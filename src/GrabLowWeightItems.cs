/*
 * Lets the player carry light rigidbodies in front of the camera while E is held, spin them with
 * the right mouse button and throw them with the left. Separately, F parents an item that has
 * ItemsStats to a hand point and G drops it. Update reads input and switches state, while
 * FixedUpdate pulls the held body toward Holdpoint with spring-like force and torque. The rb field
 * is the grabbed body, and non-null means something is held; Release and Throw clear it and
 * restore gravity, low damping and the GrabItems layer. Items held in the hand are tracked only as
 * children of handpoint, not through rb.
 */
using UnityEngine;
public class GrabLowWeightItems : MonoBehaviour
{
    [Header("PlayerScripts")]
    [SerializeField] private PlayerInteract interact;
    [SerializeField] private AirScript air;
    [Header("Links")]
    [SerializeField] private Camera cam;
    [SerializeField] private Transform Holdpoint;
    [SerializeField] private LayerMask GrabbableItem;
    [Header("Distance")]
    [SerializeField, Range(0.1f, 5f)] private float ScrollSpeed = 2f;
    [SerializeField, Range(0f, 2f)] private float MinHoldDistance = 1.5f;
    [SerializeField, Range(2f, 5f)] private float MaxHoldDistance = 2f;
    [Header("Grab")]
    [SerializeField, Range(0f, 200f)] private float forceSpeed;
    [SerializeField, Range(0f, 250f)] private float ThrowSpeed;
    [Header("Rotate")]
    [SerializeField, Range(0f, 250f)] private float RotateSpeed = 2f;
    [SerializeField, Range(0f, 64f)] private float linearDamping = 4f;
    [SerializeField, Range(0f, 64f)] private float angularDamping = 15f;
    /// <summary>
    /// Holding distance from the camera; Grab resets it to MinHoldDistance, and scrolling moves it
    /// between Min and Max.
    /// </summary>
    private float currentDistance = 1.5f;
    [SerializeField] private float rotate = 1f;
    [SerializeField] private Transform handpoint;
    [Header("Audio")]
    [SerializeField] AudioSource audioSource;
    [SerializeField] AudioClip[] audioClips;
    private Rigidbody rb;
    private Vector3 axis = Vector3.zero;
    private float angle;
    private bool RotationManually;
    private float mouseXInput;
    private float mouseYInput;
    /// <summary>
    /// The body's rotation relative to the camera, captured at grab time, so the item keeps its
    /// orientation as the view turns.
    /// </summary>
    private Quaternion grabRotationOffset;
    /// <summary>
    /// The grab point in the body's local space, so force can be applied there instead of at the
    /// centre.
    /// </summary>
    private Vector3 localHitPoint;
    private void Update()
    {
        mouseXInput = Input.GetAxis("Mouse X");
        mouseYInput = Input.GetAxis("Mouse Y");
        if (Input.GetKeyDown(KeyCode.E))
        {
            // Holding Left Alt while pressing E skips the grab.
            if (!Input.GetKey(KeyCode.LeftAlt))
            {
                RotationManually = false;
                Grab();
            }
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            // E works as a hold: releasing the key drops the item.
            Release();
        }
        if (Input.GetMouseButton(0))
        {
            // Throw clears rb, so holding the button throws only once per grab.
            Throw();
        }
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0 && rb)
        {
            // With Min 1.5, Max 2 and ScrollSpeed 2, a scroll of 0.1 moves the distance from 1.5
            // to 1.7, and Holdpoint moves along the camera's forward.
            currentDistance = Mathf.Clamp(currentDistance + scroll * ScrollSpeed, MinHoldDistance, MaxHoldDistance);
            Vector3 targetPos = cam.transform.position + cam.transform.forward * currentDistance;
            Holdpoint.position = targetPos;
        }
        if (Input.GetMouseButtonDown(1))
        {
            if (rb)
            {
                // GetKeyUp is true only on the frame E is released, so manual rotation is not
                // entered on that frame.
                if (!Input.GetKeyUp(KeyCode.E))
                {
                    RotationManually = true;
                }
            }
        }
        if (Input.GetMouseButtonUp(1))
        {
            if (rb)
            {
                rb.angularDamping = angularDamping;
                RotationManually = false;
                // Ending manual rotation recaptures the offset and the grab point, so
                // camera-follow resumes from the new orientation instead of snapping back.
                grabRotationOffset = Quaternion.Inverse(cam.transform.rotation) * rb.rotation;
                localHitPoint = rb.transform.InverseTransformPoint(Holdpoint.position);
            }
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            // F works only when nothing is grabbed with E.
            if (!rb)
            {
                PickUpItems();
            }
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            DropItem();
        }
    }
    public void Grab()
    {
        if (interact.GrabItemRayCast(GrabbableItem, out RaycastHit hit))
        {
            if (hit.rigidbody)
            {
                // Only bodies with a mass under 50 can be grabbed; heavier hits are ignored.
                if (hit.rigidbody.mass < 50f)
                {
                    rb = hit.rigidbody;
                    rb.useGravity = false;
                    rb.isKinematic = false;
                    rb.angularDamping = angularDamping;
                    rb.linearDamping = linearDamping;
                    // Later, the camera rotation multiplied by this offset reproduces the body's
                    // current world rotation.
                    grabRotationOffset = Quaternion.Inverse(cam.transform.rotation) * rb.rotation;
                    localHitPoint = rb.transform.InverseTransformPoint(hit.point);
                    currentDistance = MinHoldDistance;
                    Holdpoint.position = cam.transform.position + cam.transform.forward * currentDistance;
                    rb.interpolation = RigidbodyInterpolation.Interpolate;
                    // The body stays on this layer while held; Release and Throw switch it to
                    // GrabItems.
                    rb.gameObject.layer = LayerMask.NameToLayer("GrabItemsSimple");
                    // The first clip is the grab sound; playback is skipped if the clips or the
                    // source are missing.
                    if (audioClips != null && audioClips.Length > 0)
                    {
                        if (audioClips[0] && audioSource)
                        {
                            audioSource.PlayOneShot(audioClips[0]);
                        }
                    }
                }
            }
        }
    }
    private void Release()
    {
        if (rb)
        {
            rb.useGravity = true;
            // Restores gravity and small damping so the body falls normally.
            rb.linearDamping = 0.05f;
            rb.angularDamping = 0.05f;
            rb.gameObject.layer = LayerMask.NameToLayer("GrabItems");
            rb = null;
        }
    }
    private void FixedUpdate()
    {
        if (rb)
        {
            if (RotationManually)
            {
                Vector3 directionToPoint = Holdpoint.position - rb.worldCenterOfMass;
                // While the body is spun by mouse, the pull acts at the centre of mass and so adds
                // no torque against the spin.
                rb.AddForce(directionToPoint * forceSpeed * rb.mass, ForceMode.Force);
            }
            else
            {
                Vector3 pointA = rb.transform.TransformPoint(localHitPoint);
                Vector3 pointB = Holdpoint.position;
                Vector3 directionToPoint = pointB - pointA;
                // The force is the gap times mass, so it acts like a spring with similar
                // acceleration for any mass; applying it at the grab point also swings the body
                // about that point.
                rb.AddForceAtPosition(directionToPoint * forceSpeed * rb.mass, pointA);
            }
            // If the body lags more than MaxHoldDistance behind Holdpoint, for example when stuck
            // behind a wall, it is dropped.
            if (Vector3.Distance(Holdpoint.position, rb.position) > MaxHoldDistance)
            {
                Release();
                return;
            }
            if (RotationManually)
            {
                Rotates();
            }
            else
            {
                Quaternion targetRotation = cam.transform.rotation * grabRotationOffset;
                Quaternion currentRotation = rb.rotation;

                (targetRotation * Quaternion.Inverse(currentRotation)).ToAngleAxis(out angle, out axis);
                // ToAngleAxis returns an angle from 0 to 360; mapping values above 180 to
                // negatives takes the shorter way round, so 270 becomes -90.
                if (angle > 180f)
                {
                    angle -= 360f;
                }
                // Bodies with a mass under 1 get a tiny torque gain and throw speed; this
                // overwrites the inspector values of rotate and ThrowSpeed on every physics step
                // while held.
                if (rb.mass < 1)
                {
                    rotate = 0.002f;
                    ThrowSpeed = 0.1f;
                }
                else
                {
                    rotate = 5f;
                    ThrowSpeed = 10f;
                }
                // The torque grows with the angle error and turns the body toward its
                // camera-relative target.
                Vector3 torque = axis * angle; 
                rb.AddTorque(torque * rotate, ForceMode.Force);
            }
        }
    }
    private void Throw()
    {
        if (rb)
        {
            Vector3 direction = cam.transform.forward;
            rb.useGravity = true;
            rb.linearDamping = 0.05f;
            rb.angularDamping = 0.05f;
            rb.AddForce(direction * ThrowSpeed, ForceMode.Impulse);
            // A random spin scaled by mass makes each throw tumble differently.
            rb.AddTorque(Random.insideUnitSphere * 0.5f * rb.mass, ForceMode.Impulse);
            rb.gameObject.layer = LayerMask.NameToLayer("GrabItems");
            rb = null;
        }
    }
    private void Rotates()
    {
        if (rb)
        {
            Vector3 rotationY = cam.transform.up * -mouseXInput * RotateSpeed;
            Vector3 rotationX = cam.transform.right * mouseYInput * RotateSpeed;
            // VelocityChange ignores mass, so the same mouse movement spins light and heavy items
            // equally.
            rb.AddTorque(rotationY + rotationX, ForceMode.VelocityChange);
        }
    }
    private void PickUpItems()
    {
        if (interact.tryRaycast(out RaycastHit hit))
        {
            if (hit.transform.TryGetComponent<ItemsStats>(out var itemsStats))
            {
                // This local rb shadows the field, so the E-grab state is left untouched.
                Rigidbody rb = itemsStats.GetComponent<Rigidbody>();
                rb.transform.SetParent(handpoint, true);
                rb.interpolation = RigidbodyInterpolation.None;
                rb.gameObject.layer = LayerMask.NameToLayer("HeldItem");
                // Kinematic, so physics does not pull the item out of the hand while it is
                // parented.
                rb.isKinematic = true;
                // Offset is measured along the hand's local axes; the final local rotation comes
                // from the item's stored Euler angles.
                rb.transform.position = handpoint.position + handpoint.TransformDirection(itemsStats.Offset);
                rb.transform.rotation = handpoint.rotation;
                rb.transform.localRotation = Quaternion.Euler(itemsStats.Rotation);
            }
        }
    }
    private void DropItem()
    {
        float dropForce = 100f;
        Vector3 direction = cam.transform.forward;
        // Each G press drops only the first Rigidbody found under the hand.
        if (handpoint.childCount >= 1)
        {
            Rigidbody rb = handpoint.GetComponentInChildren<Rigidbody>();
            rb.isKinematic = false;
            rb.transform.SetParent(null);
            // Once the item is unparented, its local position equals its world position, so it
            // appears at Holdpoint before the impulse of 100 along the camera's forward.
            rb.transform.localPosition = Holdpoint.position;
            rb.AddForce(direction * dropForce,ForceMode.Impulse);
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            rb.gameObject.layer = LayerMask.NameToLayer("GrabItems");
        }
    }
}
