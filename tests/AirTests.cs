/*
 * Drives the game scene through xunit facts that check the air mechanic. Walking into the lit zone
 * drains the AirBar fill, pickups refill it, low air raises post-processing and a fade panel, and
 * an empty bar ends in death, respawn and a saved score. Each fact starts from a freshly loaded
 * scene through the Play constructor and advances time only through Frames, so every expected
 * value is a frame count traced from the start position.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class AirTests : Play
{
    /// <summary>
    /// The bar's fill fraction, 1 when full; the drain checks compare it to 2 decimal places.
    /// </summary>
    private static float Fill => Get<Image>("AirBar").fillAmount;
    /// <summary>
    /// True only when every Light under AirZone is enabled; by LINQ's All, an AirZone with no
    /// lights would also read true.
    /// </summary>
    private static bool ZoneLit => Find("AirZone").GetComponentsInChildren<Light>().All(l => l.enabled);

    /// <summary>
    /// 36 frames holding D walk the player from the spawn into the zone, and several facts rely on
    /// this exact count.
    /// </summary>
    private static void EnterZone() => Frames(36, KeyCode.D);

    private static void DieInZone()
    {
        EnterZone();
        WaitForDeath();
    }

    private static void WaitForDeath()
    {
        // Polls one frame at a time for up to 500 frames and stops as soon as DeathPanel is
        // active. It does not fail by itself, so the asserts after it catch a death that never
        // came.
        for (int i = 0; i < 500 && !Find("DeathPanel").activeSelf; i++)
        {
            Frames(1);
        }
    }

    [Fact]
    public void AirDrainsOnlyInsideTheZoneWhileItsLightsAreOn()
    {
        Frames(20);
        Assert.Equal(1f, Fill);
        Assert.False(ZoneLit);
        EnterZone();
        Assert.True(ZoneLit);
        float inside = Fill;
        Frames(50);
        // 50 frames in the zone remove a third of the bar, so a full bar lasts about 150 frames
        // there.
        Assert.Equal(inside - 1f / 3f, Fill, 2);
        // 36 frames of A retrace the entry walk back out, after which the fill must hold still.
        Frames(36, KeyCode.A);
        Assert.False(ZoneLit);
        float outside = Fill;
        Frames(50);
        Assert.Equal(outside, Fill);
    }

    [Fact]
    public void TheOtherZoneDrainsAirToo()
    {
        EnterZone();
        // Moving on with S for 25 frames reaches the second zone, where the same third per 50
        // frames is expected.
        Frames(25, KeyCode.S);
        float inside = Fill;
        Frames(50);
        Assert.Equal(inside - 1f / 3f, Fill, 2);
    }

    [Fact]
    public void BelowOneAirTheEffectsGrowAndTheFadePanelDarkens()
    {
        Get<Volume>("PostProcess").profile.TryGet(out Vignette vignette);
        Get<Volume>("PostProcess").profile.TryGet(out MotionBlur blur);
        EnterZone();
        Frames(50);
        Assert.Equal(0f, vignette.intensity.value);
        Assert.False(Find("FadePanel").activeSelf);
        // After 110 frames in the zone the bar is near 1 - 110/150 ≈ 0.27, low enough for
        // vignette, blur and the fade panel's alpha to have risen.
        Frames(60);
        Assert.True(vignette.intensity.value > 0.3f && blur.intensity.value > 0.3f);
        Assert.True(Find("FadePanel").activeSelf);
        Assert.True(Get<Image>("FadePanel").color.a > 0.3f);
    }

    [Fact]
    public void ZTogglesDoubleSpeedWhichDoublesTheDrain()
    {
        EnterZone();
        float start = Fill;
        Frames(10);
        float normal = start - Fill;
        Frames(1, KeyCode.Z);
        // Z sets Time.timeScale to 2, and the next 10 frames must drain exactly twice the fill of
        // the first 10.
        Assert.Equal(2f, Time.timeScale);
        start = Fill;
        Frames(10);
        Assert.Equal(2f * normal, start - Fill, 3);
        // A frame without Z lets the key go, so the next Z is a fresh press that sets the scale
        // back to 1.
        Frames(1);
        Frames(1, KeyCode.Z);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void APickupRestoresAirAndIsRemoved()
    {
        EnterZone();
        Frames(50);
        float before = Fill;
        // 17 frames of W walk onto AirPickup, which must be destroyed after giving back more than
        // a fifth of the bar.
        Frames(17, KeyCode.W);
        Assert.Null(Find("AirPickup"));
        Assert.True(Fill > before + 0.2f);
    }

    [Fact]
    public void AtZeroAirThePlayerDiesAndRespawnPutsItAtTheSpawnPoint()
    {
        DieInZone();
        Transform player = Find("Player").transform;
        // At death the bar is already refilled to 1, time is stopped and the cursor is freed for
        // the menu.
        Assert.Equal(1f, Fill);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // An AirRefill clone is spawned exactly where the player died.
        Assert.Equal(0f, Vector3.Distance(Find("AirRefill(Clone)").transform.position, player.position), 3);
        Get<RespawnMenu>("RespawnButton").Respawn();
        Assert.Equal(0f, Vector3.Distance(new Vector3(0, 1, 0), player.position), 3);
        Assert.False(Find("DeathPanel").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void EachDeathAddsItsScoreToRecordsAndTheCountStartsAgain()
    {
        // A new temporary folder per run, so Records.json starts absent and holds only this fact's
        // two lines.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        EnterZone();
        // The label reads 36 after the 36 walking frames, and the record below is still 36
        // although more frames pass before death, so standing in the zone adds no points.
        Assert.Equal("36", Get<TMPro.TMP_Text>("PointsLabel").text);
        WaitForDeath();
        Assert.Equal("0", Get<TMPro.TMP_Text>("PointsLabel").text);
        Get<RespawnMenu>("RespawnButton").Respawn();
        // The second life walks 4 frames with S and then 36 with D, which is where the second
        // record of 40 comes from.
        Frames(4, KeyCode.S);
        DieInZone();
        string records = Path.Combine(Application.persistentDataPath, "Records.json");
        // Records.json keeps one score per line in death order, and a SaveData named Records must
        // read the same lines back as ints.
        Assert.Equal(new[] { "36", "40" }, File.ReadAllLines(records));
        var loaded = new GameObject("Loaded").AddComponent<SaveData>();
        loaded.filename = "Records";
        loaded.LoadJsonCapable();
        Assert.Equal(new[] { 36, 40 }, loaded.ints);
    }
}
