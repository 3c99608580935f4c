using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static instances: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the scene of example/ and plays it with a fixed deltaTime.
static class Play
{
    /// <summary>
    /// Every frame steps a fixed 20 ms, so Run(1) is 50 frames.
    /// </summary>
    public const float Dt = 0.02f;

    /// <summary>
    /// The mouse is placed before the scene loads. Mouse x 960 is world x 0, at 96 pixels a unit.
    /// </summary>
    public static void Load(float mouseX = 960)
    {
        Input.mousePosition = new Vector3(mouseX, 540);
        Scene.Load();
        Engine.Frame(Dt);
    }

    public static void Run(float seconds)
    {
        // Rounded, so that a quotient such as 0.3 / 0.02 still gives 15 frames.
        for (int i = 0; i < System.Math.Round(seconds / Dt); i++)
        {
            Engine.Frame(Dt);
        }
    }

    public static GameObject[] Pins()
    {
        // Only clones are counted, not other objects that carry a pin tag.
        return new[] { "DefaultPin", "RedPin", "HomingRedPin", "GreenPin", "BluePin" }
            .SelectMany(GameObject.FindGameObjectsWithTag).Where(p => p.name == "Pin(Clone)").ToArray();
    }

    public static bool InScene(GameObject o)
    {
        // The lookup uses the object's current tag, so a retagged object is still found.
        return GameObject.FindGameObjectsWithTag(o.tag).Contains(o);
    }

    // The pin of the top row nearest to x = 0, given the tag.
    public static GameObject Pin(string tag)
    {
        GameObject pin = Pins().Where(p => p.transform.position.y == 2).OrderBy(p => System.Math.Abs(p.transform.position.x)).First();
        pin.tag = tag;
        return pin;
    }

    // A marble of the given kind, launched and put on the spot.
    public static GameObject Marble(string tag, Vector3 at)
    {
        // With FireRate 0 the next frame launches the marble. Tag and position are set after that
        // frame so that they hold after the launch.
        CannonScript.cannonscript.FireRate = 0;
        GameObject marble = Object.Instantiate(CannonLoaderScript.cannonloaderscript.MarblePrefab, at, Quaternion.identity);
        Engine.Frame(Dt);
        marble.tag = tag;
        marble.transform.position = at;
        return marble;
    }
}
