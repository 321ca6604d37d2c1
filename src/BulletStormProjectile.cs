using UnityEngine;

/// <summary>
/// Storm bullet that accelerates forward, damages enemies on contact and is removed after 5 seconds
/// or when off screen.
/// </summary>
public class BulletStormProjectile : MonoBehaviour
{
    public float Damage = 1f; // Damage performed by the projectile
    public float Speed = 5f; // Speed of the bullet
    private Rigidbody2D projectileRB; // The rbody

    // Start is called before the first frame update
    void Start()
    {
        projectileRB = transform.GetComponent<Rigidbody2D>(); // Get the rbody
        Invoke("DestroyBullet", 5f); // Invoke bullet-destruction after 5 seons
    }

    // Physics handler
    private void FixedUpdate()
    {
        // Force is added every physics step, so the bullet keeps speeding up along its own up
        // axis.
        projectileRB.AddRelativeForce(Vector3.up * Speed); // Ad force
    }

    // Collision handler
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("Enemy")) // Collides with an enemy
        {
            EnemyController enemy = collision.transform.GetComponent<EnemyController>(); // Get the enemy
            // Storm hits do not count as direct player attacks, so a kill by this bullet yields no
            // fragments.
            enemy.setAttacked(false); // Set that the enemy was not attacked directly by the player
            enemy.PerformDamage(Damage); // Perform damage
            DestroyBullet(); // Destroy bullet
        }
    }

    // Destroy out-of-view bullets
    private void OnBecameInvisible()
    {
        DestroyBullet();
    }

    // Destroy function
    void DestroyBullet()
    {
        Destroy(gameObject);
    }
}
