using UnityEngine;

/// <summary>
/// Alien ship that drifts with a random push, keeps facing the player, wraps around the screen
/// edges and scores when destroyed.
/// </summary>
public class AlienShipController : MonoBehaviour
{
    public GameObject Explosion; // The Ship's explosion
    public float MaxForce; // Maximum force applied
    public int ScoreAmount = 25; // How many score the ship will give
    public int Damage = 1; // How many damage the ship will perform
    private GameObject player; // Player variable
    private bool isWrapingX; // Is wrapping X?
    private bool isWrapingY; // Is wrapping Y?
    private bool isDestroyed; // Is destroyed?

    // Start is called before the first frame update
    void Start()
    {
        Rigidbody2D shipRB = GetComponent<Rigidbody2D>(); // Get rbody

        // Calculate a random force
        Vector2 force = new Vector2(Random.Range(-MaxForce, MaxForce), Random.Range(-MaxForce, MaxForce));
        shipRB.AddForce(force); // Apply the force
    }

    private void FixedUpdate()
    {
        // Follow the player and point to him
        if (player == null)
        {
            // The player can be absent while respawning, so the lookup is retried each physics
            // step until a ship exists.
            player = GameObject.FindGameObjectWithTag("Player"); // Get the player
        } else {
            // Get the angle between the ship and the player
            float angle = FindTheAngle(transform.position, player.transform.position);
            // Atan2 gives the angle from the player to this ship; adding 90 degrees turns the
            // sprite's up axis toward the player.
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle+90)); // Point to the player
        }

        ScreenWrap(); // Apply screen-wrapping
    }

    // Screen-Wrapping
    private void ScreenWrap()
    {
        Vector3 newShipPosition = transform.position;

        // Wrap in X axys
        if (Mathf.Abs(transform.position.x) > 11.50)
        {
            // The flag blocks a second flip while the mirrored position is still beyond the limit,
            // which would bounce the ship back and forth.
            if (!isWrapingX)
            {
                newShipPosition.x = -transform.position.x;
                isWrapingX = true;
            }
        }
        else
        {
            isWrapingX = false;
        }

        // Wrap in Y axys
        if (Mathf.Abs(transform.position.y) > 5.50)
        {
            if (!isWrapingY)
            {
                newShipPosition.y = -transform.position.y;
                isWrapingY = true;
            }
        }
        else
        {
            isWrapingY = false;
        }

        transform.position = newShipPosition; // Apply the new position
    }

    // Get the angle between two points
    private float FindTheAngle(Vector2 a, Vector2 b)
    {
        // Returns degrees in the range -180 to 180, measured from b toward a.
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }

    // Handle the collision
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet")) // Bullet
        {
            DestroyThisShip(); // Destroy
        }
        if (other.CompareTag("Player")) // Player
        {
            PlayerController player = other.transform.GetComponent<PlayerController>(); // Get the player
            player.PerformDamage(Damage); // Perform damage
            DestroyThisShip(); // Destroy
        }
    }

    // Score the ship, explode and destroy it
    public void DestroyThisShip()
    {
        // A second hit before the ship is gone, such as two bullets at once, scores nothing more.
        if (isDestroyed)
        {
            return;
        }
        isDestroyed = true;
        // Any caller destroys the ship through here, so every kill, including by black hole or ad
        // reward, adds ScoreAmount.
        EventsController eventsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<EventsController>(); // Find the event-controller
        eventsController.Score(ScoreAmount); // Update the UI
        Instantiate(Explosion, transform.position, Quaternion.identity); // Instatiate the explosion
        Destroy(gameObject); // Destroy
    }
}
