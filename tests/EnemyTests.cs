/*
 * Tests the enemies by booting the game, spawning an enemy with the Spawner moved to a chosen
 * point, and then driving time with wait and swipe commands or single Engine.Frame calls. The
 * assertions read positions, layers, sounds, the Manager's life, score and multiplier, the
 * player's colour and the camera position. Spawned finds the new enemy as the object of its type
 * nearest the spawn point, and DashIntoAMine sets up the dash-kill case that two tests share. Each
 * test starts from a fresh boot through Fight.Open or Game.Boot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Places the spawner at (x, y) with z 1, runs the spawn call and returns the object of type T
    /// closest to that point; the distance is taken as Vector2, so z plays no part.
    /// </summary>
    static T Spawned<T>(Spawner spawner, float x, float y, System.Action<Spawner> spawn) where T : Component
    {
        spawner.transform.position = new Vector3(x, y, 1);
        spawn(spawner);
        return Object.FindObjectsOfType<T>().OrderBy(c => Vector2.Distance(c.transform.position, new Vector3(x, y, 1))).First();
    }

    /// <summary>
    /// Starts an upward swipe dash first, then spawns a mine at the origin and waits 0.07 s; the
    /// tests that call this expect the mine to be hit in that time.
    /// </summary>
    static Enemy_Mine DashIntoAMine(Spawner spawner)
    {
        Game.Run("swipe 800 200 800 600");
        var mine = Spawned<Enemy_Mine>(spawner, 0, 0, s => s.SpawnMines());
        Game.Run("wait 0.07");
        return mine;
    }

    [Fact]
    public void ABouncerEntersBouncesWithTheImpactSoundAtCappedSpeedAndIsTurnedOffOutOfBounds()
    {
        // At x = -10.5 the ball starts outside the range asserted after the 0.8 s wait, so the
        // check shows it coming in; by then its layer is 11.
        var ball = Spawned<Enemy_Bouncer>(Fight.Open(), -10.5f, 2, s => s.SpawnBalls(1));
        Game.Run("wait 0.8");
        Assert.InRange(ball.transform.position.x, -10, 10);
        Assert.Equal(11, ball.gameObject.layer);
        float fastest = 0;
        // Runs up to 1200 frames and stops once the ball is turned off, keeping the highest speed
        // seen so the bounds below can check the cap.
        for (int i = 0; i < 1200 && ball.gameObject.activeSelf; i++)
        {
            Engine.Frame();
            fastest = System.Math.Max(fastest, ball.GetComponent<Rigidbody2D>().velocity.magnitude);
        }
        Assert.True(Game.Sound("Impact").isPlaying);
        Assert.InRange(fastest, 5, 10.3f);
        Assert.False(ball.gameObject.activeSelf);
        Assert.True(System.Math.Abs(ball.transform.position.x) > 11);
    }

    [Fact]
    public void DashingIntoALevelTwoBallKillsItAndSpawnsTwoLevelOneBallsThere()
    {
        var ball = Spawned<Enemy_Bouncer>(Fight.Open(), -10.5f, 2, s => s.SpawnBalls(1));
        ball.level = Enemy_Bouncer.BLevel.Level2;
        // Turning the ball off and on after setting the level starts it again as a level-two ball.
        ball.gameObject.SetActive(false);
        ball.gameObject.SetActive(true);
        Game.Run("wait 0.8", "swipe 800 200 800 600");
        ball.transform.position = new Vector3(0, 0, 1);
        Game.Run("wait 0.2");
        Assert.False(ball.gameObject.activeSelf);
        Enemy_Bouncer[] children = Object.FindObjectsOfType<Enemy_Bouncer>();
        Assert.Equal(2, children.Length);
        Assert.All(children, c => Assert.Equal(Enemy_Bouncer.BLevel.Level1, c.level));
        Assert.All(children, c => Assert.InRange(Vector2.Distance(c.transform.position, new Vector3(0, 0, 1)), 0, 3));
    }

    [Fact]
    public void AFlyerFliesToAPointAndShootsThreeMissilesAtLevelTwoAndAMissileHurtsOrGivesTheDashBack()
    {
        var flyer = Spawned<Enemy_Flyer>(Fight.Open(), 10, 2, s => s.SpawnFlyers(1));
        flyer.level = Enemy_Flyer.FLevel.Level2;
        flyer.gameObject.SetActive(false);
        flyer.gameObject.SetActive(true);
        // Steps one frame at a time, up to 900 frames, until the first missile appears, then
        // expects all three to be there at once.
        for (int i = 0; i < 900 && Game.Count<MissileCols>() == 0; i++) Engine.Frame();
        Assert.Equal(3, Game.Count<MissileCols>());
        Assert.InRange(flyer.transform.position.x, -6, 6.1f);
        Assert.InRange(flyer.transform.position.y, 0, 3.1f);
        float life = Game.Manager.playerLife;
        Game.Run("wait 1.9");
        Assert.Single(Object.FindObjectsOfType<MissileCols>());
        // The bounds take off 10 and then between 7 and 8 more over the 1.9 s wait.
        Assert.InRange(Game.Manager.playerLife, life - 10 - 8, life - 10 - 7);
        Assert.True(Game.Sound("Hurt").isPlaying);

        Game.Run("swipe 800 200 800 600");
        // Spawns a missile at (0, 1), turned -90 degrees about z, while the new dash runs;
        // dashAllow stays false until the hit gives the dash back.
        var missile = Spawned<MissileCols>(Object.FindObjectOfType<Spawner>(), 0, 1, s => s.SpawnMissile(new Vector2(0, 1), Quaternion.Euler(0, 0, -90)));
        Assert.False(Fight.Player.dashAllow);
        Game.Run("wait 0.1");
        Assert.True(Fight.Player.dashAllow);
        Assert.True(Game.Sound("Hit").isPlaying);
        Assert.False(missile.gameObject.activeSelf);

        // Turns the player 90 degrees, then checks 0.02 s later that the flyer's right axis points
        // at the player, with z left out.
        Game.Get<Transform>("Player").rotation = Quaternion.Euler(0, 0, 90);
        Game.Run("wait 0.02");
        Vector3 toPlayer = Fight.At - flyer.transform.position;
        toPlayer.z = 0;
        Assert.InRange(Vector3.Dot(flyer.transform.right, toPlayer.normalized), 0.99f, 1.01f);
    }

    [Fact]
    public void AMineFallsAndExplodesAfterSixSecondsTakingTwiceTheDamageAndShakingTheCamera()
    {
        var mine = Spawned<Enemy_Mine>(Fight.Open(), 5, 5.5f, s => s.SpawnMines());
        float life = Game.Manager.playerLife;
        Game.Run("wait 5.5");
        Assert.True(mine.gameObject.activeSelf);
        Assert.InRange(mine.transform.position.y, -3.6f, -3.4f);
        Game.Run("wait 0.6");
        Assert.False(mine.gameObject.activeSelf);
        Assert.True(Game.Sound("Explosion").isPlaying);
        // The bounds lie 44 to 44.8 below the starting life, that is 20 and then four times 6 to
        // 6.2.
        Assert.InRange(Game.Manager.playerLife, life - 20 - 4 * 6.2f, life - 20 - 4 * 6);
        Assert.NotEqual(Vector3.zero, Game.Get<Transform>("Main Camera").position);
        Game.Run("wait 1");
        Assert.Equal(Vector3.zero, Game.Get<Transform>("Main Camera").position);
    }

    [Fact]
    public void DashingIntoAnEnemyKillsItAndTouchingItOtherwiseHurts()
    {
        Spawner spawner = Fight.Open();
        Enemy_Mine mine = DashIntoAMine(spawner);
        Assert.True(Game.Sound("Hit").isPlaying);
        // Right after the dash, the mine's Animator is in its Dead state while the object is still
        // on; 0.02 s later the object is off.
        Assert.True(mine.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Dead"));
        Assert.Equal(2, Game.Manager.scoreMulti);
        Assert.True(Fight.Player.dashAllow);
        Assert.InRange(Vector2.Distance(Object.FindObjectOfType<ParticleSystem>().transform.position, mine.transform.position), 0, 1);
        Assert.True(mine.gameObject.activeSelf);
        Game.Run("wait 0.02");
        Assert.False(mine.gameObject.activeSelf);

        // Two seconds later a mine spawned at the origin meets a player that is no longer dashing,
        // so the contact costs 10 plus 2.7 to 2.9 of life.
        Game.Run("wait 2");
        float life = Game.Manager.playerLife;
        mine = Spawned<Enemy_Mine>(spawner, 0, 0, s => s.SpawnMines());
        Game.Run("wait 0.7");
        Assert.False(mine.gameObject.activeSelf);
        Assert.InRange(Game.Manager.playerLife, life - 10 - 2.9f, life - 10 - 2.7f);
        Assert.True(Game.Sound("Hurt").isPlaying);
        Assert.Equal(Color.red, Game.Get<SpriteRenderer>("Player Render").color);
        Assert.NotEqual(Vector3.zero, Game.Get<Transform>("Main Camera").position);
        Game.Run("wait 0.3");
        Assert.Equal(Color.black, Game.Get<SpriteRenderer>("Player Render").color);
    }

    [Fact]
    public void TheDeathParticlesFlyToThePlayerAndEachAddsLifeAndTheMultiplierToTheScore()
    {
        DashIntoAMine(Fight.Open());
        float life = Game.Manager.playerLife = 50;
        Game.Run("wait 1");
        Assert.False(Object.FindObjectOfType<particleAttractorSpherical>());
        Assert.Equal(10, Game.Manager.Score);
        // Life ends 5 up and then 3.9 to 4.1 down after the one-second wait, and the multiplier is
        // back to 1 one second later.
        Assert.InRange(Game.Manager.playerLife, life + 5 - 4.1f, life + 5 - 3.9f);
        Game.Run("wait 1");
        Assert.Equal(1, Game.Manager.scoreMulti);
    }

    [Fact]
    public void ATutorialDummyKilledByADashComesBackThreeSecondsLaterAndTouchingItHurts()
    {
        Game.Boot("call Menu GoToTutorial", "wait 0.1");
        // Picks the dummy whose DummyCode sits at x = 0 and keeps its parent object, which is the
        // one that gets turned off and on.
        GameObject dummy = Object.FindObjectsOfType<DummyCode>().Single(d => d.transform.position.x == 0).transform.parent.gameObject;
        Game.Run("swipe 800 200 800 600", "wait 0.2");
        Assert.False(dummy.activeSelf);
        Assert.Equal(2, Game.Manager.scoreMulti);
        Game.Run("wait 3");
        Assert.True(dummy.activeSelf);
        float life = Game.Manager.playerLife;
        // Puts the player on the dummy without a dash, so the touch costs at least 10 of life.
        Game.Get<Transform>("Player").position = dummy.transform.position;
        Game.Run("wait 0.05");
        Assert.False(dummy.activeSelf);
        Assert.True(Game.Manager.playerLife <= life - 10);
        Assert.True(Game.Sound("Hurt").isPlaying);
    }
}
