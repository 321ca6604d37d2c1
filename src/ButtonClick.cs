using UnityEngine;

public class ButtonClick : MonoBehaviour
{
    private AudioSource sound; // Button click

    // Start is called before the first frame update
    void Start()
    {
        sound = GetComponent<AudioSource>(); // Get the audio-source
    }

    // Play click on button pressed
    public void Play()
    {
        // Start must have run first, or the audio source is still unset.
        sound.Play(); // Play
    }
}
