/*
 * Bobs and tilts a camera that sits under a CharacterController. While movement input exceeds 0.1
 * and the controller is grounded, the local height follows a sine of an accumulating timer.
 * Otherwise the timer resets and the position eases back to its start. Horizontal input separately
 * rolls the object around its local z axis.
 */
using UnityEngine;

public class HeadBobing : MonoBehaviour
{
    
    [Header("Bobbing")]
    [SerializeField] private float bobAmount = 0.05f;
    [SerializeField] private float SpeedWalk = 10f;
    
    [Header("Rotation")]
    [SerializeField] private float tilt = 2f;
    [SerializeField] private float TiltSpeed = 5f;
    
    private float timer;
    private Vector3 defaultPos;
    private CharacterController controller;

    private void Start()
    {
        defaultPos = transform.localPosition;
        controller = GetComponentInParent<CharacterController>();
    }

    private void Update()
    {
        HandleHeadBob();
        HandleHorizontalTilt();
    }

    private void HandleHeadBob()
    {
        Vector3 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        
        if(input.magnitude > 0.1f && controller.isGrounded)
        {
            timer += Time.deltaTime * SpeedWalk;
            // With SpeedWalk 10, one full bob cycle takes about 0.63 seconds (2π / 10).
            float bob = Mathf.Sin(timer) * bobAmount;
            transform.localPosition = new Vector3(defaultPos.x, defaultPos.y + bob, defaultPos.z);
        }
        else
        {
            timer = 0f;
            transform.localPosition = Vector3.Lerp(transform.localPosition, defaultPos, Time.deltaTime * SpeedWalk);
        }
    }

    private void HandleHorizontalTilt()
    {
        // Full right input (axis 1) with tilt 2 aims for a roll of -2 degrees.
        float targetTilt = -Input.GetAxis("Horizontal") * tilt;
        // LerpAngle handles the wrap in localEulerAngles, which reports -2 degrees as 358.
        float currentTilt = Mathf.LerpAngle(transform.localEulerAngles.z, targetTilt, Time.deltaTime * TiltSpeed);
        transform.localRotation = Quaternion.Euler(0, 0, currentTilt);
    }
}
