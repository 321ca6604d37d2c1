using UnityEngine;

public class ExplosionController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Removes the explosion effect after 1 second.
        Invoke("DestroyThis", 1f); // Destroy after 1 seconds
    }

    // Destroy
    void DestroyThis()
    {
        Destroy(gameObject); // Destroy
    }
}
