/*
 * Checks the pause menu and scene props in the game scene. Escape toggles the menu together with
 * time scale, cursor lock and look input, MenuScript's Continue and Exit handlers are called
 * directly, and the fire, orb, lamp and decal react to elapsed frames or the player's moves.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Play
{
    private static GameObject PauseMenu => Find("PauseMenu");

    [Fact]
    public void EscapeOpensThePauseMenuAndEscapeAgainClosesIt()
    {
        Frames(1, KeyCode.Escape);
        Assert.True(PauseMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // While paused, a 30 degree Look must not turn the player.
        Look(30f, 0f);
        Assert.Equal(0f, Find("Player").transform.rotation.eulerAngles.y, 2);
        Frames(1, KeyCode.Escape);
        Assert.False(PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void ContinueClosesTheMenuAndTheNextEscapeOpensItAgain()
    {
        Frames(1, KeyCode.Escape);
        Get<MenuScript>("PauseMenu").ContinueGame();
        Assert.False(PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Get<PlayerCamera>("Player").enabled);
        // A frame without Escape lets the key go, so the next Escape is a new press that opens the
        // menu again.
        Frames(1);
        Frames(1, KeyCode.Escape);
        Assert.True(PauseMenu.activeSelf);
        bool quit = false;
        Application.quitting += () => quit = true;
        Get<MenuScript>("PauseMenu").ExitGame();
        Assert.True(quit);
    }

    [Fact]
    public void TheSprayPutsOutTheFireWhenThePlayerTurnsToIt()
    {
        Frames(5);
        Assert.True(Get<ParticleSystem>("Fire").isPlaying);
        // Turning 180 degrees and running one more frame stop the Fire particles, which were
        // playing after the first 5 frames.
        Look(180f, 0f);
        Frames(1);
        Assert.False(Get<ParticleSystem>("Fire").isPlaying);
    }

    [Fact]
    public void TheOrbPulsesTheLampFollowsThePlayerAndTheDecalGoes()
    {
        Frames(40);
        // 40 frames in, the orb's scale and its light's intensity have moved off 1.
        Assert.NotEqual(1f, Find("Orb").transform.localScale.x, 3);
        Assert.NotEqual(1f, Get<Light>("OrbLight").intensity, 3);
        Assert.False(Get<Light>("Lamp").enabled);
        Assert.NotNull(Find("Decal"));
        // 20 frames of A switch Lamp on, and the decal is destroyed within the next 45 frames.
        Frames(20, KeyCode.A);
        Assert.True(Get<Light>("Lamp").enabled);
        Frames(45);
        Assert.Null(Find("Decal"));
    }
}
