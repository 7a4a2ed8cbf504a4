/*
 * Drives the main menu through scripted commands. The tests check that persistent objects exist
 * once after a round trip into a run, that each ad is requested once, and that the banner is
 * shown. They also check the sound toggle through PlayerPrefs, the volume and its icon, and the
 * background cycle that carries into the next scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartUpMakesThePersistentObjectsOnceRequestsTheAdsAndOpensTheMenu()
    {
        // The round trip from Menu to MainGame and back makes the single-instance checks below
        // prove that returning to the menu does not add copies.
        string output = Game.Boot("call Menu StartGame", "wait 0.1", "call HUD BackToMain", "wait 0.1").ToString();
        Assert.Equal("Menu", Engine.scene);
        foreach (string name in new[] { "AdManager", "HighScore", "AudioManager", "ImageManager", "TrackPlayer" })
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == name);
        // The output is split into lines so each ad unit's load message must appear exactly once,
        // even after the menu has loaded twice.
        foreach (string ad in new[] { "BANNER", "INTERSTITIAL", "REWARDED" })
            Assert.Single(output.Split('\n'), line => line == $"Ad loaded: YOUR_{ad}_AD_UNIT_ID");
        Assert.Contains("Ad shown: YOUR_BANNER_AD_UNIT_ID", output);
        Assert.True(Game.Music.isPlaying);
        // Music is playing while the listener volume starts at 0, which matches the first
        // SoundSwitch in the next-but-one test turning sound on.
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void CreditsOpensAndBackReturnsWithTheClickSoundAndQuitEndsTheRun()
    {
        // The click sound is a separate menu call, played here just before opening the credits.
        Game.Boot("call Menu PlayclickSound", "call Menu CreditsMenu");
        Assert.True(Game.Sound("Click").isPlaying);
        Assert.True(Game.Shown("Credits panel"));
        Assert.False(Game.Shown("Main"));
        Game.Run("call Menu BackToMain");
        Assert.True(Game.Shown("Main"));
        Assert.False(Game.Shown("Credits panel"));
        Game.Run("call Menu Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheSoundSwitchFlipsTheSettingTheVolumeAndTheIcon()
    {
        Game.Boot("call Menu SoundSwitch");
        // The first switch from the boot state gives SoundBool 1, volume 1 and the "Sound on"
        // sprite. A second switch returns all three to their off values.
        Assert.Equal(1, PlayerPrefs.GetInt("SoundBool"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("Sound on", Game.Get<Image>("Sound").sprite.name);
        Game.Run("call Menu SoundSwitch");
        Assert.Equal(0, PlayerPrefs.GetInt("SoundBool"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("Sound off", Game.Get<Image>("Sound").sprite.name);
    }

    [Fact]
    public void TheBackgroundSwitchCyclesTheSixPresetsAndKeepsTheChoiceOnTheNextScene()
    {
        Game.Boot();
        // Seven presses give 2, 3, 4, 5, 6, 1, 2, so after preset 6 the cycle wraps to 1 and
        // continues.
        string[] seen = Enumerable.Range(0, 7).Select(i =>
        {
            Game.Run("call Menu MenuCangeColor");
            return Game.Get<Image>("BG").sprite.name;
        }).ToArray();
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 1, 2 }.Select(i => "Background " + i), seen);
        // The last press left Background 2, and MainGame shows the same sprite after loading.
        Game.Run("call Menu StartGame", "wait 0.1");
        Assert.Equal("Background 2", Game.Get<Image>("BG").sprite.name);
    }
}
