/*
 * Signs the local player in through Unity's Social API with Google Play Games and uploads
 * GlobalInfo.best to one leaderboard. Each public entry point calls Social.localUser.Authenticate
 * with a different private callback. That callback receives the sign-in result and either only
 * logs it, reports the score, or reports the score and then opens the leaderboard UI. A static
 * reference set in Awake backs the Instance property.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class LeaderBoardManager : MonoBehaviour
{

    /// <summary>
    /// Holds the component whose Awake ran most recently; Instance returns it, and it is null until
    /// any Awake has run.
    /// </summary>
    static LeaderBoardManager leaderboard;
    // VARIABLES
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";//REPLACE YOUR ID HERE

     /// <summary>
     /// Not submitted: the leaderboard gets GlobalInfo.best.
     /// </summary>
     public int score = 100;
 

    void Awake()
    {
        //instantiation and authentication call
        leaderboard = this;
        Authenticate();

    }

    void Start()
    {
        //To Enable Debug Log we use the following
        GooglePlayGames.PlayGamesPlatform.Activate();
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

        // Each game start signs in again and submits the best score once.
        ReportScoreToLeaderboard();


    }
    void Update()
    {

    }
    /// <summary>
    /// Callback for Authenticate; it only logs the outcome, and no other code reads it.
    /// </summary>
    private void ProcessAuthentication(bool success)
    {
        if (success)
        {

            Debug.Log("Authentication successful");
        }
        else
        Debug.Log("Failed to authenticate");
    }

    private void ReportScore(bool success)
    {
        if (success)
        {
            Debug.Log("Authentication successful");
            // The upload is asynchronous: the lambda runs later with the service's result, so only
            // logging depends on it.
            Social.ReportScore(GlobalInfo.best, LEADERBOARD_ID,(bool result) => {
                if (result)
                {
                    Debug.Log("Successfully reported Score" + GlobalInfo.best);
                }
                else
                {
                    Debug.Log("Failed to report Score");

                }
            });
        }
        else
        {
            Debug.Log("Failed to authenticate");

        }

    }

    private void ShowLeaderboard(bool success)
    {
        if (success)
        {
            Debug.Log("Authentication successful");

            Social.ReportScore(GlobalInfo.best, LEADERBOARD_ID, (bool result) => {
                if (result)
                {
                    Debug.Log("Successfully reported Score" + GlobalInfo.best);
                }
                else
                {
                    Debug.Log("Failed to report Score");

                }
            });
            // Runs right after the report is started rather than inside its callback, so the UI
            // can open before the upload finishes.
            Social.ShowLeaderboardUI();

        }
        else
        {
            Debug.Log("Failed to authenticate");

        }

    }

    public void Authenticate()
    {
        //Authenticates user's credentials
        Social.localUser.Authenticate(ProcessAuthentication);

    }
    public void ReportScoreToLeaderboard()
    {
        //authenticates user and uploads score
        Social.localUser.Authenticate(ReportScore);

    }
    public void ShowLeaderboard()
    {

        //authenticates user and shows the leaderboard
        Social.localUser.Authenticate(ShowLeaderboard);
    }
    public static LeaderBoardManager Instance
    {
        get
        {
            return leaderboard;
        }
    }
}
