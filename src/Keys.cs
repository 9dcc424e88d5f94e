/*
 * Plain data read by PhysicsDoor on collision to match its IDs.
 */
using UnityEngine;

public class Keys : MonoBehaviour
{
    public string KeyID = "";
    public string DoorID = "";
}
