/*
 * Checks one rule per test behind the jobs, using Play's helpers. Game() gives a scene with a
 * chosen ship and no spawner, Place and Fire give a still target shot by a released touch, Kill
 * deals damage, and Events calls the EventsController directly. Results are read from show text,
 * saved preferences or objects found by tag.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules and branches the jobs rest on.
public class RuleTests : Play
{
    /// <summary>
    /// A score of 42, below the saved 50, leaves the high score alone. Reaching 1234567 shows only
    /// the last six digits, 234567, and that beaten score is saved, as the menu then shows.
    /// </summary>
    [Fact]
    public void ScoresArePaddedToSixDigitsAndOnlyABeatenHighScoreIsSaved()
    {
        PlayerPrefs.SetInt("HighScore", 50);
        Game();
        Events.Score(42);
        Assert.Contains("text ScoreText: 000042", Show());
        Events.GameOver();
        Assert.Equal(50, PlayerPrefs.GetInt("HighScore", 0));
        Events.Score(1234567 - 42);
        Assert.Contains("text ScoreText: 234567", Show());
        Events.GameOver();
        Assert.Contains("HIGH SCORE:234567", Run("load MainMenu", "show"));
    }

    /// <summary>
    /// 1499 is one short of the 1500 price, so nothing is spent or saved.
    /// </summary>
    [Fact]
    public void TooFewCoinsBuyNothingAndShowTheMessage()
    {
        PlayerPrefs.SetInt("CoinsEarned", 1499);
        var shown = Run("load MainMenu", "press EventSystemMainMenu.NextShip", "press EventSystemMainMenu.PurchaseShip", "show");
        Assert.Contains("panel MessageLayout", shown);
        Assert.Contains("text CoinsText: 1499", shown);
        Assert.Contains("button EventSystemMainMenu.PurchaseShip", shown);
        Assert.DoesNotContain("MessageLayout", Run("press EventSystemMainMenu.HideMessageBox", "show"));
        Assert.Equal(1499, PlayerPrefs.GetInt("CoinsEarned", 0));
    }

    /// <summary>
    /// At a score of 100 the kill drops no coin. The next kill, past 100, drops one and lifts the
    /// flag to 200.
    /// </summary>
    [Fact]
    public void ACoinDropsOnlyPastTheThresholdWhichThenRises()
    {
        Game();
        Events.Score(100);
        Place(enemyPrefab, 2.5f, 0);
        Fire(1900, 540);
        Assert.Null(Get<CoinController>());
        Place(enemyPrefab, 2.5f, 0);
        Fire(1900, 540);
        Assert.NotNull(Get<CoinController>());
        Assert.Equal(200, Events.GetCoinFlag());
    }

    /// <summary>
    /// Every outcome leaves the coins undoubled, 5 + 10 = 15. "ad none" runs before the last kill,
    /// while skipped and failed run only after the ad is shown.
    /// </summary>
    [Theory]
    [InlineData("ad skipped")]
    [InlineData("ad failed")]
    [InlineData("press EventsController.NoAddThanks")]
    [InlineData("ad none")]
    public void WithoutAWatchedAdTheLastLifeEndsTheGameWithCoinsNotDoubled(string outcome)
    {
        PlayerPrefs.SetInt("CoinsEarned", 5);
        Game();
        Events.AddCoins(10);
        Kill();
        Assert.Contains("text LivesText: x0", Run("wait 0.6", "show"));
        Assert.NotNull(Player);
        if (outcome == "ad none") Run(outcome);
        Kill();
        if (outcome is "ad skipped" or "ad failed") Run("press AdsController.ShowRewardedAd");
        if (outcome != "ad none") Run(outcome);
        var shown = Run("wait 0.6", "show");
        Assert.Contains("panel GameOverMenu", shown);
        Assert.DoesNotContain("CoinsDoublerLayout", shown);
        Assert.Null(Player);
        Assert.Equal(15, PlayerPrefs.GetInt("CoinsEarned", 0));
    }

    /// <summary>
    /// After one watched ad, the next loss of the last life goes straight to game over.
    /// </summary>
    [Fact]
    public void TheAdIsOfferedOnceAGame()
    {
        Game();
        LoseBothLives();
        Run("press AdsController.ShowRewardedAd", "ad finished", "wait 0.6");
        Kill();
        var shown = Run("wait 0.6", "show");
        Assert.DoesNotContain("AskForAdLayout", shown);
        Assert.Contains("panel GameOverMenu", shown);
    }

    /// <summary>
    /// Even with SpawnAlienShipInterval at 0.1, the count reaches 3 and holds there.
    /// </summary>
    [Fact]
    public void AtMostThreeAlienShipsAtOnce()
    {
        Game(spawning: true);
        Get<SelectAndSpawn>().SpawnAlienShipInterval = 0.1f;
        Object.Destroy(Player);
        Run("wait 15");
        Assert.Equal(3, All("AlienShip").Length);
        Run("wait 1");
        Assert.Equal(3, All("AlienShip").Length);
    }

    /// <summary>
    /// Moving 0.4 units each way in 0.2 seconds, the enemy comes out near the opposite corner. The
    /// ranges show it wrapped once and not back.
    /// </summary>
    [Fact]
    public void EnemiesWrapOnceAtTheEdges()
    {
        Game();
        var enemy = Place(enemyPrefab, 11.4f, 5.4f, 1);
        enemy.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 2);
        Run("wait 0.2");
        Assert.InRange(enemy.transform.position.x, -11.6f, -11f);
        Assert.InRange(enemy.transform.position.y, -5.6f, -5f);
    }

    /// <summary>
    /// A bullet over a respawning ship passes through. After the respawn, the shield stops one and
    /// lives stay at x1.
    /// </summary>
    [Fact]
    public void EnemyBulletsPassARespawningShipAndStopAtAShield()
    {
        var ship = Game();
        var bullet = Object.Instantiate(EnemyBullet, new Vector3(0, 0.3f), Quaternion.identity);
        Run("wait 0.1");
        Assert.True(ship != null && bullet != null);
        Run("wait 2");
        ship.GetComponent<PlayerController>().ActivateShield();
        bullet = Object.Instantiate(EnemyBullet, new Vector3(0, 0.9f), Quaternion.identity);
        Run("wait 0.02");
        Assert.True(ship != null && bullet == null);
        Assert.Contains("text LivesText: x1", Show());
    }

    /// <summary>
    /// Pressed while no ship exists, the button stays. Pressed after the respawn, it is used and
    /// hidden.
    /// </summary>
    [Fact]
    public void TheSuperAttackCoolsDownOnlyWithAShipAlive()
    {
        Game();
        Kill();
        Run("wait 0.02", "press EventsController.PlayerSuperAttack", "wait 0.02");
        Assert.Contains("button EventsController.PlayerSuperAttack", Show());
        Run("wait 0.6", "press EventsController.PlayerSuperAttack", "wait 0.02");
        Assert.DoesNotContain("PlayerSuperAttack", Show());
    }

    /// <summary>
    /// Paused for two seconds, the ship does not respawn, but 0.6 seconds after Continue it does.
    /// </summary>
    [Fact]
    public void PauseFreezesWaitsAndContinueResumesThem()
    {
        Game();
        Kill();
        Run("press EventsController.Pause", "wait 2");
        Assert.Null(Player);
        Run("press EventsController.Continue", "wait 0.6");
        Assert.NotNull(Player);
    }
}
