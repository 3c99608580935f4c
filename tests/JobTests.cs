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
}
