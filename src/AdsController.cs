using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video and routes its outcome to the events controller; only a finished view
/// rewards the player.
/// </summary>
public class AdsController : MonoBehaviour
{
    public EventsController Events; // Handler for double-rewarding and game-over

    // Show rewarded-video
    public void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    // Callback handler of the ad-request
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Events.RewardPlayer(); // Reward the player
                break;

            // Skipping or failing the ad ends the game the same way as declining the offer.
            case ShowResult.Skipped:
                Events.GameOver(); // Give up the player
                break;

            case ShowResult.Failed:
                Events.GameOver(); // Give up the player
                break;
        }
    }
}
