using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new run of the example from scene 0, with no saved preferences.
public abstract class Play
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "space-shooter-test-prefs.txt");
    protected GameObject enemyPrefab, alienPrefab;

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        File.Delete(prefs);
        Host.Start();
    }

    protected static string Run(params string[] commands) => string.Concat(commands.Select(Host.Run));
    protected static string Show() => Host.Run("show");
    protected static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
    protected static GameObject[] All(string tag) => GameObject.FindGameObjectsWithTag(tag);
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static EventsController Events => Get<EventsController>();

    // The game scene with the ship spawned; enemies keep spawning only when asked.
    protected GameObject Game(int ship = 0, bool spawning = false)
    {
        PlayerPrefs.SetInt("SelectedShip", ship);
        Run("load GameScene");
        var spawn = Get<SelectAndSpawn>();
        enemyPrefab = spawn.Spawners[0].GetComponent<SpawnerController>().Enemies[0];
        alienPrefab = spawn.AlienShip;
        if (!spawning)
        {
            Object.Destroy(spawn.gameObject);
            foreach (var enemy in All("Enemy")) Object.Destroy(enemy);
        }
        Run("wait 0.6");
        return Player;
    }

    // A still enemy (or alien ship) at x, y.
    protected static GameObject Place(GameObject prefab, float x, float y, float hp = 1)
    {
        var placed = Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
        if (placed.GetComponent<EnemyController>() is EnemyController enemy)
        {
            enemy.MaxForce = enemy.MaxTorque = 0;
            enemy.HP = hp;
        }
        else placed.GetComponent<AlienShipController>().MaxForce = 0;
        return placed;
    }

    protected static void Kill() => Player.GetComponent<PlayerController>().PerformDamage(1);

    // The first life, the respawn, then the last life.
    protected static void LoseBothLives()
    {
        Kill();
        Run("wait 0.6");
        Kill();
    }

    protected GameObject EnemyBullet => alienPrefab.transform.GetChild(0).GetComponent<AlienGunController>().Projectile;

    // A released touch at screen pixels x, y, and time for the bullets to fly.
    protected static void Fire(float x, float y) => Run($"touch {x} {y} ended", "wait 0.6");
}
