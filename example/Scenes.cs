/*
 * Builds the two scenes in code. Register offers three screen modes, stops the Player layer
 * colliding with three others, and hands PlayerLoop one builder per build index, so it must run
 * before SceneManager.LoadScene. Each builder creates objects at world positions, adds components,
 * and fills their fields by name through Add and Set, which reach private fields as a serializer
 * would. References between scripts come from local variables, so objects are created before the
 * scripts that point at them. Find searches every object of the active scene, inactive ones
 * included, and gives the first whose name matches.
 */
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the menu (build index 0) and the game (build index 1) in code,
/// as scene files would hold them, with each script's serialized fields filled by name.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Screen.resolutions = new[] { Mode(1280, 720), Mode(1920, 1080), Mode(2560, 1440) };
        // The current mode is the middle one of the three listed, 1920 by 1080.
        Screen.currentResolution = Mode(1920, 1080);
        int player = LayerMask.NameToLayer("Player");
        foreach (string layer in new[] { "GrabItemsSimple", "HeldItem", "IgnorePlayer" })
        {
            Physics.IgnoreLayerCollision(player, LayerMask.NameToLayer(layer));
        }
        // The builders are passed, not called: BuildMenu and BuildGame run only when PlayerLoop
        // invokes them.
        PlayerLoop.RegisterScene(0, BuildMenu);
        PlayerLoop.RegisterScene(1, BuildGame);
    }

    // Any object of the running scene by name, inactive ones included.
    public static GameObject Find(string name) => SceneManager.GetActiveScene().GetRootGameObjects()
        .SelectMany(root => root.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    /// <summary>
    /// Only width and height are set, and every other Resolution field keeps its default.
    /// </summary>
    private static Resolution Mode(int width, int height) => new Resolution { width = width, height = height };

    private static void BuildMenu()
    {
        var dropdown = new GameObject("ResolutionDropdown").AddComponent<TMP_Dropdown>();
        // Each build of the menu gets its own new mixer, named Mixer, alongside the dropdown,
        // which is a separate root object.
        Add<MainMenuScript>(new GameObject("MainMenu"), ("audioMixer", new AudioMixer { name = "Mixer" }), ("dropdown", dropdown));
    }

    private static void BuildGame()
    {
        // The metal floor spans x from -4 to 20 and the wooden one from -20 to -4, so they meet at
        // x = -4, both with their tops at y = 0. Their tags share names with PlayerMovement's
        // Wooden and Metal clip fields, which are filled below.
        Box(Obj("Floor", new Vector3(8, -0.5f, 0), tag: "Metal"), new Vector3(24, 1, 40));
        Box(Obj("WoodenFloor", new Vector3(-12, -0.5f, 0), tag: "Wooden"), new Vector3(16, 1, 40));

        GameObject hud = Obj("HUD", Vector3.zero);
        var bar = Obj("AirBar", Vector3.zero, hud.transform).AddComponent<Image>();
        // The fade image starts fully transparent and its panel inactive. The death and pause
        // panels also start inactive.
        GameObject fadePanel = Obj("FadePanel", Vector3.zero, hud.transform);
        var fade = fadePanel.AddComponent<Image>();
        fade.color = new Color(0, 0, 0, 0);
        fadePanel.SetActive(false);
        var label = Obj("PointsLabel", Vector3.zero, hud.transform).AddComponent<TMP_Text>();
        label.text = "0";
        GameObject deathPanel = Obj("DeathPanel", Vector3.zero, hud.transform);
        deathPanel.SetActive(false);
        GameObject pauseMenu = Obj("PauseMenu", Vector3.zero, hud.transform);
        pauseMenu.SetActive(false);
        // The spawn point sits where the player starts, at (0, 1, 0).
        GameObject spawn = Obj("SpawnPoint", new Vector3(0, 1, 0));
        // Vignette and motion blur are added with their default intensities. The profile reaches
        // AirScript through the Volume passed as its volume field.
        var profile = ScriptableObject.CreateInstance<VolumeProfile>();
        profile.Add<Vignette>();
        profile.Add<MotionBlur>();
        var volume = Obj("PostProcess", Vector3.zero).AddComponent<Volume>();
        volume.profile = profile;

        // AirRefill is built like a pickup, turned into a prefab and given to AirLost. AirPickup
        // is a placed object with the same setup.
        GameObject airPrefab = Pickup("AirRefill", Vector3.zero);
        PlayerLoop.MakePrefab(airPrefab);
        Pickup("AirPickup", new Vector3(6, 1, 3));

        GameObject player = Obj("Player", new Vector3(0, 1, 0), tag: "Player");
        player.layer = LayerMask.NameToLayer("Player");
        var controller = player.AddComponent<CharacterController>();
        controller.size = new Vector3(0.6f, 2, 0.6f);
        var sound = player.AddComponent<AudioSource>();
        // Obj sets world positions after parenting. The holder at world y 1.7 under the player at
        // y 1 therefore gets a local offset of (0, 0.7, 0), and the camera at the same world point
        // has zero local offset.
        GameObject holder = Obj("CameraHolder", new Vector3(0, 1.7f, 0), player.transform);
        holder.AddComponent<HeadBobing>();
        GameObject eye = Obj("Camera", new Vector3(0, 1.7f, 0), holder.transform);
        var cam = eye.AddComponent<Camera>();
        cam.fieldOfView = 65;
        GameObject hold = Obj("HoldPoint", new Vector3(0, 1.7f, 1.5f), eye.transform);
        GameObject hand = Obj("HandPoint", new Vector3(0.35f, 1.4f, 0.6f), eye.transform);
        GameObject spray = Obj("Spray", new Vector3(0.25f, 1.5f, 0.4f), eye.transform);
        spray.AddComponent<ParticleSystem>().Play();
        spray.AddComponent<ParticleCollision>();

        // Tuple names must match field names exactly, case included. GetField returns null for a
        // wrong name, and Set then throws a NullReferenceException.
        var movement = Add<PlayerMovement>(player, ("cameraHolder", holder.transform), ("audioSource", sound),
            ("Wooden", new[] { Clip("Wood1", 0.3f), Clip("Wood2", 0.3f) }), ("Metal", new[] { Clip("Metal1", 0.3f), Clip("Metal2", 0.3f) }));
        var look = Add<PlayerCamera>(player, ("cam", eye.transform), ("cams", cam));
        var interact = Add<PlayerInteract>(player, ("Camera", look), ("Distance", 3f));
        // PlayerMovement is added before PlayerInteract exists, so its interact field is filled
        // afterwards.
        Set(movement, "interact", interact);
        var air = Add<AirScript>(player, ("maxPlayerAir", 3f), ("airWasting", 1f), ("Bar", bar), ("volume", volume), ("dying", fade));
        Add<AirLost>(player, ("panel", deathPanel), ("Airprefab", airPrefab));
        var scores = Add<Scores>(player, ("controller", controller), ("tMP", label), ("airScript", air));
        Set(scores, "saveData", player.AddComponent<SaveData>());
        // The grab mask names GrabItems, the layer Body puts crates, barrels and keys on.
        Add<GrabLowWeightItems>(player, ("interact", interact), ("air", air), ("cam", cam), ("Holdpoint", hold.transform),
            ("GrabbableItem", (LayerMask)LayerMask.GetMask("GrabItems")), ("forceSpeed", 16f), ("handpoint", hand.transform),
            ("audioSource", sound), ("audioClips", new[] { Clip("Grab", 0.2f) }));
        Add<OpenDoor>(player, ("playerInteract", interact));

        // The respawn button lies under the inactive death panel, so it stays inactive in the
        // hierarchy until the panel is shown. Its playerPrefab field gets the player's own
        // PlayerMovement.
        Add<RespawnMenu>(Obj("RespawnButton", Vector3.zero, deathPanel.transform), ("playerPrefab", movement), ("Spawn", spawn.transform), ("panel", deathPanel));
        var menu = Add<Menu>(Obj("Menu", Vector3.zero, hud.transform), ("playerCamera", look), ("menu", pauseMenu));
        // MenuScript sits on the pause menu it points at, which starts inactive.
        Add<MenuScript>(pauseMenu, ("Menu", pauseMenu), ("menu", menu), ("playerCamera", look));

        GameObject zone = Obj("AirZone", new Vector3(6, 1, 0));
        // The trigger spans x from 4 to 8, y from 0 to 2 and z from -2 to 2. AirPickup's box, at z
        // 2.75 to 3.25, lies outside it.
        Box(zone, new Vector3(4, 2, 4)).isTrigger = true;
        // The two lights, at x 5 and x 7, fall inside the zone's x range and start disabled.
        var lights = new[] { ZoneLight("ZoneLight1", 5, zone), ZoneLight("ZoneLight2", 7, zone) };
        Add<Trigger>(zone, ("lights", lights));
        GameObject zone2 = Obj("AirZone2", new Vector3(6, 1, -6));
        Box(zone2, new Vector3(4, 2, 4)).isTrigger = true;
        zone2.AddComponent<TriggerAir>();

        // The door is 1 wide and centred at x 0, so it spans -0.5 to 0.5, and the pivot at x -0.5
        // sits on its left edge.
        GameObject pivot = Obj("DoorPivot", new Vector3(-0.5f, 0, 2.5f));
        GameObject door = Obj("Door", new Vector3(0, 1, 2.5f), pivot.transform);
        Box(door, new Vector3(1, 2, 0.1f));
        // The door is 0.1 thick and spans z 2.45 to 2.55. The lock at z 2.42 sits against the face
        // toward the origin, and the handle at z 2.58 sits against the far face.
        GameObject doorLock = Obj("Lock", new Vector3(0.35f, 1, 2.42f), door.transform);
        Box(doorLock, new Vector3(0.1f, 0.15f, 0.05f));
        // DooRiD "Door1" matches the Key's KeyID, and chair "Handle1" matches the HandleKey's
        // DoorID.
        Add<PhysicsDoor>(door, ("Angle", -90f), ("speed", 90f), ("pivot", pivot.transform), ("HealthLock", 1f), ("DoorHealth", 0.9f),
            ("DooRiD", "Door1"), ("handle", Obj("Handle", new Vector3(0.35f, 1, 2.58f), door.transform).transform), ("chair", "Handle1"),
            ("audioClips", new[] { Clip("Creak", 1f) }), ("audioSource", door.AddComponent<AudioSource>()), ("locker", doorLock), ("Door", door));
        // The walls span x -4.5 to -0.5 and 0.5 to 4.5, which leaves a gap exactly the door's
        // width.
        Box(Obj("WallLeft", new Vector3(-2.5f, 1.5f, 2.5f)), new Vector3(4, 3, 0.1f));
        GameObject wall = Obj("WallRight", new Vector3(2.5f, 1.5f, 2.5f));
        Box(wall, new Vector3(4, 3, 0.1f));
        Add<Keys>(Body("Key", new Vector3(0, 0.05f, 1), new Vector3(0.2f, 0.1f, 0.2f), 1), ("KeyID", "Door1"));
        Add<Keys>(Body("HandleKey", new Vector3(-0.4f, 0.05f, 0.8f), new Vector3(0.2f, 0.1f, 0.2f), 1), ("DoorID", "Handle1"));

        AudioClip thud = Clip("Thud", 0.4f);
        // The crate and barrel share one thud clip, and their masses are 2 and 60.
        Add<ColliderSounds>(Body("Crate", new Vector3(1, 0.25f, 1), new Vector3(0.5f, 0.5f, 0.5f), 2), ("audioClips", new[] { thud }));
        Add<ColliderSounds>(Body("Barrel", new Vector3(-1, 0.5f, 1), new Vector3(0.6f, 1, 0.6f), 60), ("audioClips", new[] { thud }));
        GameObject source = Obj("SoundSource", Vector3.zero);
        PlayerLoop.MakePrefab(source);
        Add<AudioService>(Obj("AudioService", Vector3.zero), ("sourcePrefab", source.AddComponent<AudioSource>()), ("PoolSize", 4));

        // The picture is 0.1 thick at z 2.4, so it spans z 2.35 to 2.45 and lies flush with the
        // wall's face at 2.45.
        GameObject picture = Obj("Picture", new Vector3(1.2f, 1.7f, 2.4f), wall.transform);
        Box(picture, new Vector3(0.8f, 0.6f, 0.1f));
        picture.AddComponent<Rigidbody>().isKinematic = true;
        Add<ItemsStats>(picture, ("MaxItemHealth", 3f), ("ID", "Picture"), ("Offset", new Vector3(0, 0, 0.3f)), ("Rotation", new Vector3(0, 90, 0)));
        GameObject cooler = Obj("Cooler", new Vector3(-1.5f, 0.5f, 1.8f));
        Box(cooler, new Vector3(0.6f, 1, 0.6f));
        GameObject bottle = Obj("CoolerBottle", new Vector3(-1.05f, 0.7f, 1.8f), cooler.transform);
        Box(bottle, new Vector3(0.3f, 0.3f, 0.3f));
        Add<ItemsStats>(cooler, ("MaxItemHealth", 3f), ("ID", "Cooler"), ("Object", bottle), ("RigidbodyMass", 5f));

        GameObject fire = Obj("Fire", new Vector3(0, 1, -3));
        Box(fire, new Vector3(2, 2, 1));
        fire.AddComponent<ParticleSystem>().Play();
        fire.AddComponent<ExtinguishableFire>();
        GameObject orb = Obj("Orb", new Vector3(-3, 1.5f, -1));
        orb.AddComponent<BreathPulse>();
        Obj("OrbLight", new Vector3(-3, 1.5f, -1), orb.transform).AddComponent<Light>();
        GameObject lamp = Obj("Lamp", new Vector3(-6, 2, 0));
        lamp.AddComponent<Light>();
        Add<LightDistanceScripts>(lamp, ("maxDistace", 4f), ("characterController", controller));
        Add<DecalDestroyer>(Obj("Decal", new Vector3(0, 0.01f, -1)), ("lifeTime", 2f));
    }

    /// <summary>
    /// The position is set after SetParent, so it is always a world position. No parent leaves a
    /// root object, and the default tag is Untagged.
    /// </summary>
    private static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    private static BoxCollider Box(GameObject go, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    /// <summary>
    /// Each grabbable body gets the GrabItems layer, a box collider and a Rigidbody of the given
    /// mass.
    /// </summary>
    private static GameObject Body(string name, Vector3 position, Vector3 size, float mass)
    {
        GameObject go = Obj(name, position);
        go.layer = LayerMask.NameToLayer("GrabItems");
        Box(go, size);
        go.AddComponent<Rigidbody>().mass = mass;
        return go;
    }

    private static GameObject Pickup(string name, Vector3 position)
    {
        GameObject go = Obj(name, position);
        Box(go, new Vector3(0.5f, 0.5f, 0.5f)).isTrigger = true;
        Add<AirObject>(go, ("airRestore", 1f));
        return go;
    }

    /// <summary>
    /// Only x varies between zone lights; each is placed at world y 2.5 and z 0 and starts
    /// disabled.
    /// </summary>
    private static Light ZoneLight(string name, float x, GameObject zone)
    {
        var light = Obj(name, new Vector3(x, 2.5f, 0), zone.transform).AddComponent<Light>();
        light.enabled = false;
        return light;
    }

    /// <summary>
    /// Clips are mono at 44100 samples a second, so 0.3 s gives 13230 samples, which comes back as
    /// a length of 0.3 s.
    /// </summary>
    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Fields are set after AddComponent returns, one at a time in the order given.
    /// </summary>
    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            Set(component, field, value);
        }
        return component;
    }

    // Fills a serialized field by name, as Unity's serializer does.
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
