using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static Play;

// One test for each job of the game, through the scene as the start loads it.
public class JobTests
{
    [Fact]
    public void GameStarts()
    {
        Load();
        GameObject[] pins = Pins();
        // 68 laid, all of them before any time alive; the four laid at x >= 11 leave at once and one enters each row.
        Assert.Equal(67, pins.Length);
        Assert.All(pins, p => Assert.Equal("DefaultPin", p.tag));
        Assert.Equal(new[] { 0f, 1f, 2f }, pins.Select(p => p.transform.position.y).Distinct().OrderBy(y => y));
        Assert.Equal(8f, Main.main.PinSpeed);
        Assert.Equal(-9.81f, Physics2D.gravity.y);
        Assert.Equal(3, PlayerController.playercontroller.PlayerHealth);

        Thread.Sleep(300);
        Run(0.04f);
        GameObject marble = GameObject.Find("Marble(Clone)");
        Assert.True(CannonLoaderScript.cannonloaderscript.CannonLoaded);
        Assert.Equal(3f, marble.transform.position.y);
        Assert.True(PlayerController.playercontroller.TimeAlive > 0);
    }

    [Fact]
    public void MusicFollowsPoints()
    {
        Load();
        AudioSource easy = GameObject.Find("EasySong").GetComponent<AudioSource>();
        AudioSource medium = GameObject.Find("MediumSong").GetComponent<AudioSource>();
        AudioSource hard = GameObject.Find("HardSong").GetComponent<AudioSource>();
        MusicManagerScript music = GameObject.Find("MusicManager").GetComponent<MusicManagerScript>();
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

        PlayerController.playercontroller.PlayerHealth = 0;
        Engine.Frame(Dt);
        Assert.False(easy.isPlaying || medium.isPlaying || hard.isPlaying);
    }
}
