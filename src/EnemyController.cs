using System.Collections;
using UnityEngine;

/// <summary>
/// Drifting enemy with health; it splits into fragments only when killed by a direct player attack,
/// and may drop a coin.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public float HP = 10f; // Total health poiunts
    public float Damage = 10f; // Damage performed
    public GameObject Fragment; // Fragments
    public GameObject Coin; // Coin
    public GameObject Explosion; // Explosion
    public float FragmentNumber; // How many fragments
    public int ScoreAmount = 5; // How many score the enemy will give
    public float MaxForce; // Force
    public float MaxTorque; // Torque
    private bool attacked; // Attack flag
    private bool isWrapingX; // Wrapping (X) flag
    private bool isWrapingY; // Wrapping (Y) flag

    // Start is called before the first frame update
    void Start()
    {
        Rigidbody2D enemyRB = GetComponent<Rigidbody2D>(); // Get the rbody

        // Calculate force and torque
        Vector2 force = new Vector2(Random.Range(-MaxForce, MaxForce), Random.Range(-MaxForce, MaxForce));
        float torque = Random.Range(-MaxTorque, MaxTorque);

        enemyRB.AddForce(force); // Add the force
        enemyRB.AddTorque(torque); // Add the torque
    }

    private void FixedUpdate()
    {
        ScreenWrap(); // Screen-wrapping
    }

    // Screen-wrapping
    private void ScreenWrap()
    {
        Vector3 newAstPosition = transform.position;

        // Wrap in X axys
        if (Mathf.Abs(transform.position.x) > 11.50)
        {
            if (!isWrapingX)
            {
                newAstPosition.x = -transform.position.x;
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
                newAstPosition.y = -transform.position.y;
                isWrapingY = true;
            }
        }
        else
        {
            isWrapingY = false;
        }

        transform.position = newAstPosition; // Set the new position
    }

    // Perform damage over the enemy
    public void PerformDamage(float Damage)
    {
        // A killed enemy is already fragmenting; later hits change nothing.
        if (HP <= 0)
        {
            return;
        }
        HP -= Damage; // Reduce the HP
        if (HP <= 0)
        {
            StartCoroutine(fragmentAndDestroy()); // Fragment the object
        }
        else
        {
            // Any hit that does not kill clears the attacked flag; whoever sets it must do so
            // after this call.
            setAttacked(false); // Was not attacker directly by the player
        }
    }

    // Set the "attacked" property
    public void setAttacked(bool value)
    {
        attacked = value;
    }

    // Handle the collision with the player or the shield
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.CompareTag("Player")) // At the player
        {
            PlayerController player = other.transform.GetComponent<PlayerController>(); // Get the player
            player.PerformDamage(Damage); // Perform damage
            setAttacked(false); // Was not attacker directly by the player
            Explode(); // Destroy the enemy
        }
        if(other.transform.CompareTag("Shield")) // At the Shield
        {
            Explode(); // Destroy the enemy
        }
    }

    // Fragment and destroy
    IEnumerator fragmentAndDestroy()
    {
        // Fragments appear only if a prefab is set and the killing blow counted as a direct
        // attack.
        if (Fragment != null && attacked) // Fragment desired and attacked
        {
            // FragmentNumber is a float; for example 2.5 spawns 3 fragments, 0.05 seconds apart.
            for (int i = 0; i < FragmentNumber; i++)
            {
                Instantiate(Fragment, transform.position, Quaternion.identity); // Instantiate a fragment
                yield return new WaitForSeconds(0.05f); // Wait 0.05 seconds before creating another fragment
            }
        }

        EventsController eventsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<EventsController>(); // Find the event-controller
        // A coin drops when the score passes the current threshold, after which the threshold
        // rises by CoinInterval.
        if (eventsController.GetScore() > eventsController.GetCoinFlag()) // Check if score conditions a coin
        {
            Instantiate(Coin, transform.position, Quaternion.identity); // Instantiate the coin
            eventsController.SetCoinFlag(); // Medify the flag
        }

        // Explode also adds ScoreAmount, so a kill scores after the coin check.
        Explode(); // Destroy the asteroid
    }

    // Destroy the enemy
    public void Explode()
    {
        EventsController eventsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<EventsController>(); // Get the event-controller
        eventsController.Score(ScoreAmount); // Update the score
        Instantiate(Explosion, transform.position, Quaternion.identity); // Instantiate the explosion
        Destroy(gameObject); // Destroy
    }
}
