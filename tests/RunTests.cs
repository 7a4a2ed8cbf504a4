/*
 * Exercises a run through scripted commands and timed waits. The tests cover scene loads for
 * MainGame and Tutorial, and banner hiding and ad showing read from captured output. They also
 * cover life draining to the death screen, pausing that freezes time, restarting, the rewarded
 * continue, enemy spawning and the screen-edge walls.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    [Fact]
    public void StartGameHidesTheBannerAndOpensAFreshRun()
    {
        string output = Game.Boot("call Menu StartGame", "wait 0.02").ToString();
        Assert.Contains("Ad hidden: YOUR_BANNER_AD_UNIT_ID", output);
        Assert.Equal("MainGame", Engine.scene);
        Assert.Equal("0", Game.Text("Score"));
        Assert.Equal("X 1", Game.Text("Multiplier"));
        // A range of 0.99 to 1 leaves room for the drain during the 0.02-second wait.
        Assert.InRange(Game.Get<Image>("Life bar 1").fillAmount, 0.99f, 1);
        Assert.InRange(Game.Get<Image>("Life bar 2").fillAmount, 0.99f, 1);
    }

    [Fact]
    public void TutorialHidesTheBannerAndPlacesTheDummies()
    {
        string output = Game.Boot("call Menu GoToTutorial", "wait 0.1").ToString();
        Assert.Contains("Ad hidden: YOUR_BANNER_AD_UNIT_ID", output);
        Assert.Equal("Tutorial", Engine.scene);
        Enemy_Flyer[] dummies = Object.FindObjectsOfType<Enemy_Flyer>();
        // The tutorial places three Enemy_Flyer objects, all at the Dummy level, and three
        // DummyCode objects.
        Assert.Equal(3, dummies.Length);
        Assert.All(dummies, d => Assert.Equal(Enemy_Flyer.FLevel.Dummy, d.level));
        Assert.Equal(3, Game.Count<DummyCode>());
    }

    [Fact]
    public void LifeDrainsBySpeedAndAtZeroTheDeathScreenStopsTheRun()
    {
        Game.Boot("call Menu StartGame", "wait 1");
        // From the full life seen after a restart, about 4 points drain in the first second; the
        // range absorbs frame timing.
        Assert.InRange(Game.Manager.playerLife, 95.5f, 96.1f);
        // Thirty more seconds drain life to zero: the death screen replaces the live UI, music
        // stops and time scale is 0.
        Game.Run("wait 30");
        Assert.True(Game.Shown("Death screen"));
        Assert.Equal("Score: 0", Game.Text("End score"));
        Assert.False(Game.Shown("Live UI"));
        Assert.False(Game.Music.isPlaying);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeShowsAnInterstitialAndPausesTheMusicUntilResumed()
    {
        // The boot result is kept and read again at the end, so its text also includes lines
        // written by the later Run calls.
        var output = Game.Boot("call Menu StartGame", "wait 0.5", "call HUD PauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Shown("Pause screen"));
        Assert.Contains("Ad shown: YOUR_INTERSTITIAL_AD_UNIT_ID", output.ToString());
        Assert.False(Game.Music.isPlaying);
        float life = Game.Manager.playerLife;
        Game.Run("wait 1");
        // Life is unchanged after waiting a second while paused, because time scale is 0.
        Assert.Equal(life, Game.Manager.playerLife);
        // A second PauseGame resumes, and UnpauseMusic restarts the music.
        Game.Run("call HUD PauseGame", "call HUD UnpauseMusic");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Game.Shown("Pause screen"));
        Assert.True(Game.Music.isPlaying);
        Game.Run("call HUD PauseGame");
        // Pausing again adds a second interstitial line, so one interstitial is shown per pause.
        Assert.Equal(2, output.ToString().Split('\n').Count(line => line == "Ad shown: YOUR_INTERSTITIAL_AD_UNIT_ID"));
    }

    [Fact]
    public void RestartReloadsAFreshRunAndBackToMainOpensTheMenu()
    {
        Game.Boot("call Menu StartGame", "wait 3", "call HUD PauseGame", "call HUD ResetFromPause", "wait 0.02");
        Assert.Equal("MainGame", Engine.scene);
        Assert.Equal(0, Game.Manager.Score);
        Assert.InRange(Game.Manager.playerLife, 99.9f, 100);
        // Restarting from pause brings time scale back from 0 to 1, along with zero score and full
        // life.
        Assert.Equal(1, Time.timeScale);
        Game.Run("call HUD BackToMain", "wait 0.1");
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void TheRewardedVideoBringsUpContinueOnceAndContinueRunsAgainWithFullLife()
    {
        string output = Game.Boot("call Menu StartGame", "wait 30", "call HUD WatchVideo").ToString();
        Assert.Contains("Ad shown: YOUR_REWARDED_AD_UNIT_ID", output);
        // After the rewarded ad, the "Watch video" option is replaced by "Continue".
        Assert.False(Game.Shown("Watch video"));
        Assert.True(Game.Shown("Continue"));
        Game.Run("call HUD Continue");
        Assert.InRange(Game.Manager.playerLife, 99.9f, 100);
        Assert.False(Game.Shown("Death screen"));
        Assert.Equal(1, Time.timeScale);
        // A second death in the same run no longer offers Continue, so the reward works once per
        // run.
        Game.Run("wait 30");
        Assert.True(Game.Shown("Death screen"));
        Assert.False(Game.Shown("Continue"));
    }

    [Fact]
    public void WavesOfDificuldadePlusOneSpawnHalfASecondApartAndSpaceSpawnsABouncer()
    {
        Game.Boot("call Menu StartGame", "wait 0.1");
        // No enemy exists at 0.1 s, one exists at 0.6 s and two exist at 1.1 s, when dificuldade
        // reads 2 and speed reads 5.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Game.Run("wait 0.5");
        Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
        Game.Run("wait 0.5");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.Equal(2, Object.FindObjectOfType<Spawner>().dificuldade);
        Assert.Equal(5, Game.Manager.speed);
        int balls = Game.Count<Enemy_Bouncer>();
        // Pressing space adds exactly one Enemy_Bouncer to the count taken beforehand.
        Game.Run("key space");
        Assert.Equal(balls + 1, Game.Count<Enemy_Bouncer>());
    }

    [Fact]
    public void GenerateCollidersPutsTheWallsOnTheScreensEdges()
    {
        Game.Boot("call Menu StartGame", "wait 0.1");
        // The side walls sit at x = ±11 with x scale 2 and y scale 10. The top wall sits at y = 6
        // with x scale 20 and y scale 2. So the top wall's length spans the distance between the
        // side walls' inner sides.
        Assert.Equal(new Vector3(11, 0), Game.Get<Transform>("RightCollider").position);
        Assert.Equal(new Vector3(-11, 0), Game.Get<Transform>("LeftCollider").position);
        Assert.Equal(new Vector3(0, 6), Game.Get<Transform>("TopCollider").position);
        Assert.Equal(new Vector3(2, 10, 2), Game.Get<Transform>("RightCollider").localScale);
        Assert.Equal(new Vector3(20, 2, 2), Game.Get<Transform>("TopCollider").localScale);
    }
}
