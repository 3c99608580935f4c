/*
 * Plays the example scene through the Play helpers, one game job per test: pin rows, cannon,
 * marbles, player, homing pins, power-ups, music and background light. Each test calls Load first,
 * which rebuilds the scene at a given mouse x and runs one frame. Time then advances either one
 * frame at a time with Engine.Frame(Dt) or in whole spans with Run, which rounds seconds / Dt to a
 * frame count. The scripts keep static instances, so these tests depend on the assembly setting in
 * Play that stops tests from running in parallel.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

// One test for each job of the game, through the scene as the start loads it.
public class JobTests
{
    /// <summary>
    /// Checks the scene straight after Load, then after the first marble has been loaded into the
    /// cannon.
    /// </summary>
    [Fact]
    public void GameStarts()
    {
        Load();
        GameObject[] pins = Pins();
        // 68 laid, all of them before any time alive; the four laid at x >= 11 leave at once and one enters each row.
        Assert.Equal(67, pins.Length);
        Assert.All(pins, p => Assert.Equal("DefaultPin", p.tag));
        // Every laid pin sits on one of three rows, y 0, 1 and 2, and each row appears at least
        // once.
        Assert.Equal(new[] { 0f, 1f, 2f }, pins.Select(p => p.transform.position.y).Distinct().OrderBy(y => y));
        Assert.Equal(8f, Main.main.PinSpeed);
        Assert.Equal(-9.81f, Physics2D.gravity.y);
        Assert.Equal(3, PlayerController.playercontroller.PlayerHealth);

        // The sleep passes in real time rather than as frames, so the cannon is ready to load;
        // Run(0.04f) is 0.04 / 0.02 = 2 frames.
        Thread.Sleep(300);
        Run(0.04f);
        GameObject marble = GameObject.Find("Marble(Clone)");
        Assert.True(CannonLoaderScript.cannonloaderscript.CannonLoaded);
        // A loaded marble waits at y 3 until it is fired.
        Assert.Equal(3f, marble.transform.position.y);
        Assert.True(PlayerController.playercontroller.TimeAlive > 0);
    }

    /// <summary>
    /// Frames until a new pin appears at x -11 on the top row, then compares the rows with where
    /// they started.
    /// </summary>
    [Fact]
    public void PinRowsSlideAndRefill()
    {
        Load();
        GameObject top = Pins().First(p => p.transform.position.y == 2 && p.transform.position.x < 0);
        GameObject middle = Pins().First(p => p.transform.position.y == 1 && p.transform.position.x < 0);
        GameObject leaving = Pins().First(p => p.transform.position.y == 0 && p.transform.position.x > 10);
        float topX = top.transform.position.x, middleX = middle.transform.position.x;
        GameObject light = GameObject.Find("PinLight");
        // Retagging PinLight's parent as RedPin should leave that light red by the end of the
        // loop.
        light.transform.parent.tag = "RedPin";

        int frames = 0;
        // A do-while runs at least one frame before its first check.
        do
        {
            Engine.Frame(Dt);
            frames++;
        }
        while (!Pins().Any(p => p.transform.position.x == -11 && p.transform.position.y == 2));

        // 10 / PinSpeed s between pins, at PinSpeed / 10 a second: one unit apart.
        Assert.InRange(frames * Dt, 1.24f, 1.28f);
        // The top row moves toward +x and the middle row toward -x, each by one unit, compared to
        // one decimal place; a new middle-row pin enters at x 11.5.
        Assert.Equal(topX + 1, top.transform.position.x, 1);
        Assert.Equal(middleX - 1, middle.transform.position.x, 1);
        Assert.Contains(Pins(), p => p.transform.position.x == 11.5f && p.transform.position.y == 1);
        Assert.False(InScene(leaving));
        Assert.Equal(Color.red, light.GetComponent<Light>().color);
    }

    /// <summary>
    /// At mouse x 1440 the player is at 1440 / 96 - 10 = 5, using the mapping checked in
    /// PlayerFollowsMouseAndTilts.
    /// </summary>
    [Fact]
    public void CannonFollowsPlayer()
    {
        Load(1440);
        Run(1);
        float firstSecond = CannonScript.cannonscript.CannonX;
        Run(1);
        float secondSecond = CannonScript.cannonscript.CannonX - firstSecond;
        // The cannon moves further in the second second than in the first, so it speeds up on its
        // way to the player; after five seconds it is within 0.3 of x 5.
        Assert.True(firstSecond > 0 && secondSecond > firstSecond);
        Run(3);
        Assert.Equal(5f, CannonScript.cannonscript.CannonX, 0.3f);
    }

    [Fact]
    public void MarbleRidesWithCannonThenFalls()
    {
        Load(1440);
        // The real-time sleep lets the cannon load a marble during Run(0.5f).
        Thread.Sleep(300);
        Run(0.5f);
        GameObject marble = GameObject.Find("Marble(Clone)");
        Assert.Equal(CannonScript.cannonscript.CannonX, marble.transform.position.x);
        Assert.Equal(3f, marble.transform.position.y);
        // A loaded marble is Static and follows the cannon's x.
        Assert.Equal(RigidbodyType2D.Static, marble.GetComponent<Rigidbody2D>().bodyType);

        // With FireRate at 0 the next frame fires the marble: its x speed is
        // CannonVelocityInfluence and its y speed is -4 plus one frame of gravity, -4 - 9.81 ×
        // 0.02 = -4.1962.
        CannonScript.cannonscript.FireRate = 0;
        Engine.Frame(Dt);
        Vector2 velocity = marble.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(CannonLoaderScript.cannonloaderscript.CannonVelocityInfluence, velocity.x);
        Assert.Equal(-4 - 9.81f * Dt, velocity.y, 0.001f);
        Assert.False(CannonLoaderScript.cannonloaderscript.CannonLoaded);

        // A high FireRate holds back the next shot while this marble falls; the loop keeps the
        // last y seen before the marble leaves the scene.
        CannonScript.cannonscript.FireRate = 3000;
        float lastY = 3;
        while (InScene(marble))
        {
            lastY = marble.transform.position.y;
            Engine.Frame(Dt);
        }
        // The ground, not the edge of the field (y < -7.72), took it.
        Assert.InRange(lastY, -5.2f, -4.5f);
    }

    /// <summary>
    /// The marble's tag changes on its first frame at the pin, and the animator flag is set on the
    /// following frame.
    /// </summary>
    [Fact]
    public void MarbleTakesColourOfPin()
    {
        Load();
        GameObject pin = Pin("RedPin");
        GameObject marble = Marble("DefaultMarble", pin.transform.position);
        Engine.Frame(Dt);
        Assert.Equal("RedMarble", marble.tag);
        Engine.Frame(Dt);
        Assert.True(marble.GetComponent<Animator>().GetBool("isRedMarble"));
    }

    [Fact]
    public void PlayerCatchesMarble()
    {
        Load();
        GameObject player = GameObject.Find("Player");
        // Catching a default marble gives 5 points, counts one default catch, removes the marble
        // and plays CollectSFX.
        GameObject marble = Marble("DefaultMarble", player.transform.position);
        Engine.Frame(Dt);
        Assert.Equal(5, Main.main.Points);
        Assert.Equal(1, Main.main.DefaultMarblesCollected);
        Assert.False(InScene(marble));
        AudioSource sound = player.GetComponent<AudioSource>();
        Assert.True(sound.isPlaying && sound.clip == PlayerController.playercontroller.CollectSFX);

        GameObject rim = GameObject.Find("Rim");
        // A marble at the rim makes the rim's AudioSource take RimShotSFX.
        Marble("DefaultMarble", rim.transform.position);
        Engine.Frame(Dt);
        Assert.Same(rim.GetComponent<RimScript>().RimShotSFX, rim.GetComponent<AudioSource>().clip);

        // Follows a marble until it is 0.25 below the hull's centre, keeping the y speed from
        // before the last frame; the hull scales that speed plus one frame of gravity by 1.25, so
        // -2 becomes (-2 - 0.1962) × 1.25 = -2.7453.
        GameObject hull = GameObject.Find("HullCollision");
        marble = Marble("DefaultMarble", hull.transform.position);
        Rigidbody2D body = marble.GetComponent<Rigidbody2D>();
        float before = body.velocity.y;
        while (marble.transform.position.y > hull.transform.position.y - 0.25f)
        {
            before = body.velocity.y;
            Engine.Frame(Dt);
        }
        Assert.Equal((before - 9.81f * Dt) * 1.25f, body.velocity.y, 0.001f);
    }

    [Fact]
    public void PlayerFollowsMouseAndTilts()
    {
        Load(960);
        Run(0.2f);
        // Five 48-pixel steps move the mouse from 960 to 1200, so the player x becomes 1200 / 96 -
        // 10 = 2.5.
        for (int i = 0; i < 5; i++)
        {
            Input.mousePosition = new Vector3(Input.mousePosition.x + 48, 540);
            Engine.Frame(Dt);
        }
        Transform player = PlayerController.playercontroller.transform;
        Assert.Equal(1200 / 96f - 10, player.position.x, 0.001f);
        // Because z = sin(a/2), z above 0.15 means a tilt of more than about 17 degrees, and a
        // tilted player sits below its level height of -3.72.
        Assert.True(player.rotation.z > 0.15f);
        Assert.True(player.position.y < -3.72f);
        Engine.Frame(Dt);
        Assert.Equal("Right", GameObject.Find("Hull").GetComponent<SpriteRenderer>().sprite.name);

        // One further second alive adds one point.
        int points = Main.main.Points;
        Run(1);
        Assert.Equal(points + 1, Main.main.Points);
    }

    [Fact]
    public void HomingPinHuntsPlayer()
    {
        Load();
        // A marble placed on the retagged homing pin starts it falling; once the pin leaves the
        // scene the player has lost one health.
        GameObject pin = Pin("HomingRedPin");
        Vector3 start = pin.transform.position;
        Marble("DefaultMarble", start);
        Run(0.5f);
        Assert.True(pin.transform.position.y < start.y - 0.5f);

        while (InScene(pin))
        {
            Engine.Frame(Dt);
        }
        Assert.Equal(2, PlayerController.playercontroller.PlayerHealth);
    }

    [Fact]
    public void MarbleStartsPowerUp()
    {
        Load();
        // At TimeAlive 60 the spawner places a collectable at (-11, -1) on the next frame, and it
        // moves about 2 units a second: half a second takes it to x -10.
        PlayerController.playercontroller.TimeAlive = 60;
        Engine.Frame(Dt);
        GameObject collectable = GameObject.Find("Collectable(Clone)");
        Assert.Equal(new Vector3(-11, -1), collectable.transform.position);
        Run(0.5f);
        Assert.Equal(-10, collectable.transform.position.x, 0.1f);

        // A marble on the collectable starts one power-up and removes the collectable; after ten
        // seconds no power-up is active.
        Marble("DefaultMarble", collectable.transform.position);
        Engine.Frame(Dt);
        CollectableSpawnerScript power = CollectableSpawnerScript.collectablespawnerscript;
        Assert.True(power.isGroundValueActive || power.isZeroGravityActive || power.isPacManActive);
        Assert.False(InScene(collectable));
        Run(10);
        Assert.False(power.isGroundValueActive || power.isZeroGravityActive || power.isPacManActive);
    }

    [Fact]
    public void MusicFollowsPoints()
    {
        Load();
        AudioSource easy = GameObject.Find("EasySong").GetComponent<AudioSource>();
        AudioSource medium = GameObject.Find("MediumSong").GetComponent<AudioSource>();
        AudioSource hard = GameObject.Find("HardSong").GetComponent<AudioSource>();
        MusicManagerScript music = GameObject.Find("MusicManager").GetComponent<MusicManagerScript>();
        // Each 2.5 s span lets the current song fade in to about 0.5 while the previous one fades
        // to 0; 100 points bring in the medium song and 500 points the hard one.
        Run(2.5f);
        Assert.True(easy.isPlaying);
        Assert.Equal(0.5f, easy.volume);

        Main.main.Points = 100;
        Run(2.5f);
        Assert.True(medium.isPlaying);
        Assert.InRange(medium.volume, 0.49f, 0.52f);
        Assert.Equal(0f, easy.volume, 0.001f);
        Assert.False(music.MediumTriggered);

        Main.main.Points = 500;
        Run(2.5f);
        Assert.True(hard.isPlaying);
        Assert.InRange(hard.volume, 0.49f, 0.52f);
        Assert.Equal(0f, medium.volume, 0.001f);

        // At zero health, all three songs stop on the next frame.
        PlayerController.playercontroller.PlayerHealth = 0;
        Engine.Frame(Dt);
        Assert.False(easy.isPlaying || medium.isPlaying || hard.isPlaying);
    }

    [Fact]
    public void BackgroundLightFollowsCatches()
    {
        Load();
        Light light = GameObject.Find("BackgroundLight").GetComponent<Light>();
        // A caught green marble turns the light green within 0.1 s; its intensity then rises by
        // 0.01 over the next second.
        Marble("GreenMarble", GameObject.Find("Player").transform.position);
        Run(0.1f);
        Assert.Equal(Color.green, light.color);
        float intensity = light.intensity;
        Run(1);
        Assert.Equal(intensity + 0.01f, light.intensity, 0.001f);
    }
}
