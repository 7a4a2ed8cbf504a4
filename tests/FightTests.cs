/*
 * Tests the player's moves: holding and releasing a horizontal control while the camera follows,
 * and swipe dashes with their once-per-ground-contact limit, a down swipe and a stop short of five
 * units.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
    [Fact]
    public void HoldingAControlMovesThePlayerAtTenUnitsASecondReleasingStopsAndTheCameraFollows()
    {
        Fight.Open();
        Game.Run("call Player MovimentoHorizontal 1", "wait 0.5");
        Assert.InRange(Fight.At.x, -5.4f, -5);
        Game.Run("call Player ReleaseCheck 1");
        float x = Fight.At.x;
        Game.Run("wait 1");
        Assert.Equal(x, Fight.At.x);
        // The camera's x must match the player's to two decimal places.
        Assert.Equal(x, Game.Get<Transform>("Main Camera").position.x, 2);
    }

    [Fact]
    public void ASwipeDashesOncePerGroundContactUntilFiveUnitsOrAWallAndADownSwipeHops()
    {
        Fight.Open();
        Game.Run("swipe 800 200 800 600");
        Assert.Equal(Dash.PlayerStates.Dashing, Fight.Player.moveState);
        Game.Run("wait 0.3");
        Assert.Equal(Dash.PlayerStates.Standby, Fight.Player.moveState);
        Assert.InRange(Fight.At.y, 1.5f, 1.8f);
        // A second swipe made before the player touches ground again does not start a dash.
        Game.Run("swipe 800 200 800 600");
        Assert.Equal(Dash.PlayerStates.Standby, Fight.Player.moveState);
        Game.Run("wait 1.5", "swipe 800 600 900 200", "wait 0.3");
        Assert.InRange(Fight.At.x, 4, 5);
        Assert.InRange(Fight.At.y, -3.6f, -3.4f);
        // A sideways swipe from an x between 4 and 5 stops near 9.5, less than five units on.
        Game.Run("swipe 800 200 1600 200", "wait 0.2");
        Assert.Equal(Dash.PlayerStates.Standby, Fight.Player.moveState);
        Assert.InRange(Fight.At.x, 9.4f, 9.6f);
    }
}
