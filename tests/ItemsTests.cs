/*
 * Hits wall and stand items with crates sent by Play.Launch, checking how many hard hits free each
 * part and that the part then falls under physics. It then checks the pooled impact sound from a
 * dropped crate.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemsTests : Play
{
    [Fact]
    public void HardHitsBringThePictureOffTheWall()
    {
        // Two hits at speed 5 leave the picture on the wall and the third unparents it; 30 frames
        // later it has dropped below y 1.
        Launch("Crate", new Vector3(1.2f, 1.7f, 2f), new Vector3(0, 0, 5f), 2);
        Assert.NotNull(Find("Picture").transform.parent);
        Launch("Crate", new Vector3(1.2f, 1.7f, 2f), new Vector3(0, 0, 5f), 1);
        Assert.Null(Find("Picture").transform.parent);
        Frames(30);
        Assert.True(Find("Picture").transform.position.y < 1f);
    }

    [Fact]
    public void SlowHitsLeaveThePicture()
    {
        // Four hits at 1.5 never free it.
        Launch("Crate", new Vector3(1.2f, 1.7f, 2.05f), new Vector3(0, 0, 1.5f), 4);
        Assert.NotNull(Find("Picture").transform.parent);
    }

    [Fact]
    public void TheCoolerLosesItsPartAsAFallingBody()
    {
        // Three hits along +x free CoolerBottle as a body of mass 5 that comes to rest at y 0.15.
        // A further hit on the stripped cooler must log no exception.
        Launch("Crate", new Vector3(-2.5f, 0.5f, 1.8f), new Vector3(5f, 0, 0), 3);
        GameObject bottle = Find("CoolerBottle");
        Assert.Null(bottle.transform.parent);
        Assert.Equal(5f, bottle.GetComponent<Rigidbody>().mass);
        Frames(30);
        Assert.Equal(0.15f, bottle.transform.position.y, 2);
        Assert.DoesNotContain("Exception", Logged(() => Launch("Crate", new Vector3(-2.5f, 0.5f, 1.8f), new Vector3(5f, 0, 0))));
    }

    [Fact]
    public void AHardImpactPlaysAPooledSoundThatGoesBackAfterTheClip()
    {
        GrabCrate();
        // Looks 42 degrees up, back to level, while carrying, then releases E so the crate drops
        // onto the floor.
        Look(0f, -42f, KeyCode.E);
        Frames(30, KeyCode.E);
        Frames(1);
        AudioSource playing = null;
        // GetComponentsInChildren skips inactive objects by default, so the poll waits up to 60
        // frames for a pooled source under AudioService to be switched on.
        for (int i = 0; i < 60 && playing == null; i++)
        {
            Frames(1);
            playing = Get<AudioService>("AudioService").GetComponentsInChildren<AudioSource>().FirstOrDefault();
        }
        // The source played Thud at floor height with a volume between 0.4 and 0.7, and 21 frames
        // later it is inactive again, back in the pool.
        Assert.Equal("Thud", playing.lastPlayed.name);
        Assert.Equal(0f, playing.transform.position.y, 3);
        Assert.InRange(playing.volume, 0.4f, 0.7f);
        Frames(21);
        Assert.False(playing.gameObject.activeSelf);
    }
}
