/*
 * When E is pressed, casts the interaction ray from the screen centre and toggles a PhysicsDoor
 * found on the hit collider's GameObject.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{
    [SerializeField] private PlayerInteract playerInteract;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.E))
        {
            if(playerInteract.tryRaycast(out var hit))
            {
                if(hit.collider.TryGetComponent(out PhysicsDoor door))
                {
                    door.ToggleDoor();
                }
            }
        }
    }
}
