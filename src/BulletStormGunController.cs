using UnityEngine;

public class BulletStormGunController : MonoBehaviour
{
    public GameObject Projectile; // The projectile to shoot
    // Start is called before the first frame update
    void Start()
    {
        Shoot(); // Start shooting
    }

    /// <summary>
    /// Fires every 0.2 seconds for as long as this gun exists; OnDestroy stops the chain.
    /// </summary>
    void Shoot()
    {
        Instantiate(Projectile, transform.position, Quaternion.Euler(0, 0, transform.eulerAngles.z)); // Instantiate a projectile
        Invoke("Shoot", 0.2f); // Invoke this function after 0.2 seconds
    }

    // Handle the invokes
    void OnDestroy()
    {
        CancelInvoke(); // Cancel the invokes
    }
}
