/*
 * Plays the game's jobs end to end. Play's constructor points PlayerPrefs at a freshly deleted
 * temporary file and starts the host. Each test then feeds the host text commands through Run and
 * checks the show text, the saved preferences and objects found by type or tag. Game() loads the
 * game scene with a chosen ship and, unless spawning is asked for, removes the spawner and its
 * enemies, so targets come only from Place and shots from Fire.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of the game, run through the example's scenes and frames.
public class JobTests : Play
{
    /// <summary>
    /// The two waits total 2.1 seconds and straddle the switch: the loading scene still shows at
    /// 1.9 seconds, and the menu shows 0.2 seconds later.
    /// </summary>
    [Fact]
    public void J01_LoadingScreenOpensTheMenuAfterTwoSeconds()
    {
        Assert.Contains("scene LoadingScreen", Run("wait 1.9", "show"));
        Assert.Contains("scene MainMenu", Run("wait 0.2", "show"));
    }

    /// <summary>
    /// These values are stored before the menu loads, so it reads them at start. 1234 shows padded
    /// to six digits, and SelectedShip 2 brings up the MenuShip2 clone.
    /// </summary>
    [Fact]
    public void J02_MenuShowsSavedCoinsHighScoreAndShip()
    {
        PlayerPrefs.SetInt("CoinsEarned", 42);
        PlayerPrefs.SetInt("HighScore", 1234);
        PlayerPrefs.SetInt("SelectedShip", 2);
        var shown = Run("load MainMenu", "show");
        Assert.Contains("text CoinsText: 42", shown);
        Assert.Contains("text HighScoreText: HIGH SCORE:001234", shown);
        Assert.Contains("object MenuShip2(Clone)", shown);
    }

    /// <summary>
    /// From ship 0, NextShip shows ship 1, unowned at 1500, so purchase replaces start. Ship 2 at
    /// 2500 disables NextShip, and a further press gets a reply starting "no ". Back at the owned
    /// ship 0, PrevShip is disabled and start returns.
    /// </summary>
    [Fact]
    public void J03_BrowsingShipsFollowsArrowsOwnershipAndPrice()
    {
        var shown = Run("load MainMenu", "press EventSystemMainMenu.NextShip", "wait 0.02", "show");
        Assert.DoesNotContain("MenuShip0", shown);
        Assert.Contains("object MenuShip1(Clone)", shown);
        Assert.Contains("button EventSystemMainMenu.PurchaseShip", shown);
        Assert.Contains("text PriceText: 1500", shown);
        Assert.DoesNotContain("StartGame", shown);
        shown = Run("press EventSystemMainMenu.NextShip", "show");
        Assert.Contains("button EventSystemMainMenu.NextShip (disabled)", shown);
        Assert.Contains("text PriceText: 2500", shown);
        Assert.StartsWith("no ", Run("press EventSystemMainMenu.NextShip"));
        shown = Run("press EventSystemMainMenu.PrevShip", "press EventSystemMainMenu.PrevShip", "show");
        Assert.Contains("button EventSystemMainMenu.PrevShip (disabled)", shown);
        Assert.Contains("button EventSystemMainMenu.StartGame", shown);
        Assert.DoesNotContain("PurchaseLayout", shown);
    }

    /// <summary>
    /// Exactly 1500 coins buy ship 1 and leave 0. Play deletes the preferences file only in its
    /// constructor, so restarting the host keeps it, and seeing start and 0 again shows the
    /// purchase was kept.
    /// </summary>
    [Fact]
    public void J04_BuyingWithAnExactBalanceKeepsTheShipInTheNextRun()
    {
        PlayerPrefs.SetInt("CoinsEarned", 1500);
        var shown = Run("load MainMenu", "press EventSystemMainMenu.NextShip", "press EventSystemMainMenu.PurchaseShip", "show");
        Assert.Contains("text CoinsText: 0", shown);
        Assert.Contains("button EventSystemMainMenu.StartGame", shown);
        Assert.DoesNotContain("PurchaseLayout", shown);
        Host.Stop();
        Host.Start();
        shown = Run("load MainMenu", "press EventSystemMainMenu.NextShip", "show");
        Assert.Contains("button EventSystemMainMenu.StartGame", shown);
        Assert.Contains("text CoinsText: 0", shown);
    }

    /// <summary>
    /// ShipsInfo marks ship 1 owned, so StartGame is offered for it. Starting saves SelectedShip 1
    /// at once and shows loading, and 0.6 seconds later Ship1 is the Player at the origin.
    /// </summary>
    [Fact]
    public void J05_StartingAGameSavesTheShipAndLoadsTheGameScene()
    {
        PlayerPrefs.SetString("ShipsInfo", "0:True:0,1:True:1500,2:False:2500");
        var shown = Run("load MainMenu", "press EventSystemMainMenu.NextShip", "press EventSystemMainMenu.StartGame", "show");
        Assert.Contains("panel LoadingLayout", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedShip", 0));
        Assert.Contains("object Ship1(Clone) [Player] at (0.00, 0.00)", Run("wait 0.6", "show"));
    }

    /// <summary>
    /// No ship exists right after the load, but one does by 0.5 seconds. With the spawner and the
    /// ship destroyed, a shield pickup still appears by 20.1 seconds, inside x ±8.9 and y ±5.
    /// </summary>
    [Fact]
    public void J06_GameStartsWithHiddenPanelsZeroedTextsAShipAndShieldPickups()
    {
        var shown = Run("load GameScene", "show");
        Assert.Contains("text ScoreText: 000000", shown);
        Assert.Contains("text LivesText: x1", shown);
        Assert.Contains("text CoinsText: 0", shown);
        foreach (var panel in new[] { "PauseMenu", "GameOverMenu", "AskForAdLayout", "LoadingLayout", "CoinsDoublerLayout" }) Assert.DoesNotContain(panel, shown);
        Assert.Null(Player);
        Run("wait 0.5");
        Assert.Equal(Vector3.zero, Player.transform.position);
        Object.Destroy(Get<SelectAndSpawn>().gameObject);
        Object.Destroy(Player);
        Run("wait 19.6");
        var pickup = Get<ShieldCollectorController>().transform.position;
        Assert.InRange(pickup.x, -8.9f, 8.9f);
        Assert.InRange(pickup.y, -5f, 5f);
    }

    /// <summary>
    /// Game() leaves the ship mid-respawn with a trigger collider, the respawning flag and no gun,
    /// until 2 seconds later. The held stick moves it about 2.85 units a second, and dragging 150
    /// pixels further right doubles that to 5.7. Releasing the stick stops the ship, and x 12 wraps
    /// to -12 with y kept.
    /// </summary>
    [Fact]
    public void J07_TheStickFliesTheShipAfterItsRespawnAndTheShipWraps()
    {
        var ship = Game();
        Assert.True(ship.GetComponent<PolygonCollider2D>().isTrigger);
        Assert.True(ship.GetComponent<Animator>().GetBool("respawning"));
        Assert.DoesNotContain("object Gun", Show());
        Run("wait 2");
        Assert.False(ship.GetComponent<PolygonCollider2D>().isTrigger);
        Assert.Contains("object Gun", Show());
        Run("stick down 300 250", "wait 1");
        Assert.Equal(2.85f, ship.transform.position.x, 0.05f);
        Run("stick drag 450 250", "wait 0.02");
        Assert.Equal(5.7f, ship.GetComponent<Rigidbody2D>().velocity.x, 0.01f);
        Run("stick up 450 250", "wait 0.1");
        Assert.Equal(0, ship.GetComponent<Rigidbody2D>().velocity.magnitude);
        ship.transform.position = new Vector3(12, 2);
        Run("wait 0.1");
        Assert.Equal(new Vector3(-12, 2), ship.transform.position);
    }

    /// <summary>
    /// A moving touch only turns the ship, to z 270 for (1900, 540) and 0 for (960, 1000). A
    /// released touch also fires two bullets from ship 1. Pressing the stick neither turns the ship
    /// nor fires, and all bullets are gone within 5 seconds.
    /// </summary>
    [Fact]
    public void J08_TouchesAimAndReleasedOnesFireEveryGun()
    {
        var ship = Game(1);
        Run("wait 2", "touch 1900 540 moved", "wait 0.02");
        Assert.Equal(270, ship.transform.eulerAngles.z, 0.5f);
        Assert.Empty(All("Bullet"));
        Fire(960, 1000);
        Assert.Equal(0, ship.transform.eulerAngles.z, 0.5f);
        var bullets = All("Bullet");
        Assert.Equal(2, bullets.Length);
        Assert.All(bullets, b => Assert.True(b.transform.position.y > 1));
        Assert.Contains("sound Gun", Show());
        Run("stick down 250 250", "wait 0.5");
        Assert.Equal(0, ship.transform.eulerAngles.z, 0.5f);
        Assert.Empty(All("Bullet"));
        Run("touch 1900 540 ended", "wait 0.02");
        Assert.Equal(270, ship.transform.eulerAngles.z, 0.5f);
        Assert.Equal(2, All("Bullet").Length);
        Run("wait 5");
        Assert.Empty(All("Bullet"));
    }

    /// <summary>
    /// Even with Interval cut to 0.02, the count stops at 20 and stays there. The first enemy's
    /// changed position shows the enemies drift.
    /// </summary>
    [Fact]
    public void J09_EnemiesSpawnUpToTwentyAndDrift()
    {
        Game(spawning: true);
        var first = All("Enemy")[0].transform.position;
        Get<SelectAndSpawn>().Interval = 0.02f;
        Run("wait 2.5");
        Assert.Equal(20, All("Enemy").Length);
        Assert.NotEqual(first, All("Enemy")[0].transform.position);
        Run("wait 0.5");
        Assert.Equal(20, All("Enemy").Length);
    }

    /// <summary>
    /// A 2 HP enemy survives ship 0's first bullet and splits into two on the second. That kill
    /// scores 5 with an explosion gone a second later, and no coin drops at this score. Comparing
    /// with null uses Unity's equality, which counts a destroyed object as null. Game(1) reloads
    /// the scene with the score at 0, and two bullets on a 1 HP enemy still score once.
    /// </summary>
    [Fact]
    public void J10_AShotEnemySplitsExplodesAndScores()
    {
        Game();
        var enemy = Place(enemyPrefab, 2.5f, 0, 2);
        Fire(1900, 540);
        Assert.True(enemy != null);
        Fire(1900, 540);
        Assert.True(enemy == null);
        Assert.Equal(2, All("Enemy").Length);
        var shown = Show();
        Assert.Contains("text ScoreText: 000005", shown);
        Assert.Contains("object Explosion(Clone)", shown);
        Assert.DoesNotContain("object Coin", shown);
        Assert.DoesNotContain("Explosion", Run("wait 1", "show"));
        Game(1);
        Place(enemyPrefab, 2.5f, 0);
        Fire(1900, 540);
        Assert.Equal(2, All("Enemy").Length);
        Assert.Contains("text ScoreText: 000005", Show());
    }

    /// <summary>
    /// 101 puts the score past the 100 where coins start, so the kill drops a coin. Within 1.5
    /// seconds the coin is gone and the coin text reads 2.
    /// </summary>
    [Fact]
    public void J11_ACoinFliesToTheIndicatorAndCountsTwo()
    {
        Game();
        Events.Score(101);
        Place(enemyPrefab, 2.5f, 0);
        Fire(1900, 540);
        Assert.NotNull(Get<CoinController>());
        Run("wait 1.5");
        Assert.Null(Get<CoinController>());
        Assert.Contains("text CoinsText: 2", Show());
    }

    /// <summary>
    /// With new spawns set 1000 seconds apart, 15 seconds of cleared enemies bring an alien ship
    /// 4.5 to 12 units out. Stopped at (2.5, 0), it turns to 90 degrees facing the ship at the
    /// origin and dies to one bullet for 25 points. A still alien first fires between 3.1 and 3.22
    /// seconds.
    /// </summary>
    [Fact]
    public void J12_AlienShipsFaceThePlayerShootAndDieToBullets()
    {
        Game(spawning: true);
        Get<SelectAndSpawn>().Interval = 1000;
        for (int i = 0; i < 3; i++)
        {
            foreach (var enemy in All("Enemy")) Object.Destroy(enemy);
            Run("wait 5");
        }
        var alien = GameObject.FindGameObjectWithTag("AlienShip");
        Assert.InRange(alien.transform.position.magnitude, 4.5f, 12);
        alien.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        alien.transform.position = new Vector3(2.5f, 0);
        Run("wait 0.1");
        Assert.Equal(90, alien.transform.eulerAngles.z, 0.5f);
        Fire(1900, 540);
        Assert.True(alien == null);
        Assert.Contains("text ScoreText: 000025", Show());
        Place(alienPrefab, 3, 3);
        Run("wait 3.1");
        Assert.Empty(All("EnemyBullet"));
        Run("wait 0.12");
        Assert.Single(All("EnemyBullet"));
        Game(1);
        Place(alienPrefab, 2.5f, 0);
        Fire(1900, 540);
        Assert.Contains("text ScoreText: 000025", Show());
    }

    /// <summary>
    /// Two enemy bullets beside a shielded ship destroy both the ship and the shield and take the
    /// spare life, x1 to x0. No ad follows, and a new ship comes 0.6 seconds later. Once its
    /// respawn ends, a rammed enemy dies with it and scores 5.
    /// </summary>
    [Fact]
    public void J13_EnemyBulletsAndRamsCostALifeAndTheShipRespawns()
    {
        var ship = Game();
        Run("wait 2");
        ship.GetComponent<PlayerController>().ActivateShield();
        var shield = GameObject.FindGameObjectWithTag("Shield");
        Object.Instantiate(EnemyBullet, new Vector3(0, 0.3f), Quaternion.identity);
        Object.Instantiate(EnemyBullet, new Vector3(0, -0.3f), Quaternion.identity);
        Run("wait 0.02");
        Assert.True(ship == null && shield == null);
        Assert.Contains("text LivesText: x0", Show());
        Assert.Contains("object Explosion(Clone)", Show());
        Assert.DoesNotContain("AskForAdLayout", Run("wait 0.6", "show"));
        ship = Player;
        Run("wait 2.1");
        var enemy = Place(enemyPrefab, 1, 0);
        Run("wait 0.02");
        Assert.True(ship == null && enemy == null);
        Assert.Contains("text ScoreText: 000005", Show());
    }

    /// <summary>
    /// A finished ad hides the offer and keeps lives at x0. It also scores the alien placed
    /// beforehand for 25, and by 0.6 seconds that alien is gone and a ship is back.
    /// </summary>
    [Fact]
    public void J14_AWatchedAdGivesALifeAndDestroysAlienShips()
    {
        Game();
        LoseBothLives();
        Run("wait 0.02");
        Assert.Contains("panel AskForAdLayout", Show());
        var alien = Place(alienPrefab, 5, 4);
        Run("press AdsController.ShowRewardedAd", "ad finished");
        var shown = Show();
        Assert.DoesNotContain("AskForAdLayout", shown);
        Assert.Contains("text LivesText: x0", shown);
        Assert.Contains("text ScoreText: 000025", shown);
        Run("wait 0.6");
        Assert.True(alien == null);
        Assert.NotNull(Player);
    }

    /// <summary>
    /// The watched ad doubles the game's 30 coins, so 100 + 2 × 30 = 160 are saved, and high score
    /// 20 replaces 10. The shown count climbs from 31 to 60 by 2.5 seconds before the done panel
    /// appears.
    /// </summary>
    [Fact]
    public void J15_GameOverSavesHighScoreAndDoublesCoinsAfterAWatchedAd()
    {
        PlayerPrefs.SetInt("CoinsEarned", 100);
        PlayerPrefs.SetInt("HighScore", 10);
        Game();
        Events.AddCoins(30);
        Events.Score(20);
        LoseBothLives();
        Run("press AdsController.ShowRewardedAd", "ad finished", "wait 0.6");
        Kill();
        Run("wait 0.02");
        Assert.Equal(20, PlayerPrefs.GetInt("HighScore", 0));
        Assert.Equal(160, PlayerPrefs.GetInt("CoinsEarned", 0));
        var shown = Show();
        Assert.Contains("panel GameOverMenu", shown);
        Assert.Contains("text DoubledCoins: 31", shown);
        Assert.DoesNotContain("DoubledCoinsDone", shown);
        shown = Run("wait 2.5", "show");
        Assert.Contains("text DoubledCoins: 60", shown);
        Assert.Contains("panel DoubledCoinsDone", shown);
        Assert.Contains("text CoinsText: 60", shown);
        Assert.DoesNotContain("CoinsDoublerLayout", Run("press EventsController.CloseCoinDoubler", "show"));
    }

    /// <summary>
    /// Three paused seconds neither move the ship under the held stick nor end its 2-second
    /// respawn, and Continue resumes both. Restart and MainMenu show loading and switch scene a
    /// frame later, and ExitGame leaves Engine.Quit set.
    /// </summary>
    [Fact]
    public void J16_PauseFreezesTheGameAndItsMenuLoadsScenesOrQuits()
    {
        var ship = Game();
        Run("stick down 300 250", "press EventsController.Pause", "wait 3");
        Assert.Equal(0, ship.transform.position.x);
        Assert.True(ship.GetComponent<Animator>().GetBool("respawning"));
        Assert.Contains("panel PauseMenu", Show());
        Run("press EventsController.Continue", "wait 0.1");
        Assert.True(ship.transform.position.x > 0);
        Assert.DoesNotContain("PauseMenu", Show());
        Assert.Contains("panel LoadingLayout", Run("press EventsController.Pause", "press EventsController.Restart", "show"));
        Assert.Contains("scene GameScene", Run("wait 0.02", "show"));
        Assert.Contains("scene MainMenu", Run("press EventsController.Pause", "press EventsController.MainMenu", "wait 0.02", "show"));
        Run("load GameScene", "press EventsController.Pause", "press EventsController.ExitGame");
        Assert.True(Engine.Quit);
    }

    /// <summary>
    /// A lone pickup blinks by 5.6 seconds and is gone by 7.1. One taken beside the ship becomes
    /// the Shield, which follows the ship and kills a touching enemy for 5 while the ship lives.
    /// The Shield blinks about 6 seconds after pickup and is gone 1.5 seconds later.
    /// </summary>
    [Fact]
    public void J17_APickedShieldFollowsTheShipDestroysEnemiesAndExpires()
    {
        var ship = Game();
        Run("wait 2");
        var pickup = Object.Instantiate(Events.ShieldCollector, new Vector3(3, 3), Quaternion.identity);
        Run("wait 5.6");
        Assert.True(pickup.GetComponent<Animator>().GetBool("blinking"));
        Run("wait 1.5");
        Assert.True(pickup == null);
        Object.Instantiate(Events.ShieldCollector, new Vector3(0.5f, 0), Quaternion.identity);
        Run("wait 0.02");
        var shield = GameObject.FindGameObjectWithTag("Shield");
        Run("stick down 300 250", "wait 0.5", "stick up 300 250");
        Assert.Equal(ship.transform.position.x, shield.transform.position.x, 0.1f);
        var enemy = Place(enemyPrefab, ship.transform.position.x, 1.5f);
        Run("wait 0.02");
        Assert.True(enemy == null && ship != null);
        Assert.Contains("text ScoreText: 000005", Show());
        Run("wait 5.5");
        Assert.True(shield.GetComponent<Animator>().GetBool("blinking"));
        Run("wait 1.5");
        Assert.True(shield == null);
    }

    /// <summary>
    /// Ship 0's attack hides its button and clears an enemy within 0.2 seconds, and the button
    /// returns by 35.5 seconds. Ship 1's removes an alien at once and leaves a black hole that is
    /// gone between 6.1 and 6.3 seconds. Ship 2's bullet storm kills an enemy, follows the ship and
    /// ends by 5.5 seconds.
    /// </summary>
    [Fact]
    public void J18_EachShipHasItsOwnSuperAttack()
    {
        Game(0);
        Place(enemyPrefab, 0, 3);
        Run("press EventsController.PlayerSuperAttack", "wait 0.2");
        Assert.DoesNotContain("PlayerSuperAttack", Show());
        Assert.Empty(All("Enemy"));
        Assert.DoesNotContain("Wave", Run("wait 0.3", "show"));
        Assert.Contains("button EventsController.PlayerSuperAttack", Run("wait 35", "show"));

        Game(1);
        var alien = Place(alienPrefab, 0, 1.5f);
        Run("press EventsController.PlayerSuperAttack", "wait 0.1");
        Assert.True(alien == null);
        Assert.Contains("object BlackHole", Run("wait 6", "show"));
        Assert.DoesNotContain("object BlackHole", Run("wait 0.2", "show"));

        var ship = Game(2);
        Place(enemyPrefab, 0, 2.5f);
        Run("press EventsController.PlayerSuperAttack", "wait 1");
        Assert.Empty(All("Enemy"));
        Assert.Contains("text ScoreText: 000005", Show());
        Assert.Contains("sound BulletStorm", Show());
        Run("stick down 300 250", "wait 0.5");
        Assert.Equal(ship.transform.position.x, Get<BulletStormController>().transform.position.x, 0.01f);
        Run("wait 4");
        Assert.Null(Get<BulletStormController>());
    }

    /// <summary>
    /// The camera reaches the ship at (1, 0.5), but for (6, 4) it stops at (2, 1) with z kept at
    /// -10. After a kill it returns to the respawned ship near x 0.
    /// </summary>
    [Fact]
    public void J19_TheCameraFollowsTheShipWithinItsBoundsAndFindsTheNextShip()
    {
        var ship = Game();
        var camera = Camera.main.transform;
        ship.transform.position = new Vector3(1, 0.5f);
        Run("wait 3");
        Assert.Equal(1, camera.position.x, 0.05f);
        Assert.Equal(0.5f, camera.position.y, 0.05f);
        ship.transform.position = new Vector3(6, 4);
        Run("wait 3");
        Assert.Equal(new Vector3(2, 1, -10), camera.position);
        Kill();
        Run("wait 3.5");
        Assert.Equal(0, camera.position.x, 0.05f);
    }

    /// <summary>
    /// The sound comes from the press, not from loading the menu.
    /// </summary>
    [Fact]
    public void J20_MenuButtonsPlayTheClickSound()
    {
        Assert.DoesNotContain("sound ClickSound", Run("load MainMenu", "show"));
        Assert.Contains("sound ClickSound", Run("press EventSystemMainMenu.NextShip", "show"));
    }

    /// <summary>
    /// The background exists only while pressed, centred on the press point. A 200-pixel drag right
    /// gives Horizontal 1 and moves the example 5 units along x in a second, and a 50-pixel drag up
    /// moves it 5 units along z. Release zeroes Vertical.
    /// </summary>
    [Fact]
    public void J21_TheFloatingStickAppearsWherePressedAndMovesTheExample()
    {
        Run("load JoystickExample");
        Assert.DoesNotContain("Background", Show());
        var player = Get<PlayerExample>().transform;
        Run("stick down 500 500");
        Assert.Equal(new Vector3(500, 500), Get<FloatingJoystick>().background.position);
        Run("stick drag 700 500", "wait 1");
        Assert.Equal(1, Get<FloatingJoystick>().Horizontal);
        Assert.Equal(5, player.position.x, 0.01f);
        Run("stick drag 500 550", "wait 1");
        Assert.Equal(5, player.position.z, 0.01f);
        Run("stick up 500 550");
        Assert.Equal(0, Get<FloatingJoystick>().Vertical);
        Assert.DoesNotContain("Background", Show());
    }
}
