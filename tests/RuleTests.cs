/*
 * Checks the rules the game's jobs depend on, case by case: the marble colour table, what each
 * marble kind pays or costs with PacMan off and on, pin types and swelling, player clamps and
 * tilt, cannon bounds and fire rate, and the ten-second power-ups. Most tests loop over their
 * cases inside one method and call Load again wherever a case needs a fresh scene. They stage hits
 * with Play's Pin, which retags the top-row pin nearest x 0, and Marble, which fires a new marble
 * and then retags it and puts it at a chosen spot.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

// The rules and branches that the jobs rest on, related cases together.
public class RuleTests
{
    [Fact]
    public void MarbleColourTable()
    {
        Load();
        // Each row lists the marble's tag, the pin's tag and the tag expected after the hit; a
        // colour already on the marble stays, so all three colours plus red gives all three
        // colours.
        string[,] table =
        {
            { "DefaultMarble", "DefaultPin", "DefaultMarble" },
            { "DefaultMarble", "RedPin", "RedMarble" },
            { "DefaultMarble", "GreenPin", "GreenMarble" },
            { "DefaultMarble", "BluePin", "BlueMarble" },
            { "RedMarble", "GreenPin", "RedGreenMarble" },
            { "RedMarble", "BluePin", "RedBlueMarble" },
            { "GreenMarble", "RedPin", "RedGreenMarble" },
            { "GreenMarble", "BluePin", "GreenBlueMarble" },
            { "BlueMarble", "RedPin", "RedBlueMarble" },
            { "BlueMarble", "GreenPin", "GreenBlueMarble" },
            { "GreenBlueMarble", "RedPin", "RedGreenBlueMarble" },
            { "RedGreenMarble", "BluePin", "RedGreenBlueMarble" },
            { "RedBlueMarble", "GreenPin", "RedGreenBlueMarble" },
            { "RedGreenBlueMarble", "RedPin", "RedGreenBlueMarble" },
        };
        // All rows share one scene: the same nearest pin is retagged each time, and each marble is
        // destroyed after its check.
        for (int i = 0; i < table.GetLength(0); i++)
        {
            GameObject pin = Pin(table[i, 1]);
            GameObject marble = Marble(table[i, 0], pin.transform.position);
            Engine.Frame(Dt);
            Assert.Equal(table[i, 2], marble.tag);
            bool blued = table[i, 1] == "BluePin";
            // Only a blue pin changes size and weight, giving scale 1.5 and mass 2, whatever
            // colour the marble had.
            Assert.Equal(blued ? 1.5f : 1f, marble.transform.localScale.x);
            Assert.Equal(blued ? 2f : 1f, marble.GetComponent<Rigidbody2D>().mass);
            Object.Destroy(marble);
        }
    }

    [Fact]
    public void CatchPaysOrCosts()
    {
        // Kind, points with PacMan off, health it costs then, points with PacMan on, the count it goes to, counted off and on.
        var kinds = new (string kind, int pays, int costs, int paysPacMan, int counter, int counted, int countedPacMan)[]
        {
            ("DefaultMarble", 5, 0, 5, 0, 1, 1),
            ("GreenMarble", 10, 0, 10, 1, 1, 1),
            ("BlueMarble", 10, 0, 10, 2, 1, 1),
            ("GreenBlueMarble", 30, 0, 30, 2, 1, 1),
            ("RedMarble", 0, 1, 10, 3, 1, 1),
            ("RedGreenMarble", 0, 1, 30, 3, 1, 1),
            ("RedBlueMarble", 0, 1, 30, 3, 0, 1),
            ("RedGreenBlueMarble", 0, 1, 120, 3, 0, 1),
        };
        // Each kind runs twice on a fresh scene, with isPacManActive forced and PacManTimer set to
        // 10.
        foreach (var k in kinds)
        {
            foreach (bool pacMan in new[] { false, true })
            {
                Load();
                CollectableSpawnerScript.collectablespawnerscript.isPacManActive = pacMan;
                CollectableSpawnerScript.collectablespawnerscript.PacManTimer = 10;
                Marble(k.kind, GameObject.Find("Player").transform.position);
                Engine.Frame(Dt);
                Main main = Main.main;
                // The array is in the same order as the counter column: 0 default, 1 green, 2
                // blue, 3 red.
                int[] counts = { main.DefaultMarblesCollected, main.GreenMarblesCollected, main.BlueMarblesCollected, main.RedMarblesCollected };
                Assert.Equal(pacMan ? k.paysPacMan : k.pays, main.Points);
                Assert.Equal(pacMan ? 3 : 3 - k.costs, PlayerController.playercontroller.PlayerHealth);
                Assert.Equal(pacMan ? k.countedPacMan : k.counted, counts[k.counter]);
                // The sum shows that no other counter moved; for example, RedGreenBlueMarble
                // without PacMan pays 0, costs one health and is counted nowhere, while with
                // PacMan it pays 120 and is counted as red.
                Assert.Equal(pacMan ? k.countedPacMan : k.counted, counts.Sum());

                SpriteRenderer eye = GameObject.Find("Eye").GetComponent<SpriteRenderer>();
                Engine.Frame(Dt);
                // The eye turns red on the frame after a catch only if the catch cost health, and
                // it is white again within 0.4 s.
                Assert.Equal(k.costs == 1 && !pacMan ? Color.red : Color.white, eye.color);
                Run(0.4f);
                Assert.Equal(Color.white, eye.color);
            }
        }
    }

    [Fact]
    public void PinTypesHealthAndSwell()
    {
        Load();
        PlayerController.playercontroller.TimeAlive = 10;
        Main.main.Points = 4000;
        Main.main.RedIntroduced = true;
        GameObject original = Pins().First(p => p.tag == "DefaultPin");
        // TimeAlive 10, 4000 points and RedIntroduced are set so red and homing pins can appear;
        // the 600 copies made at (0, 5) get their type on the next frame.
        GameObject[] pins = Enumerable.Range(0, 600).Select(i => Object.Instantiate(original, new Vector3(0, 5), Quaternion.identity)).ToArray();
        Engine.Frame(Dt);
        GameObject[] red = pins.Where(p => p.tag == "RedPin").ToArray();
        GameObject[] homing = pins.Where(p => p.tag == "HomingRedPin").ToArray();
        // Weights: default at least 100, red 21, homing 11, at 4000 points: about 459, 86 and 45 of 600.
        Assert.True(pins.Length - red.Length - homing.Length > 400 && red.Length > homing.Length && homing.Length > 0);
        Assert.All(red, p => Assert.True(p.GetComponent<Animator>().GetBool("isRedPin")));
        // A homing pin gets its animator flag and is lifted by 0.1, to y 5.1.
        Assert.All(homing, p => Assert.True(p.GetComponent<Animator>().GetBool("isHomingRedPin") && p.transform.position.y == 5.1f));
        foreach (GameObject pin in pins)
        {
            Object.Destroy(pin);
        }

        // A homing pin placed at (5, -5.2) is removed without costing health.
        GameObject grounded = Pin("HomingRedPin");
        grounded.transform.position = new Vector3(5, -5.2f);
        Engine.Frame(Dt);
        Assert.False(InScene(grounded));
        Assert.Equal(3, PlayerController.playercontroller.PlayerHealth);

        // A mass-2 marble falls from each pin until it is 0.35 below it; one frame later only the
        // red pin has grown, and after 120 ms of real time and one more frame both are back at
        // scale 1.
        foreach (string tag in new[] { "RedPin", "DefaultPin" })
        {
            GameObject pin = Pin(tag);
            GameObject marble = Marble("RedGreenBlueMarble", pin.transform.position);
            while (marble.transform.position.y > pin.transform.position.y - 0.35f)
            {
                Engine.Frame(Dt);
            }
            Engine.Frame(Dt);
            Assert.Equal(tag == "RedPin", pin.transform.localScale.x > 1);
            Thread.Sleep(120);
            Engine.Frame(Dt);
            Assert.Equal(1f, pin.transform.localScale.x);
        }
    }

    [Fact]
    public void PlayerClampTiltAndDeath()
    {
        Load(960);
        Run(0.2f);
        Transform player = PlayerController.playercontroller.transform;
        SpriteRenderer hull = GameObject.Find("Hull").GetComponent<SpriteRenderer>();
        // Five 48-pixel steps move the mouse left to 720, so the player tilts with negative z and
        // the hull shows Left.
        for (int i = 1; i <= 5; i++)
        {
            Input.mousePosition = new Vector3(960 - 48 * i, 540);
            Engine.Frame(Dt);
        }
        Engine.Frame(Dt);
        Assert.True(player.rotation.z < -0.15f);
        Assert.Equal("Left", hull.sprite.name);
        Run(1);
        // Back to level, within the step that a frame of 20 ms turns.
        Assert.InRange(player.rotation.z, -0.02f, 0.02f);
        Assert.Equal("Middle", hull.sprite.name);
        Assert.Equal(-3.72f, player.position.y, 0.01f);

        // The x limits are ±9.5: 5000 / 96 - 10 ≈ 42.1 and -1000 / 96 - 10 ≈ -20.4 both end up at
        // the limit.
        Input.mousePosition = new Vector3(5000, 540);
        Engine.Frame(Dt);
        Assert.Equal(9.5f, player.position.x);
        Input.mousePosition = new Vector3(-1000, 540);
        Engine.Frame(Dt);
        Assert.Equal(-9.5f, player.position.x);

        // At zero health the player sinks to y -14.35 and TimeAlive stops growing.
        PlayerController.playercontroller.PlayerHealth = 0;
        float timeAlive = PlayerController.playercontroller.TimeAlive;
        Run(1);
        Assert.Equal(-14.35f, player.position.y);
        Assert.Equal(timeAlive, PlayerController.playercontroller.TimeAlive);
    }

    [Fact]
    public void CannonBoundsAndFireRate()
    {
        // At each extreme mouse x, 400 frames (8 s) of chasing the clamped player keep the
        // cannon's farthest |x| between 9 and 9.35.
        foreach (float mouseX in new[] { 5000f, -5000f })
        {
            Load(mouseX);
            float farthest = 0;
            for (int i = 0; i < 400; i++)
            {
                Engine.Frame(Dt);
                farthest = System.Math.Max(farthest, System.Math.Abs(CannonScript.cannonscript.CannonX));
            }
            Assert.InRange(farthest, 9f, 9.35f);
        }

        // FireRate follows TimeAlive: about 2000 at 50; starting from 144.9, one second ends
        // between 95 and 100, and a further second leaves it unchanged.
        PlayerController.playercontroller.TimeAlive = 50;
        Engine.Frame(Dt);
        Assert.Equal(2000f, CannonScript.cannonscript.FireRate, 1f);
        PlayerController.playercontroller.TimeAlive = 144.9f;
        Run(1);
        float fireRate = CannonScript.cannonscript.FireRate;
        Assert.InRange(fireRate, 95f, 100f);
        Run(1);
        Assert.Equal(fireRate, CannonScript.cannonscript.FireRate);
    }

    [Fact]
    public void EachPowerUpLastsTenSeconds()
    {
        foreach (string kind in new[] { "GroundValue", "ZeroGravity", "PacMan" })
        {
            Load();
            PlayerController.playercontroller.TimeAlive = 60;
            Run(0.04f);
            GameObject collectable = GameObject.Find("Collectable(Clone)");
            // The collectable is replaced by copies at (-5, -1), each given one frame, until one
            // carries the wanted tag.
            while (collectable.tag != kind)
            {
                Object.Destroy(collectable);
                collectable = Object.Instantiate(collectable, new Vector3(-5, -1), Quaternion.identity);
                Engine.Frame(Dt);
            }
            Run(0.2f);
            Marble("DefaultMarble", collectable.transform.position);
            Engine.Frame(Dt);

            CollectableSpawnerScript power = CollectableSpawnerScript.collectablespawnerscript;
            bool[] on = { power.isGroundValueActive, power.isZeroGravityActive, power.isPacManActive };
            Assert.Equal(new[] { kind == "GroundValue", kind == "ZeroGravity", kind == "PacMan" }, on);
            // While a power-up is active, a further collectable is gone within two frames;
            // ZeroGravity cuts gravity to a tenth, -0.981.
            GameObject another = Object.Instantiate(collectable, new Vector3(-9, -1), Quaternion.identity);
            Run(0.04f);
            Assert.False(InScene(another));
            Assert.Equal(kind == "ZeroGravity" ? -0.981f : -9.81f, Physics2D.gravity.y, 0.0001f);

            // About 9.7 s after the catch the power-up is still on; 0.4 s later it is off and
            // gravity is back to -9.81.
            Run(9.7f);
            Assert.True(power.isGroundValueActive || power.isZeroGravityActive || power.isPacManActive);
            Run(0.4f);
            Assert.False(power.isGroundValueActive || power.isZeroGravityActive || power.isPacManActive);
            Assert.Equal(-9.81f, Physics2D.gravity.y);
        }
    }
}
