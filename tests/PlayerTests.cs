/*
 * Checks the first-person controller in the game scene: walking, jumping, mouse look with its
 * pitch clamp, field of view while moving forward, the right-button look lock and head bob.
 * Distances come from frame counts; for example, 20 frames of A move the player 3.2 units, which
 * is 0.16 a frame.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : Play
{
    private static Transform Player => Find("Player").transform;
    private static AudioSource Steps => Get<AudioSource>("Player");

    [Fact]
    public void WalkingMovesAtWalkSpeedOnTheFloorWithFootstepsByFloorTag()
    {
        Frames(20, KeyCode.A);
        // Walking keeps the player's y at 1 and gives two footsteps in 20 frames, whose clip
        // follows the floor's tag.
        Assert.Equal(-3.2f, Player.position.x, 2);
        Assert.Equal(1f, Player.position.y, 3);
        Assert.Equal(2, Steps.playCount);
        Assert.StartsWith("Metal", Steps.lastPlayed.name);
        // 17 more frames, about 2.7 units further at 0.16 a frame, reach a floor whose steps play
        // a Wood clip.
        Frames(17, KeyCode.A);
        Assert.StartsWith("Wood", Steps.lastPlayed.name);
    }

    [Fact]
    public void SpaceJumpsAndGravityBringsThePlayerBack()
    {
        // Two frames after the Space frame the player is above 1.05, and 30 frames later it is
        // back on the floor at y 1.
        Frames(1, KeyCode.Space);
        Frames(2);
        Assert.True(Player.position.y > 1.05f);
        Frames(30);
        Assert.Equal(1f, Player.position.y, 3);
    }

    [Fact]
    public void MouseTurnsTheBodyAndPitchesTheCameraWithinTheLimit()
    {
        var camera = Find("Camera").transform;
        Look(30f, 0f);
        Assert.Equal(30f, Player.rotation.eulerAngles.y, 2);
        // A 200 degree pitch in one frame is clamped to 80.
        Look(0f, 200f);
        Assert.Equal(80f, camera.localEulerAngles.x, 2);
        // 20 frames of W widen the field of view past 74, and 20 idle frames bring it back below
        // 66.
        Frames(20, KeyCode.W);
        Assert.True(Get<Camera>("Camera").fieldOfView > 74f);
        Frames(20);
        Assert.True(Get<Camera>("Camera").fieldOfView < 66f);
    }

    [Fact]
    public void HoldingTheRightButtonStopsTheViewTurning()
    {
        // Mouse1 is pressed a frame early. The Look made while holding it leaves yaw at 0, and
        // after a frame without it the same Look turns the body 30 degrees.
        Frames(1, KeyCode.Mouse1);
        Look(30f, 0f, KeyCode.Mouse1);
        Assert.Equal(0f, Player.rotation.eulerAngles.y, 2);
        Frames(1);
        Look(30f, 0f);
        Assert.Equal(30f, Player.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void TheCameraHolderBobsAndRollsWhileStrafing()
    {
        var holder = Find("CameraHolder").transform;
        // 12 frames of strafing move CameraHolder off its rest height of 0.7 and roll it by 1 to 2
        // degrees; 60 idle frames return it to 0.7.
        Frames(12, KeyCode.A);
        Assert.NotEqual(0.7f, holder.localPosition.y, 3);
        Assert.True(holder.localEulerAngles.z > 1f && holder.localEulerAngles.z <= 2f);
        Frames(60);
        Assert.Equal(0.7f, holder.localPosition.y, 3);
    }
}
