using UnityEngine;

public class EnemyBulletController : MonoBehaviour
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
        // Force accumulates every physics step, so the bullet accelerates.
        projectileRB.AddRelativeForce(Vector3.up * Speed); // Ad force
    }

    // Collision handler
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.CompareTag("Player")) // Collides with the player
        {
            PlayerController player = other.transform.GetComponent<PlayerController>(); // Get the player
            // Hits during the respawn animation are ignored and the bullet passes through.
            if (!other.transform.GetComponent<Animator>().GetBool("respawning")) // Not respawning
            {
                player.PerformDamage(Damage); // Perform damage
                DestroyBullet(); // Destroy bullet
            }
        }
        // Shield hits destroy the bullet without damage.
        if (other.transform.CompareTag("Shield")) // Collides with the shield
        {
            Destroy(gameObject); // Destroy bullet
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
