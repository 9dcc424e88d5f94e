/*
 * Drives a CharacterController from axis input with gravity and jumping, and plays footstep sounds
 * picked by the tag of the surface below. Update runs HandleMovement and then HandleSound.
 * Movement sets the IsMoving flag, which the footstep timer and PlayerCamera read, and onMove
 * reports the current speed every frame.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private Transform cameraHolder;

    [SerializeField] private PlayerInteract interact;

    [Header("Audio")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip[] Wooden;
    [SerializeField] private AudioClip[] Metal;
    [SerializeField] private float BaseRate = 0.5f;

    [SerializeField] private float WalkSpeed = 8f;

    /// <summary>
    /// MaxSpeed is only the starting speed; the first grounded frame replaces it with WalkSpeed.
    /// </summary>
    private float MaxSpeed = 100;
    
    private AudioClip lastPlayedClip;

    private float cooldown;

    [Header("Movement")]
    [SerializeField] private float CurrentSpeed;

    public float Speed => CurrentSpeed;

    private bool IsMoving;

    public bool isMoving => IsMoving;

    private Vector3 move;

    [Header("Gravity")]
    [SerializeField] private float gravity = 20f;
    [SerializeField] private float jumpforce = 2f;
    private float verticalVelocity;
    private bool Isjumping;

    private Vector3 cameraStartPos;

    private CharacterController controller;

    private void Start()
    {
        controller = GetComponent<CharacterController>();

        cameraStartPos = cameraHolder.localPosition;

        CurrentSpeed = MaxSpeed;
    }

    private void Update()
    {
        HandleMovement();
        HandleSound();
    }

    public event System.Action<float> onMove;

    private void HandleMovement()
    {
        bool isGrounded = controller.isGrounded;
        
        float x = Input.GetAxis("Horizontal");
        float z = Input.GetAxis("Vertical");

        if (isGrounded)
        {
            // Holding a small negative value while grounded keeps the controller pressed to the
            // floor, so isGrounded stays true and gravity does not pile up.
            if (verticalVelocity < 0)
            {
                verticalVelocity = -2f;
            }

            // Jumping runs after that reset, so a held Space overrides it with jumpforce.
            Jumping();

            CurrentSpeed = WalkSpeed;

            // Direction is recomputed only on the ground, so in the air the player keeps the last
            // grounded direction and speed.
            move = transform.right * x + transform.forward * z;


            IsMoving = (Mathf.Abs(x) > 0.1f || Mathf.Abs(z) > 0.1f);
        }

        // With gravity 20 and jumpforce 2, the rise lasts about 0.1 seconds (2 / 20) before the
        // fall begins.
        verticalVelocity -= gravity * Time.deltaTime;

        Vector3 velocity = move * CurrentSpeed;
        velocity.y = verticalVelocity;

        controller.Move(velocity * Time.deltaTime);

        onMove?.Invoke(CurrentSpeed);
    }
    
    private void Jumping()
    {
        // Holding Space relaunches on every grounded frame, not only on the first press.
        Isjumping = Input.GetKey(KeyCode.Space);

        if (Isjumping)
        {
           verticalVelocity = jumpforce;
        }
    }

    private void PlaySound()
    {
        if (controller.isGrounded && isMoving)
        {
            // The surface is found with a 1.5-unit downward ray from the player's origin; if
            // nothing is hit, no step sound plays.
            if (Physics.Raycast(transform.position, Vector3.down, out var hit, 1.5f))
            {
                AudioClip clip = null;

                switch (hit.collider.tag)
                {
                    case "Metal":
                        clip = GetRandomClip(Metal);
                        break;
                    case "Wooden":
                        clip = GetRandomClip(Wooden);
                        break;
                    // Untagged or other surfaces use the metal clips.
                    default:
                        clip = GetRandomClip(Metal);
                        break;
                }

                if (clip != null)
                {
                    audioSource.PlayOneShot(clip, 0.4f);
                }
            }
        }
    }

    private void HandleSound()
    {
        // Both clip arrays must be non-empty, or no footsteps play at all.
        if (!controller.isGrounded || !IsMoving || Metal.Length == 0 || Wooden.Length == 0)
            return;

        cooldown -= Time.deltaTime;

        if(cooldown <= 0)
        {
            PlaySound();

            // IsMoving is already true at this point, so with BaseRate 0.5 steps come every 0.325
            // seconds.
            float stepInterval = BaseRate;

            if(isMoving)
            {
                stepInterval *= 0.65f;
            }

            cooldown = stepInterval;
        }
    }

    private AudioClip GetRandomClip(AudioClip[] audioClip)
    {
        if (audioClip.Length == 0) return null;

        if (audioClip.Length == 1) return audioClip[0];

        AudioClip newClip = audioClip[Random.Range(0, audioClip.Length)];

        // The clip is redrawn until it differs from the previous one, so no clip plays twice in a
        // row. lastPlayedClip is shared between the metal and wooden arrays.
        while(newClip == lastPlayedClip) 
        {
            newClip = audioClip[Random.Range(0, audioClip.Length)];
        }

        lastPlayedClip = newClip;

        return newClip;
    }

}
