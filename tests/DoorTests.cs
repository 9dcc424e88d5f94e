/*
 * Exercises the door in the game scene: a thrown key or repeated crate hits free the lock, E
 * swings the unlocked door on DoorPivot, and enough hard hits tear the door loose. Crate hits come
 * from Play.Launch, each one placing the body, setting its speed and running 30 frames.
 */
using UnityEngine;
using Xunit;

public class DoorTests : Play
{
    private static Transform Pivot => Find("DoorPivot").transform;
    private static GameObject Lock => Find("Lock");

    /// <summary>
    /// Places Crate just in front of the door at z = 2.15, moving along +z at the given speed, as
    /// many times as asked.
    /// </summary>
    private static void HitDoor(float speed, int times) => Launch("Crate", new Vector3(0, 1, 2.15f), new Vector3(0, 0, speed), times);

    [Fact]
    public void TheFittingKeyThrownAtTheDoorUnlocksItAndEOpensAndClosesIt()
    {
        // Looks 60 degrees down and grabs the key lying there with E, then looks level again while
        // still holding E.
        Look(0f, 60f);
        Frames(1, KeyCode.E);
        Look(0f, -60f, KeyCode.E);
        Frames(40, KeyCode.E);
        // Mouse0 while holding throws the key at the door; 20 frames later the lock has fallen
        // off, unparented and with a body of mass 0.5.
        Frames(1, KeyCode.E, KeyCode.Mouse0);
        Frames(20);
        Assert.Null(Lock.transform.parent);
        Assert.Equal(0.5f, Lock.GetComponent<Rigidbody>().mass);
        Frames(1, KeyCode.E);
        Frames(55);
        // Once unlocked, E and 55 frames turn the pivot to a local yaw of 270.
        Assert.Equal(270f, Pivot.localEulerAngles.y, 1);
        // Tilting 9.5 degrees up aims back at the door, so the second E closes it to identity;
        // each move plays the door sound once.
        Look(-9.5f, 0f);
        Frames(1, KeyCode.E);
        Frames(55);
        Assert.Equal(0f, Quaternion.Angle(Pivot.localRotation, Quaternion.identity), 1);
        Assert.Equal(2, Get<AudioSource>("Door").playCount);
    }

    [Fact]
    public void ALockedDoorDoesNotMove()
    {
        Frames(1, KeyCode.E);
        Frames(55);
        Assert.Equal(0f, Quaternion.Angle(Pivot.localRotation, Quaternion.identity), 1);
    }

    [Fact]
    public void HardHitsWearTheLockOffAndThenBreakTheDoorOffItsFrame()
    {
        // At speed 5 the first hit only wears the lock, which still has no Rigidbody. The second
        // knocks it off onto the GrabItems layer, where it drops below 0.5.
        HitDoor(5f, 1);
        Assert.Null(Lock.GetComponent<Rigidbody>());
        HitDoor(5f, 1);
        Assert.NotNull(Lock.GetComponent<Rigidbody>());
        Assert.Equal(LayerMask.NameToLayer("GrabItems"), Lock.layer);
        Assert.True(Lock.transform.position.y < 0.5f);
        // Hits three and four leave PhysicsDoor in place, and the fifth removes it and frees the
        // door as its own unparented body.
        HitDoor(5f, 2);
        Assert.NotNull(Get<PhysicsDoor>("Door"));
        HitDoor(5f, 1);
        Assert.Null(Get<PhysicsDoor>("Door"));
        Assert.Null(Find("Door").transform.parent);
        Assert.NotNull(Get<Rigidbody>("Door"));
    }

    [Fact]
    public void SoftHitsLeaveTheLock()
    {
        // Three hits at 1.5 are all too slow to wear the lock.
        HitDoor(1.5f, 3);
        Assert.Null(Lock.GetComponent<Rigidbody>());
        Assert.NotNull(Lock.transform.parent);
    }

    [Fact]
    public void AHandleKeyHangsOnTheHandleAndLeavesTheDoorLocked()
    {
        // A HandleKey sent at 1 unit per second loses its body and hangs at local rotation (30,
        // 90, 0), but the lock stays and E cannot open the door.
        Launch("HandleKey", new Vector3(0, 1, 2.2f), new Vector3(0, 0, 1f));
        Assert.Null(Get<Rigidbody>("HandleKey"));
        Assert.Equal(0f, Quaternion.Angle(Find("HandleKey").transform.localRotation, Quaternion.Euler(30, 90, 0)), 1);
        Assert.NotNull(Lock.transform.parent);
        Frames(1, KeyCode.E);
        Frames(55);
        Assert.Equal(0f, Quaternion.Angle(Pivot.localRotation, Quaternion.identity), 1);
    }
}
