using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Main menu: shows coins and high score, browses ships with arrows, and buys or selects a ship.
/// </summary>
public class EventSystemMainMenu : MonoBehaviour
{
    // References
    public GameObject[] Ships;
    public Button LeftArrow;
    public Button RightArrow;
    public GameObject PlayButton;
    public GameObject PurchaseButton;
    public GameObject PurchaseLayout;
    public GameObject MessageLayout;
    public GameObject LoadingLayout;

    // Texts
    public Text PriceText;
    public Text CoinsText;
    public Text HighScoreText;

    public int SceneIndex; // Index of the scene to load

    private int selectedShip; // Ship selected
    private GameObject currentShip; // Actual ship in view
    private Ship[] shipsInfo; // Information about all ships

    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1.0f; // Reset the time-scale

        CoinsText.text = PlayerPrefs.GetInt("CoinsEarned", 0).ToString(); // Get the earned-coins count and display it
        int highScore = PlayerPrefs.GetInt("HighScore", 0); // Get the High-Score from memory
        HighScoreText.text = "HIGH SCORE:" + FillWithZeroes(highScore, 6); // Display it

        InitializeShipInfo(); // Initialize the ships'-Info array
        selectedShip = PlayerPrefs.GetInt("SelectedShip", 0); // Get the selected ship from memory
        ShowShip(); // Display the ship
    }

    // Select the next ship
    public void NextShip()
    {
        // Arrows are disabled at either end, so the index stays inside Ships.
        selectedShip += 1; // Get the index
        ShowShip(); // Display the ship
    }

    // Gselect the previous ship
    public void PrevShip()
    {
        selectedShip -= 1; // Get the index
        ShowShip(); // Display the ship
    }

    // Display ships
    void ShowShip()
    {
        // Destroy the actual ship
        if (currentShip != null)
        {
            Destroy(currentShip);
            currentShip = null;
        }
        // Ships and shipsInfo share indices, so both must have the same length.
        currentShip = Instantiate(Ships[selectedShip], Vector3.zero, Ships[selectedShip].transform.rotation); // Instantiate the ship to display

        // Arrows
        if (selectedShip == 0) // Cannot go back
        {
            LeftArrow.interactable = false; // Disable arrow
        } else
        {
            LeftArrow.interactable = true; // Enable arrow
        }
        if (selectedShip == (Ships.Length - 1)) // Cannot go forward
        {
            RightArrow.interactable = false; // Disable arrow
        }
        else
        {
            RightArrow.interactable = true; // Enable arrow
        }

        // Purchase
        Ship ship = shipsInfo[selectedShip];
        if (ship.purchased)
        {
            PlayButton.SetActive(true); // Show play-button
            PurchaseButton.SetActive(false); // Hide purchase-Button

            // Details
            PurchaseLayout.SetActive(false); // Hide purchase-layout
        }
        else
        {
            PlayButton.SetActive(false); // Hide play-button
            PurchaseButton.SetActive(true); // Show purchase-Button

            // Details
            PurchaseLayout.SetActive(true); // Show purchase-layout
            PriceText.text = ship.price.ToString(); // Display the price
        }
    }

    // Start the game
    public void StartGame ()
    {
        PlayerPrefs.SetInt("SelectedShip", selectedShip); // Save the selected ship
        PlayerPrefs.Save(); // Save the preferences
        LoadLevel(SceneIndex); // Start the game level
    }

    // Fill a number with 0 to left
    private string FillWithZeroes(int number, int len)
    {
        string sNum = "000000" + number; // Get the number in string format
        return sNum.Substring(sNum.Length - len); // Return the desired number of characters
    }

    // Load the scene
    public void LoadLevel(int sceneIndex)
    {
        LoadingLayout.SetActive(true); // Show loading layout
        StartCoroutine(LoadAsyncronously(sceneIndex)); // Initialize the loading process
    }

    // Load process
    IEnumerator LoadAsyncronously(int sceneIndex)
    {
        SceneManager.LoadSceneAsync(sceneIndex);
        yield return null;
    }
    
    // Save the ships information
    private void SaveShipsInfo ()
    {
        string formatedData = string.Empty;
        foreach (Ship ship in shipsInfo)
        {
            // Saved as index:purchased:price per ship, separated by commas, the same format
            // InitializeShipInfo reads.
            formatedData += ship.shipIndex + ":" + ship.purchased.ToString() + ":" + ship.price.ToString() + ",";
        }
        // Removes the trailing comma; this assumes at least one ship.
        formatedData = formatedData.Substring (0, formatedData.Length - 1);
        PlayerPrefs.SetString ("ShipsInfo", formatedData);
    }

    // Initialize the array
    private void InitializeShipInfo ()
    {
        // Fixed at three entries, so saved indices must be 0 to 2.
        shipsInfo = new Ship[3];
        string shipDataString = PlayerPrefs.GetString ("ShipsInfo", string.Empty);

        // Ensure if there is not saved info
        if (shipDataString == string.Empty)
        {
            // Default when nothing is saved: ship 0 owned and free, ships 1 and 2 for sale at 1500
            // and 2500.
            shipDataString = "0:True:0,1:False:1500,2:False:2500";
        }
        string[] formatedShipsInfo = shipDataString.Split (',');
        int index = 0;
        Ship information;

        foreach (string d in formatedShipsInfo)
        {
            string[] info = d.Split (':');
            index = int.Parse (info[0]);
            information = new Ship ();
            information.shipIndex = index;
            information.purchased = info[1] == "True";
            information.price = int.Parse (info[2]);

            // Entries are placed by their saved index, not by their order in the string.
            shipsInfo.SetValue (information, index);
        }
    }

    // Purchase the ship
    public void PurchaseShip()
    {
        Ship ship = shipsInfo[selectedShip]; // Get the information
        // Purchase already deducts the coins in PlayerPrefs; SaveShipsInfo then stores the
        // ownership flag.
        if (ship.Purchase()) // Process the purchase
        {
            SaveShipsInfo(); // If purchased, saving the information
            CoinsText.text = PlayerPrefs.GetInt("CoinsEarned", 0).ToString(); // Display the remaining coins
            ShowShip(); // Display the ship
        } else
        {
            MessageLayout.SetActive(true); // Tell the player that he has not enough coins
        }
    }

    // Hide the "not hnough coins" panel
    public void HideMessageBox()
    {
        MessageLayout.SetActive(false);
    }
}

// Class to store a ship's information
class Ship
{
    public int shipIndex; // Index of the ship in the array
    public bool purchased; // Flag that indicates if the ship has been purchased already
    public int price; // The price of the ship

    // Process the purchase
    public bool Purchase()
    {
        int total = PlayerPrefs.GetInt("CoinsEarned", 0); // Get the total-coins amounts
        // An exact balance is enough, for example 1500 coins buys a 1500 ship and leaves 0.
        if (price <= total) // Coins enough
        {
            // Process the payment
            PlayerPrefs.SetInt("CoinsEarned", total - price); // Save the new-total
            purchased = true; // Purchase-Flag
            return true; // Purchase status
        } else // Coins not enough
        {
            return false; // Purchase status
        }
    }
}
