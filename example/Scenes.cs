// The game's scenes, as the editor's scene files would hold them, built in code with blank art: a
// Renderer and a collider radius stand for a sprite. One place builds each scene; the tests use it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder below makes one scene's objects and wires its scripts together through their
/// fields; Register hands the builders to Engine.
/// </summary>
public static class Scenes
{
    // The running scene's buttons: "Type.Method", the button and the script its click calls.
    public static readonly List<(string key, Button button, MonoBehaviour script)> Buttons = new();
    /// <summary>
    /// Objects made through Prefab during the running build; Add empties it when that build ends.
    /// </summary>
    static readonly List<GameObject> prefabs = new();

    /// <summary>
    /// The call order fixes the scene numbers: LoadingScreen 0, MainMenu 1, GameScene 2,
    /// JoystickExample 3. That is why the loader gets 1 and the main menu gets 2.
    /// </summary>
    public static void Register()
    {
        Add("LoadingScreen", LoadingScreen);
        Add("MainMenu", MainMenu);
        Add("GameScene", GameScene);
        Add("JoystickExample", JoystickExample);
    }

    /// <summary>
    /// Prefabs leave the scene only after the whole build. Children such as the ships' guns, the
    /// black hole's core and the storm's guns are made under a prefab after it, and Engine.Prefab
    /// removes the tree as it stands at that moment. Clearing Buttons first keeps the previous
    /// scene's destroyed buttons out.
    /// </summary>
    static void Add(string name, System.Action build) => Engine.AddScene(name, () =>
    {
        Buttons.Clear();
        build();
        prefabs.ForEach(p => Engine.Prefab(p));
        prefabs.Clear();
    });

    static void LoadingScreen()
    {
        var loader = Make("MenuLoader").AddComponent<MenuLoader>();
        loader.SceneIndex = 1;
        loader.slider = Ui("LoadingSlider").AddComponent<Slider>();
    }

    static void MainMenu()
    {
        var click = Make("ClickSound");
        click.AddComponent<AudioSource>();
        click.AddComponent<ButtonClick>();
        var menu = Make("EventSystem").AddComponent<EventSystemMainMenu>();
        menu.SceneIndex = 2;
        menu.Ships = new GameObject[3];
        for (int i = 0; i < 3; i++) (menu.Ships[i] = Prefab("MenuShip" + i)).AddComponent<Renderer>();
        menu.CoinsText = Label("CoinsText");
        menu.HighScoreText = Label("HighScoreText");
        menu.LeftArrow = Button("LeftArrow", menu, "PrevShip");
        menu.RightArrow = Button("RightArrow", menu, "NextShip");
        menu.PlayButton = Button("PlayButton", menu, "StartGame").gameObject;
        menu.PurchaseButton = Button("PurchaseButton", menu, "PurchaseShip").gameObject;
        menu.PurchaseLayout = Ui("PurchaseLayout");
        menu.PriceText = Label("PriceText", menu.PurchaseLayout);
        menu.MessageLayout = Panel("MessageLayout", menu, "HideMessageBox");
        menu.LoadingLayout = Ui("LoadingLayout");
        // Both layouts start hidden. While inactive, they and their child buttons are left out of
        // the live objects, so no script on them starts and no tag search finds them.
        menu.MessageLayout.SetActive(false);
        menu.LoadingLayout.SetActive(false);
    }

