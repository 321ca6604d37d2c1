/*
 * Fires one projectile from the gun's position and z rotation, restarting the gun's sound on each
 * shot.
 */
using UnityEngine;

public class SpawnProjectile : MonoBehaviour {

    public GameObject Projectile;
    AudioSource sound;

    void Start(){
        sound = GetComponent<AudioSource> ();
    }

    public void Shoot () {
        // Fetched again here in case Shoot runs before Start.
        if (sound == null) {
            sound = GetComponent<AudioSource> ();
        }
        sound.Stop ();
        sound.Play ();

        Instantiate (Projectile, this.transform.position, Quaternion.Euler (0, 0, transform.eulerAngles.z));
    }
}
