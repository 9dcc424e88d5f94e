/*
 * Covers the physics grab. GrabCrate in Play aims 45 degrees right and 42 down at Crate and holds
 * E for 30 frames, after which the crate floats at HoldPoint with gravity off. Each fact then
 * changes one input, such as releasing E, turning away, scrolling, the mouse buttons, or F and G
 * for the hand item, and checks the body.
 */
using UnityEngine;
using Xunit;

public class GrabTests : Play
{
    private static Rigidbody Crate => Get<Rigidbody>("Crate");
    private static Transform HoldPoint => Find("HoldPoint").transform;

    [Fact]
    public void HoldingEKeepsALightBodyAtTheHoldPointAndLettingGoDropsIt()
    {
        GrabCrate();
        Assert.False(Crate.useGravity);
        Assert.True(Vector3.Distance(Crate.position, HoldPoint.position) < 0.3f);
        Assert.Equal(1, Get<AudioSource>("Player").playCount);
        // One frame without E lets go, so gravity returns, and after 40 frames the crate settles
        // at y 0.25.
        Frames(1);
        Assert.True(Crate.useGravity);
        Frames(40);
        Assert.Equal(0.25f, Crate.position.y, 2);
    }

    [Fact]
    public void ABodyPulledPastTheMaxHoldDistanceIsLetGo()
    {
        GrabCrate();
        string log = Logged(() =>
        {
            // A 180 degree turn while holding E drags the crate past the maximum hold distance, so
            // it must be let go, and the output captured by Logged must show no exception.
            Look(180f, 0f, KeyCode.E);
            Frames(1, KeyCode.E);
        });
        Assert.True(Crate.useGravity);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void ScrollMovesTheHoldPointWithinItsLimits()
    {
        GrabCrate();
        // Runs a frame straight through PlayerLoop with 1 as the last argument, which Frames
        // always leaves at 0, and expects the hold point to end exactly 2 units from the camera.
        PlayerLoop.RunFrame(new[] { KeyCode.E }, default, 1f);
        Assert.Equal(2f, Vector3.Distance(HoldPoint.position, Find("Camera").transform.position), 3);
    }

    [Fact]
    public void TheRightButtonTurnsTheHeldBodyWithTheMouse()
    {
        GrabCrate();
        Quaternion before = Crate.rotation;
        // The first frame presses Mouse1 alone. Over the next 10 frames a mouse move of 5 would
        // turn the view 10 degrees a frame at look speed 2, but the crate turns instead and the
        // player's yaw stays at the 45 set by GrabCrate.
        Frames(1, KeyCode.E, KeyCode.Mouse1);
        Frames(10, new Vector2(5f, 0f), KeyCode.E, KeyCode.Mouse1);
        Assert.True(Quaternion.Angle(before, Crate.rotation) > 20f);
        Assert.Equal(45f, Find("Player").transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void TheLeftButtonThrowsTheHeldBodyAlongTheView()
    {
        GrabCrate();
        // Mouse0 throws: gravity returns and the speed along the camera's forward must exceed 4.
        Frames(1, KeyCode.E, KeyCode.Mouse0);
        Assert.True(Crate.useGravity);
        Assert.True(Vector3.Dot(Crate.linearVelocity, Find("Camera").transform.forward) > 4f);
    }

    [Fact]
    public void AHeavyBodyIsNotTaken()
    {
        // Aims at Barrel instead; 10 frames of E leave its gravity on and play no grab sound, so
        // it counts as too heavy.
        Look(-45f, 26f);
        Frames(10, KeyCode.E);
        Assert.True(Get<Rigidbody>("Barrel").useGravity);
        Assert.Equal(0, Get<AudioSource>("Player").playCount);
    }

    [Fact]
    public void FCarriesAnItemInTheHandAndGDropsItWithAPush()
    {
        Look(26.565f, 0f);
        // F parents Picture to HandPoint as a kinematic body 0.3 ahead in the hand's local space,
        // turned 90 degrees about y.
        Frames(1, KeyCode.F);
        Transform picture = Find("Picture").transform, hand = Find("HandPoint").transform;
        Assert.Same(hand, picture.parent);
        Assert.True(Get<Rigidbody>("Picture").isKinematic);
        Assert.Equal(0f, Vector3.Distance(picture.position, hand.position + hand.TransformDirection(new Vector3(0, 0, 0.3f))), 3);
        Assert.Equal(0f, Quaternion.Angle(picture.localRotation, Quaternion.Euler(0, 90, 0)), 1);
        // G unparents it, makes it dynamic again and pushes it at more than 50 units per second.
        Frames(1, KeyCode.G);
        Assert.Null(picture.parent);
        Assert.False(Get<Rigidbody>("Picture").isKinematic);
        Assert.True(Get<Rigidbody>("Picture").linearVelocity.magnitude > 50f);
    }
}
