using UnityEngine;

public class AlienGunController : MonoBehaviour
{
    public GameObject Projectile; // The projectile of the alien-ship
    public float ShootInterval = 3.2f; // Interval of shooting
    private AudioSource sound; // Shooting sound of the alien-ship

    // Start is called before the first frame update
    void Start()
    {
        sound = GetComponent<AudioSource>(); // Get the shooting sound
        // Invoke fires once; Shoot re-schedules itself, so the shot repeats every ShootInterval
        // seconds.
        Invoke("Shoot", ShootInterval); // Invoke shooting every ShootInterval seconds
    }

    private void Shoot() // Ship's shooting
    {
        // Stopping first restarts the clip from the beginning when shots overlap.
        sound.Stop(); // Stop the shooting sound
        sound.Play(); // Play the shooting sound
        Instantiate(Projectile, transform.position, Quaternion.Euler(0, 0, transform.eulerAngles.z)); // Instatiate the projectile
        Invoke("Shoot", ShootInterval); // Invoke shooting after x seconds
    }

    // Stop shooting when hidden
    private void OnBecameInvisible()
    {
        // Cancels the pending Shoot so an off-screen ship never fires; becoming visible schedules
        // it again.
        CancelInvoke(); // Cancel invoking
    }

    // Start shooting when visible
    private void OnBecameVisible()
    {
        CancelInvoke(); // Drop the shot that Start scheduled, so only one chain runs
        Invoke("Shoot", ShootInterval); // Invoke shooting
    }
}
