/*
 * Gives first-person mouse look. Each frame it widens or narrows the field of view depending on
 * whether PlayerMovement reports movement. Unless the right mouse button is held, it then applies
 * mouse pitch to the camera transform and yaw to this body and raises onCamera. Start locks and
 * hides the cursor and needs a PlayerMovement on the same GameObject.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [Header("Link")]
    [SerializeField] private Transform cam;
    [SerializeField] private UnityEngine.Camera cams;
    public Transform CameraTransform => cam;
    public UnityEngine.Camera Camera => cams;

    [Header("Mouse")]
    [SerializeField] private float lookSpeed = 2f;
    /// <summary>
    /// Pitch is clamped to plus or minus this many degrees.
    /// </summary>
    [SerializeField] private float lookXLimit = 80f; 

    [Header("Additions")]
    [SerializeField] private float Maxfov = 75f;
    [SerializeField] private float Minfov = 65f;

    private float rotationX;
    private bool rotating;
    private PlayerMovement movement;

    public event System.Action onCamera;

    private void Start()
    {
        movement = GetComponent<PlayerMovement>();
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }


    private void Update()
    {
        Fovadjust();
        View();

        // Rotating runs after View, so a right-button press only stops the look from the next
        // frame.
        Rotating();
    }

    private void View()
    {
        if (!rotating)
        {
            float mouseX = Input.GetAxis("Mouse X") * lookSpeed;
            float mouseY = Input.GetAxis("Mouse Y") * lookSpeed;

            // The mouse Y value is subtracted so that moving the mouse up gives a negative x
            // rotation, which tilts the camera up.
            rotationX -= mouseY;
            rotationX = Mathf.Clamp(rotationX, -lookXLimit, lookXLimit);

            cam.localRotation = Quaternion.Euler(rotationX, 0, 0);
            transform.Rotate(Vector3.up * mouseX);
            onCamera?.Invoke();
        }
            
    }

    private void Rotating()
    {
        if (Input.GetMouseButtonDown(1))
        {
            rotating = true;
        }

        if (Input.GetMouseButtonUp(1))
        {
            rotating = false;
        }
    }

    private void Fovadjust()
    {
        if (movement.isMoving)
            cams.fieldOfView = Mathf.Lerp(cams.fieldOfView, Maxfov, 10 * Time.deltaTime);
        else
            cams.fieldOfView = Mathf.Lerp(cams.fieldOfView, Minfov, 10 * Time.deltaTime);
    }
}
