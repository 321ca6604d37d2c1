using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Runs one game session: lives, score, coins, respawning, the ad offer, saving results and
/// pausing.
/// </summary>
public class EventsController : MonoBehaviour
{
    // References
    public GameObject[] Ships;
    public GameObject ShieldCollector;
    public GameObject PauseMenu;
    public GameObject GameOverMenu;
    public GameObject AskForAdLayout;
    public GameObject LoadingLayout;
    public GameObject CoinsDoublerLayout;
    public Text DoubledCoins;
    public GameObject DoubledCoinsDone;
    public SuperAttackController SuperButton;

    // UI Texts
    public Text ScoreText;
    public Text LivesText;
    public Text CoinsText;

    // Flags and counters
    private int CoinFlag;
    public int CoinInterval = 100;
    public float SieldInterval = 20f;
    private int thisGameCoins = 0;
    private int score = 0;
    /// <summary>
    /// Lives go down to -1; the player respawns while lives is 0 or more, and -1 means out of
    /// lives.
    /// </summary>
    private int lives = 1;

    // Flags
    private bool addShowed;
    private bool doubleCoins;

    // Start is called before the first frame update
    void Start()
    {
        // The first ship spawns after 0.5 seconds because lives starts at 1.
        StartCoroutine(RespawnPlayer()); // Respawn the player
        HidePanels(); // Ensure all panels are hidden
        Time.timeScale = 1.0f; // Reset the time-scale

        // Initialize UI texts
        ScoreText.text = FillWithZeroes(score, 6);
        LivesText.text = "x"+lives.ToString();
        CoinsText.text = thisGameCoins.ToString();

        CoinFlag = CoinInterval; // Initialize the coin-flag with the interval
        addShowed = false; // Initialize the flag

        // Invoke the spawning of a shield-collector
        Invoke("spawnShieldCollector", SieldInterval);
    }

    // Score the players with the amount received
    public void Score(int score)
    {
        this.score += score; // Update the score
        ScoreText.text = FillWithZeroes(this.score, 6); // Update the UI text
    }

    // Get the player's score
    public int GetScore()
    {
        return score;
    }

    // Get the actual coin-flag
    public int GetCoinFlag()
    {
        return CoinFlag;
    }

    // Move the flag to the next interval
    public void SetCoinFlag()
    {
        CoinFlag += CoinInterval;
    }

    // Remove a player's live (lives only)
    public void RemoveLive()
    {
        lives--; // Remove a player's life
        // The display never shows a negative count, even once lives reaches -1.
        LivesText.text = "x" + (lives >= 0 ? lives: 0); // Update the UI text
        StartCoroutine(RespawnPlayer()); // Respawn the player
    }

    // (Re)Spawn the player
    IEnumerator RespawnPlayer()
    {
        // Lives remaining
        if (lives > -1)
        {
            yield return new WaitForSeconds(0.5f); // Wait 0.5 seconds before spawning the actual shop
            // SelectedShip indexes Ships, so the saved value must be less than Ships.Length.
            Instantiate(Ships[PlayerPrefs.GetInt("SelectedShip", 0)], Vector3.zero, Quaternion.identity); // Instantiate the ship
        }
        else if (addShowed == false && Advertisement.IsReady("rewardedVideo")) // Ask if play ad on Game Over
        {
            addShowed = true; // Ad offered
            AskForAdLayout.SetActive(true); // Show the layout-panel
        }
        else // Game Over
        {
            GameOver(); // Finish the game
        }
    }

    // Close the panel for coins-doubling
    public void CloseCoinDoubler ()
    {
        CoinsDoublerLayout.SetActive(false); // Hide the layout-panel
    }

    // Finish the video and reward the player
    public void RewardPlayer()
    {
        AskForAdLayout.SetActive(false); // Hide the layout-panel
        // From -1 this returns lives to 0, giving one more respawn.
        lives++; // Give a live for watching the ad
        doubleCoins = true; // Request for double the coins
        LivesText.text = "x" + lives.ToString(); // Update the UI text

        // Destroy all alien-ships
        GameObject[] ships = GameObject.FindGameObjectsWithTag("AlienShip");
        foreach (GameObject ship in ships)
        {
            ship.GetComponent<AlienShipController>().DestroyThisShip();
        }
        StartCoroutine(RespawnPlayer()); // Respawn the player
    }

    // Add coins to the player
    public void AddCoins(int quantity)
    {
        thisGameCoins += quantity; // Update the counter
        CoinsText.text = thisGameCoins.ToString(); // Update the UI text
    }

    // Fill a number with 0 to left
    private string FillWithZeroes(int number, int len)
    {
        // The prefix pads to six digits, for example 42 gives "000000042" and then "000042";
        // longer numbers keep only their last len digits.
        string sNum = "000000" + number; // Get the number in string format
        return sNum.Substring(sNum.Length - len); // Return the desired number of characters
    }