    static void GameScene()
    {
        var camera = Make("Main Camera", 0, 0, null, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraController>();
        follow.MinCameraPostion = new Vector2(-2, -1);
        follow.MaxCameraPostion = new Vector2(2, 1);

        var controller = Make("GameController", 0, 0, null, "GameController");
        var events = controller.AddComponent<EventsController>();
        var ads = controller.AddComponent<AdsController>();
        ads.Events = events;
        events.ScoreText = Label("ScoreText");
        events.LivesText = Label("LivesText");
        var indicator = Ui("CoinsIndicator", null, 1800, 1000);
        indicator.tag = "CoinsIndicator";
        events.CoinsText = Label("CoinsText", indicator);
        Button("PauseButton", events, "Pause");
        // MainMenu, Restart and ExitGame also appear on the game-over menu. Buttons therefore
        // holds two entries under keys such as "EventsController.Restart", with the pause menu's
        // first.
        events.PauseMenu = Panel("PauseMenu", events, "Continue", "MainMenu", "Restart", "ExitGame");
        events.GameOverMenu = Panel("GameOverMenu", events, "MainMenu", "Restart", "ExitGame");
        events.AskForAdLayout = Panel("AskForAdLayout", events, "NoAddThanks");
        // As a child of AskForAdLayout, this button hides with that layout, though its key names
        // AdsController rather than EventsController.
        Button("WatchAdButton", ads, "ShowRewardedAd", events.AskForAdLayout);
        events.LoadingLayout = Ui("LoadingLayout");
        events.CoinsDoublerLayout = Panel("CoinsDoublerLayout", events, "CloseCoinDoubler");
        events.DoubledCoins = Label("DoubledCoins", events.CoinsDoublerLayout);
        events.DoubledCoinsDone = Ui("DoubledCoinsDone", events.CoinsDoublerLayout);
        var superButton = Button("SuperButton", events, "PlayerSuperAttack").gameObject;
        superButton.tag = "SuperButton";
        events.SuperButton = superButton.AddComponent<SuperAttackController>();

        var stick = Ui("FixedJoystick").AddComponent<FixedJoystick>();
        // Make sets world positions and gives the parent afterwards. So the background and handle
        // stand at pixel (250, 250), not at the joystick's (960, 540).
        stick.background = (RectTransform)Ui("Background", stick.gameObject, 250, 250).transform;
        stick.background.sizeDelta = new Vector2(200, 200);
        stick.handle = (RectTransform)Ui("Handle", stick.background.gameObject, 250, 250).transform;

        var explosion = Prefab("Explosion");
        explosion.AddComponent<Renderer>();
        explosion.AddComponent<ExplosionController>();
        var bullet = Body(Prefab("Bullet", "Bullet"), 0.1f);
        bullet.AddComponent<ProjectileController>().Speed = 20;
        // A trigger with no Rigidbody2D, so the physics step never moves it.
        var shield = Body(Prefab("Shield", "Shield"), 1f, true, false);
        shield.AddComponent<Animator>();
        shield.AddComponent<ShieldController>();

        // The collider's reach is its radius times the x scale, so this wave meets others within 3
        // × 0.2 = 0.6 units.
        var wave = Body(Prefab("Wave"), 3f, true, false);
        wave.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        wave.AddComponent<WaveSuperAttack>();
        var blackHole = Prefab("BlackHole");
        // The collider and BlackHoleController sit on the child Core, not on the BlackHole prefab
        // itself.
        Body(Make("Core", 0, 0, blackHole), 2f, true, false).AddComponent<BlackHoleController>();
        var storm = Prefab("BulletStorm");
        storm.AddComponent<AudioSource>();
        storm.AddComponent<BulletStormController>();
        var stormBullet = Body(Prefab("StormBullet", "Bullet"), 0.1f);
        stormBullet.AddComponent<BulletStormProjectile>().Speed = 20;
        for (int i = 0; i < 4; i++)
        {
            var gun = Make("StormGun", 0, 0, storm);
            gun.transform.rotation = Quaternion.Euler(0, 0, 90 * i);
            gun.AddComponent<BulletStormGunController>().Projectile = stormBullet;
        }

        // Ship i gets supers[i]: ship 0 the wave, ship 1 the black hole, ship 2 the bullet storm.
        GameObject[] supers = { wave, blackHole, storm };
        events.Ships = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var ship = Body(Prefab("Ship" + i, "Player"), 0.5f);
            ship.AddComponent<Animator>();
            var player = ship.AddComponent<PlayerController>();
            player.Explosion = explosion;
            player.Shield = shield;
            player.Super = supers[i];
            player.Guns = new GameObject[i + 1];
            for (int g = 0; g <= i; g++)
            {
                // x = 0.3g − 0.15i centres a row of i + 1 guns. Ship 2 has them at -0.3, 0 and
                // 0.3, ship 1 at -0.15 and 0.15, and ship 0 at 0, each 0.6 above the ship at the
                // origin.
                var gun = Make("Gun", 0.3f * g - 0.15f * i, 0.6f, ship);
                gun.AddComponent<Renderer>();
                gun.AddComponent<AudioSource>();
                gun.AddComponent<SpawnProjectile>().Projectile = bullet;
                player.Guns[g] = gun;
            }
            events.Ships[i] = ship;
        }

        var coin = Prefab("Coin");
        coin.AddComponent<Renderer>();
        coin.AddComponent<Animator>();
        coin.AddComponent<AudioSource>();
        coin.AddComponent<CoinController>();
        // The inner call runs first and makes the Fragment prefab (radius 0.3, HP 1, no fragment
        // of its own). The Enemy prefab (radius 0.6, HP 3) then takes it as its Fragment.
        var enemy = Enemy("Enemy", 0.6f, 3, Enemy("Fragment", 0.3f, 1, null, coin, explosion), coin, explosion);

        // A trigger with a Rigidbody2D: it moves under physics but meets other colliders only
        // through OnTriggerEnter2D.
        var enemyBullet = Body(Prefab("EnemyBullet", "EnemyBullet"), 0.1f, true);
        enemyBullet.AddComponent<EnemyBulletController>().Speed = 20;
        var alien = Body(Prefab("AlienShip", "AlienShip"), 0.6f, true);
        var alienShip = alien.AddComponent<AlienShipController>();
        alienShip.Explosion = explosion;
        alienShip.MaxForce = 30;
        var alienGun = Make("AlienGun", 0, 0, alien);
        alienGun.AddComponent<Renderer>();
        alienGun.AddComponent<AudioSource>();
        alienGun.AddComponent<AlienGunController>().Projectile = enemyBullet;

        var pickup = Body(Prefab("ShieldCollector"), 0.5f, true, false);
        pickup.AddComponent<Animator>();
        pickup.AddComponent<ShieldCollectorController>();
        events.ShieldCollector = pickup;

        var spawn = Make("SelectAndSpawn").AddComponent<SelectAndSpawn>();
        spawn.SpawnAsteroids = true;
        spawn.AlienShip = alien;
        spawn.Spawners = new();
        // With the camera's default orthographic size of 5 on a 1920×1080 screen, the view around
        // the origin spans about ±8.9 in x and ±5 in y. Each spawner stands just outside it.
        foreach (var (x, y) in new[] { (-11f, 0f), (11f, 0f), (0f, -5.3f), (0f, 5.3f) })
        {
            var spawner = Make("Spawner", x, y, spawn.gameObject);
            spawner.AddComponent<SpawnerController>().Enemies = new() { enemy };
            spawn.Spawners.Add(spawner);
        }
    }

