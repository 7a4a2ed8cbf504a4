/*
 * Checks the online leaderboard through scripted game commands. The first two tests run inside
 * Game.WithLeaderboard. They seed or submit scores, then open the leaderboard menu and read the
 * rows back through Rows. The last test runs without that wrapper and expects error lines in the
 * captured output instead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
    /// <summary>
    /// Builds one string per object tagged LbTexts by joining that object's child Text values with
    /// single spaces, so each expected string is a whole row read as one line.
    /// </summary>
    static string[] Rows() => GameObject.FindGameObjectsWithTag("LbTexts")
        .Select(r => string.Join(" ", r.GetComponentsInChildren<Text>().Select(t => t.text))).ToArray();

    [Fact]
    public void EachMenuDownloadsTheBoardAndLeaderboardsListsItBestFirstOnceAVisit() => Game.WithLeaderboard(() =>
    {
        Game.Boot();
        // Scores are seeded lowest first and "bob x" contains a space, so the expected rows show
        // both ordering by score (30 above 12) and that a spaced name stays whole.
        Object.FindObjectOfType<DreamLo>().AddNewHighscore("bob x", 12);
        Object.FindObjectOfType<DreamLo>().AddNewHighscore("al", 30);
        // Going into a run and back to the menu before opening the leaderboard means the board is
        // seen after more than one menu visit.
        Game.Run("wait 0.1", "call Menu StartGame", "wait 0.1", "call HUD BackToMain", "wait 0.1", "call Menu LeaderBoardMenu");
        Assert.Equal(new[] { "1. al 30", "2. bob x 12" }, Rows());
        // A second visit must give the same two rows, not duplicated ones.
        Game.Run("call Menu BackToMain", "call Menu LeaderBoardMenu");
        Assert.Equal(new[] { "1. al 30", "2. bob x 12" }, Rows());
    });

    [Fact]
    public void SubmitUploadsANameOfOneToTenLettersWithTheWholeScoreAndOtherNamesShowTheAlert() => Game.WithLeaderboard(() =>
    {
        // With no name typed, submitting after a 30-second run shows the alert.
        Game.Boot("call Menu StartGame", "wait 30", "call HUD SubmitHS");
        Assert.True(Game.Shown("Alert"));
        // An eleven-letter name is also rejected, and the next assert checks that the field is
        // cleared.
        Game.Run("call HUD ClosePopup", "type Name elevenchars", "call HUD SubmitHS");
        Assert.True(Game.Shown("Alert"));
        Assert.Equal("", Game.Get<InputField>("Name").text);
        Game.Run("call HUD ClosePopup");
        Assert.False(Game.Shown("Alert"));
        // A fractional score of 12.7 shows as 12 on the board, so it is cut down rather than
        // rounded.
        Game.Manager.Score = 12.7f;
        Game.Run("type Name alice", "call HUD SubmitHS", "wait 0.1");
        Assert.True(Game.Shown("Submitted"));
        Assert.False(Game.Shown("Leaderboard"));
        Game.Run("call HUD BackToMain", "wait 0.1", "call Menu LeaderBoardMenu");
        Assert.Equal(new[] { "1. alice 12" }, Rows());
    });

    [Fact]
    public void WithTheBoardDownTheDownloadAndTheUploadPrintTheirErrorAndTheGameGoesOn()
    {
        // Without Game.WithLeaderboard, both the upload and the later download print their error.
        // The board stays empty, yet the leaderboard panel still opens.
        string output = Game.Boot("call Menu StartGame", "wait 30", "type Name alice", "call HUD SubmitHS", "wait 0.1", "call HUD BackToMain", "wait 0.1", "call Menu LeaderBoardMenu").ToString();
        Assert.Contains("Error Downloading: ", output);
        Assert.Contains("Error Uploading: ", output);
        Assert.Empty(Rows());
        Assert.True(Game.Shown("Leaderboards panel"));
    }
}
