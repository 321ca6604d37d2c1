using UnityEngine;

public class CoinController : MonoBehaviour
{
    private GameObject coinsIndicator; // The coin's indicator UI element
    private Animator anim; // The coin's animator

    // Start is called before the first frame update
    void Start()
    {
        coinsIndicator = GameObject.FindGameObjectWithTag("CoinsIndicator"); // Get the coins-indicator
        anim = GetComponent<Animator>(); // Get the animator
        anim.SetBool("blinking", false); // Set that must not blink
        anim.SetBool("scored", true); // Set that scored
    }

    private void FixedUpdate()
    {
        ScoredAnimation(); // Check the scored-animation
    }

    // Move the coints to the indicator
    void ScoredAnimation()
    {
        // The indicator is a UI element, so its screen position is converted into world space as
        // the target.
        Vector3 target = Camera.main.ScreenToWorldPoint(coinsIndicator.transform.position); // Get the target - The indicator
        transform.position = Vector3.MoveTowards(transform.position, target, 15f * Time.deltaTime); // Move the coin towards the indicator

        // Arival at the target
        if (transform.position == target)
        {
            GetComponent<AudioSource>().Stop(); // Stop the sound
            EventsController eventsController = GameObject.FindGameObjectWithTag("GameController").GetComponent<EventsController>(); // Get the event-controller
            // Each collected coin is worth 2 in this game's count.
            eventsController.AddCoins(2); // Add 2 coins
            Destroy(gameObject); // Destroy
        }
    }
}
