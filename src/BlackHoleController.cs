using UnityEngine;

/// <summary>
/// Super attack area that destroys any enemy or alien ship entering it, then removes its parent
/// after 6.2 seconds.
/// </summary>
public class BlackHoleController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("StopBlackHole", 6.2f); // Black-Hole lasts 6.2 s
    }

    // Beak enemies
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.CompareTag("Enemy"))
        {
            other.transform.GetComponent<EnemyController>().Explode(); // Destroy any enemy
        }
        if (other.transform.CompareTag("AlienShip"))
        {
            other.transform.GetComponent<AlienShipController>().DestroyThisShip(); // Destroy any alien-ship
        }
    }

    // Destroy Black-Hole
    private void StopBlackHole()
    {
        // The parent is destroyed so the whole black-hole object goes, not only this trigger
        // child.
        Destroy(transform.parent.gameObject); // Destroy
    }
}