    // Hide all panels
    public void HidePanels()
    {
        PauseMenu.SetActive(false);
        GameOverMenu.SetActive(false);
        AskForAdLayout.SetActive(false);
        LoadingLayout.SetActive(false);
        CoinsDoublerLayout.SetActive(false);
    }

    // Finish the game
    public void GameOver()
    {
        // High-score
        int highScore = PlayerPrefs.GetInt("HighScore", 0); // Get the High-Score
        if (score > highScore)
        {
            PlayerPrefs.SetInt("HighScore", score); // Save the high-score
        }

        // Each time GameOver runs with the flag set, the coins double again.
        if (doubleCoins) // Request for doubling coins after watching a ad
        {
            DoubleCoins(); // Double the coins
            // DoubleCoins reads the value before doubling, so the animation counts up from the old
            // total to twice it.
            thisGameCoins *= 2; // Double the coins
        }

        // Coins earned
        int totalCoins = PlayerPrefs.GetInt("CoinsEarned", 0); // Get the earned-coins count
        // The saved total already includes the doubled coins.
        PlayerPrefs.SetInt("CoinsEarned", totalCoins + thisGameCoins); // Save the earned coins

        PlayerPrefs.Save(); // Save the preferences
        GameOverMenu.SetActive(true); // Show the game-over panel
    }

    //Double earned coins after watching an ad
    public void DoubleCoins()
    {
        Time.timeScale = 1.0f; // Continue playing
        CoinsDoublerLayout.SetActive(true); // Show the layout-panel
        DoubledCoinsDone.SetActive(false); // Hide the donde-panel
        DoubledCoins.text = thisGameCoins.ToString(); // Update the UI text
        StartCoroutine(DoubleCoinsAnim(thisGameCoins)); // Change the coins
    }

    // Animation for double the coins
    IEnumerator DoubleCoinsAnim (int counter)
    {
        // The count-up lasts about 1.5 seconds whatever the total, for example 30 coins gives one
        // step every 0.05 seconds.
        float interval = 1.5f / counter;
        for (int i = 1; i <= counter; i++)
        {
            int coins = int.Parse(DoubledCoins.text); // Get the double-coins text
            DoubledCoins.text = (coins + 1).ToString(); // Update the UI text
            yield return new WaitForSeconds(interval); // Wait interval seconds before continue
        }
        yield return new WaitForSeconds(0.5f); // Wait a half second
        CoinsText.text = thisGameCoins.ToString(); // Update the coins UI text
        DoubledCoinsDone.SetActive(true); // Show the done-panel
    }

    // Pause
    public void Pause()
    {
        // A time scale of zero also freezes Invoke timers and WaitForSeconds waits.
        Time.timeScale = 0f; // Pause
        PauseMenu.SetActive(true); // Show the pause panel
    }

    // Continue
    public void Continue()
    {
        Time.timeScale = 1.0f; // Continue playing
        HidePanels(); // Hide panels
    }

    // Go to main menu
    public void MainMenu()
    {
        HidePanels(); // Hide panels
        LoadingLayout.SetActive(true); // Show the loading panel
        StartCoroutine(LoadAsyncronously("MainMenu")); // Initialize loading process
    }

    // Load the scene command
    IEnumerator LoadAsyncronously(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
        yield return null;
    }

    // Restart the game
    public void Restart()
    {
        HidePanels(); // Hide panels
        LoadingLayout.SetActive(true); // Show the loading panel
        StartCoroutine(LoadAsyncronously("GameScene")); // Initialize loading process
    }

    // Quit the game
    public void ExitGame()
    {
        HidePanels(); // Hide panels
        Application.Quit(); // Exit
    }

    // Check-out the ad offer
    public void NoAddThanks()
    {
        AskForAdLayout.SetActive(false); // Hide the panel
        GameOver(); // Finish the game
    }

    // Spawn the shield collector
    void spawnShieldCollector()
    {
        // Genetate a random position
        Vector3 respawnPoint = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height), Camera.main.farClipPlane / 2));
        Instantiate(ShieldCollector, respawnPoint, Quaternion.identity); // Instantiate the collector
        Invoke("spawnShieldCollector", SieldInterval); // Invoke a spawn again in SieldInterval seconds
    }

    // Activate player's super-attack
    public void PlayerSuperAttack()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player"); // Find the plaer
        if (player != null)
        {
            PlayerController playerController = player.transform.GetComponent<PlayerController>(); // Get the player's controller
            playerController.SuperAttack(); // Request player's super-attack
            // The button cools down for the ship's SuperReloadTime only when a player exists to use the attack.
            GameObject.FindGameObjectWithTag("SuperButton").GetComponent<SuperAttackController>().ChargeSuperAttack(playerController.SuperReloadTime); // Put SuperButton on cooldown
        }
    }
}
