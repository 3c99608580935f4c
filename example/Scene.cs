/*
 * Builds the game's scene in order: the engine is emptied, three prefabs are assembled and taken
 * out of the live scene, then the live objects are made and handed those prefabs. Private
 * inspector fields are filled by reflection through Set, and Child attaches objects at offsets
 * from the parent's position. The start finds BackgroundLight and the three song objects by name,
 * so those names must stay as written.
 */
using System.Reflection;
using UnityEngine;

// Builds the scene that Unity would load for the game: its objects, prefabs and inspector values.
// Sprites and sounds are blank placeholders.
public static class Scene
{
    public static void Load()
    {
        // This must run first. Every GameObject constructor adds itself to Engine.objects, so a
        // second Load without it would keep the previous scene's objects running too.
        Engine.Reset();

        // Prefabs
        GameObject marble = new GameObject("Marble", typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(MarbleScript));
        // The box is added after construction so its size can be set; Instantiate copies this
        // public size into each marble clone.
        marble.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);

        GameObject pin = new GameObject("Pin", typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D));
        pin.tag = "DefaultPin";
        pin.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        pin.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        Pin pinScript = pin.AddComponent<Pin>();
        Set(pinScript, "HomingSpeed", 2f);
        Set(pinScript, "HomingAcceleration", 1f);
        pinScript.HomingPinActiveStillFrame = new Sprite();
        // Clone walks transform children, so every pin instantiated from the prefab gets its own
        // PinLight at offset (0, 0).
        Child(pin, new GameObject("PinLight", typeof(Light), typeof(PinLightController)), 0, 0);

        GameObject collectable = new GameObject("Collectable", typeof(SpriteRenderer));
        BoxCollider2D collectableBox = collectable.AddComponent<BoxCollider2D>();
        collectableBox.size = new Vector2(0.8f, 0.8f);
        collectableBox.isTrigger = true;
        collectable.AddComponent<CollectableScript>();

        // Prefab takes these out of Engine.objects along with their children. They never get
        // Start, Update or collisions, and live on only as templates held by the fields set below.
        Engine.Prefab(marble);
        Engine.Prefab(pin);
        Engine.Prefab(collectable);

        // Objects
        new GameObject("Main", typeof(Main)).GetComponent<Main>().Gravity = -9.81f;
        new GameObject("Cannon", typeof(CannonScript));
        new GameObject("CannonLoader", typeof(CannonLoaderScript)).GetComponent<CannonLoaderScript>().MarblePrefab = marble;

        GameObject player = new GameObject("Player", typeof(AudioSource), typeof(Rigidbody2D));
        // The player's box spans y −3.92 to −3.52. The Rim child at +0.35 sits at −3.37 with
        // height 0.2, so its box (−3.47 to −3.27) does not overlap the player's.
        player.transform.position = new Vector3(0, -3.72f);
        player.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        player.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.4f);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.CollectSFX = new AudioClip();
        controller.HurtSFX = new AudioClip();

        PlayerHull hull = Child(player, new GameObject("Hull", typeof(SpriteRenderer), typeof(PlayerHull)), 0, 0).GetComponent<PlayerHull>();
        Set(hull, "Left", new Sprite { name = "Left" });
        Set(hull, "Middle", new Sprite { name = "Middle" });
        Set(hull, "Right", new Sprite { name = "Right" });
        Child(player, new GameObject("HullCollision"), 0, -0.4f).AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.2f);
        Child(player, new GameObject("Eye", typeof(SpriteRenderer), typeof(EyeScript)), 0, 0);
        Child(player, new GameObject("Pupil", typeof(SpriteRenderer), typeof(PupilScript)), 0, 0);
        GameObject rim = Child(player, new GameObject("Rim", typeof(AudioSource)), 0, 0.35f);
        rim.AddComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.2f);
        rim.AddComponent<RimScript>().RimShotSFX = new AudioClip();

        GameObject ground = new GameObject("Ground");
        ground.transform.position = new Vector3(0, -5.5f);
        // The top edge is at −5.5 + 0.5 = −5.0, and the box is 40 wide, so it runs from x −20 to
        // 20.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);

        Set(new GameObject("PinSpawner", typeof(PinSpawnScript)).GetComponent<PinSpawnScript>(), "PinPrefab", pin);
        Set(new GameObject("CollectableSpawner", typeof(CollectableSpawnerScript)).GetComponent<CollectableSpawnerScript>(), "CollectablePrefab", collectable);

        MusicManagerScript music = new GameObject("MusicManager").AddComponent<MusicManagerScript>();
        music.EasySong = new GameObject("EasySong", typeof(AudioSource));
        music.MediumSong = new GameObject("MediumSong", typeof(AudioSource));
        music.HardSong = new GameObject("HardSong", typeof(AudioSource));
        Set(music, "MaxVolume", 0.5f);
        Set(music, "VolumeChangeRate", 0.25f);

        new GameObject("SFXManager", typeof(SFXManager));
        new GameObject("BackgroundLight", typeof(Light), typeof(BackgroundLightScript));
    }

    private static GameObject Child(GameObject parent, GameObject child, float x, float y)
    {
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y);
        return child;
    }

    // Sets a [SerializeField] private field by name, as Unity's serializer would.
    private static void Set(Component script, string field, object value)
    {
        // GetField asks only for non-public instance fields, so a public field or a misspelt name
        // gives null and SetValue then throws NullReferenceException. A value of the wrong type
        // throws ArgumentException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