    static void JoystickExample()
    {
        var stick = Ui("FloatingJoystick").AddComponent<FloatingJoystick>();
        stick.background = (RectTransform)Ui("Background", stick.gameObject).transform;
        stick.background.sizeDelta = new Vector2(200, 200);
        stick.handle = (RectTransform)Ui("Handle", stick.background.gameObject).transform;
        var player = Make("Player");
        player.AddComponent<Renderer>();
        var example = player.AddComponent<PlayerExample>();
        example.moveSpeed = 5;
        example.joystick = stick;
    }

    /// <summary>
    /// The RectTransform is added before the position is set because it replaces the Transform and
    /// starts at the origin. The parent is set last and does not move the object, so x and y are
    /// world coordinates even for a child.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged", bool ui = false)
    {
        var go = new GameObject(name) { tag = tag };
        if (ui) go.AddComponent<RectTransform>();
        go.transform.position = new Vector3(x, y);
        go.transform.parent = parent?.transform;
        return go;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var go = Make(name, 0, 0, null, tag);
        prefabs.Add(go);
        return go;
    }

    /// <summary>
    /// Every body gets a Renderer and so receives visibility messages. A trigger on either side
    /// makes an overlap raise OnTriggerEnter2D on both. Without moving there is no Rigidbody2D, and
    /// the physics step leaves the object where it is.
    /// </summary>
    static GameObject Body(GameObject go, float radius, bool trigger = false, bool moving = true)
    {
        go.AddComponent<Renderer>();
        var collider = go.AddComponent<PolygonCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        if (moving) go.AddComponent<Rigidbody2D>();
        return go;
    }

    static GameObject Enemy(string name, float radius, float hp, GameObject fragment, GameObject coin, GameObject explosion)
    {
        var enemy = Body(Prefab(name, "Enemy"), radius).AddComponent<EnemyController>();
        enemy.HP = hp;
        enemy.Damage = 1;
        enemy.Fragment = fragment;
        enemy.FragmentNumber = 2;
        enemy.Coin = coin;
        enemy.Explosion = explosion;
        enemy.MaxForce = 30;
        enemy.MaxTorque = 5;
        return enemy.gameObject;
    }

    // UI elements stand at screen pixels.
    static GameObject Ui(string name, GameObject parent = null, float x = 960, float y = 540) => Make(name, x, y, parent, ui: true);

    static Text Label(string name, GameObject parent = null) => Ui(name, parent).AddComponent<Text>();

    /// <summary>
    /// The key joins the script's runtime type name and the method, as in "EventsController.Pause".
    /// A parent does not move the button, which stays at (960, 540).
    /// </summary>
    static Button Button(string name, MonoBehaviour script, string method, GameObject parent = null)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        Buttons.Add((script.GetType().Name + "." + method, button, script));
        return button;
    }

    /// <summary>
    /// Each method becomes a child button named method + "Button", so hiding the panel hides its
    /// buttons too.
    /// </summary>
    static GameObject Panel(string name, MonoBehaviour script, params string[] methods)
    {
        var panel = Ui(name);
        foreach (var method in methods) Button(method + "Button", script, method, panel);
        return panel;
    }
}
