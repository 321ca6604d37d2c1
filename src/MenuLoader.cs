using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuLoader : MonoBehaviour
{
    public Slider slider; // The load-slider
    public int SceneIndex; // Scene to load

    // Start is called before the first frame update
    void Start()
    {
        // The 2 second delay keeps this screen up before loading begins.
        Invoke("LoadLevel", 2f); // Get the scene loader after 2 seconds
    }

    public void LoadLevel()
    {
        StartCoroutine (LoadAsyncronously (SceneIndex)); // Start the loading process
    }

    // Load process
    IEnumerator LoadAsyncronously(int sceneIndex)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneIndex);
        while (!operation.isDone)
        {
            if (slider != null)
            {
                // Loading progress stops at 0.9 until activation, so dividing by 0.9 maps it to 0
                // to 1.
                float progress = Mathf.Clamp01 (operation.progress / 0.9f); // Get the loading progress
                slider.value = progress; // Update the slider (if exists)
            }

            // Continue
            yield return null;
        }
    }
}
