/*
 * Paces enemy spawning when SpawnAsteroids is set: every Interval seconds a random spawner adds an
 * enemy unless 20 Enemy-tagged objects exist, and every SpawnAlienShipInterval seconds an alien
 * ship appears at a random spawner unless three already exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectAndSpawn : MonoBehaviour {

    public List<GameObject> Spawners;
    public float Interval = 2.5f;

    public bool SpawnAsteroids = false;

    public GameObject AlienShip;
    public float SpawnAlienShipInterval = 15.0f;

	// Use this for initialization
	void Start () {
        if (SpawnAsteroids) {
            Spawn();
            Invoke("spawnEnemyShip", SpawnAlienShipInterval);
        }
    }

    private int getSpawner(){
        return Random.Range (0, Spawners.Count);
    }

    private void Spawn(){
        int enemies = GameObject.FindGameObjectsWithTag ("Enemy").Length;
        if (enemies < 20) {
            var spawner = Spawners [getSpawner ()].GetComponent<SpawnerController>();
            spawner.Spawn();
        }
        // Each call reschedules itself, so spawning keeps repeating even when the cap skips a
        // turn.
        Invoke ("Spawn", Interval);
    }

    private void spawnEnemyShip(){
        GameObject[] alienShips = GameObject.FindGameObjectsWithTag ("AlienShip");
        if (alienShips.Length < 3) {
            var spawner = Spawners [getSpawner ()];
            Instantiate (AlienShip, spawner.transform.position, Quaternion.identity);
        }
        Invoke ("spawnEnemyShip", SpawnAlienShipInterval);
    }

}
