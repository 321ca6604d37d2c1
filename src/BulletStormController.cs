using UnityEngine;

public class BulletStormController : MonoBehaviour
{
    private AudioSource _audio; // Shooting sound

    // Start is called before the first frame update
    void Start()
    {
        // Reparenting to the player requires a Player-tagged object to exist at start.
        transform.parent = GameObject.FindGameObjectWithTag("Player").transform; // Player as the parent
        _audio = transform.GetComponent<AudioSource>(); // Get the audio
        Invoke("StopStorm", 5.3f); // Bullet-storm lasts 5.3 s
        PlaySound(); // Play the shooting sound
    }

    // Play the guns' shots-sounds
    void PlaySound()
    {
        _audio.Stop(); // Stop the audio
        _audio.Play(); // Play the audio
        // Repeats every 0.333 seconds until StopStorm cancels all pending invokes.
        Invoke("PlaySound", 0.333f); // Play the sound again after t seconds
    }

    // Follow the player
    private void FixedUpdate()
    {
        transform.position = transform.parent.position; // Position at the player
        transform.rotation = transform.parent.rotation; // Rotation as the player
    }

    // Destroy bullet-storm
    private void StopStorm()
    {
        // Cancel first so the looping PlaySound cannot fire on a destroyed object.
        CancelInvoke(); // Cancel the invoking
        Destroy(gameObject); // Destroy the storm
    }
}
