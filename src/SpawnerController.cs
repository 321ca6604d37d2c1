/*
 * Spawns one randomly chosen prefab from Enemies at this spawner's position; Random.Range's
 * exclusive upper bound keeps the index inside the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerController : MonoBehaviour {

    public List<GameObject> Enemies;

    private int getRandomEnemy(){
        return Random.Range (0, Enemies.Count);
    }

    public void Spawn(){
        Instantiate (Enemies[getRandomEnemy()], this.transform.position, Quaternion.identity);
    }
}
