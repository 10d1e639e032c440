using UnityEngine;
using UnityEngine.Events;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Singleton class that takes care of user sign-in/sign-out
/// and high score reporting.
/// </summary>
public class ELVOFENGameManager {
    // store the highest scores we've posted so far
    int mHighestPostedEndlessScore;
    float mHighestPostedEndlessTime;

    bool mAuthenticating = false;
    private string mAuthProgressMessage = "Signing in and loading your progress...";
    private string userInfo;

    // can't instantiate directly
    private ELVOFENGameManager() {
        // Nothing is posted yet: sign-in posts the saved best endless score.
        mHighestPostedEndlessScore = 0;
        mHighestPostedEndlessTime = DataCtrl.Instance.bestEndlessTime;
    }

    public static ELVOFENGameManager Instance {
        get {
            if (sInstance == null) {
                sInstance = new ELVOFENGameManager();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Authenticates (signs in) with Google Play Games.
    /// </summary>
    public void Authenticate() {
        if(Authenticated || mAuthenticating) {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }
        #if !UNITY_IOS
        // Enable this to troubleshoot possible login problem
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesClientConfiguration config =
            new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        #endif

        PlayGamesPlatform.Activate();

        // authenticate now!
        mAuthenticating = true;
        Social.localUser.Authenticate((bool success) => {
            mAuthenticating = false;
            if (success) {
                Debug.Log("Login successful!");
                PostStarToLeaderboard(DataCtrl.Instance.starsAmount);
                PostEndlessToLeaderboard(DataCtrl.Instance.bestScoreEndless);
                PostLevelToLeaderboard(DataCtrl.Instance.currentStage + 1);
            }
            else {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }

    private void AccessGameCenterCallback(bool success) {
        mAuthenticating = false;
        Debug.Log("*** AccessGameCenterCallback: success = " + success);
        if(success){
            userInfo = "Username: " + Social.localUser.userName
                + "\nUser ID: " + Social.localUser.id
                + "\nIsUnderage: " + Social.localUser.underage;
            Debug.Log(userInfo);
            PostStarToLeaderboard(DataCtrl.Instance.starsAmount);
            PostEndlessToLeaderboard(DataCtrl.Instance.bestScoreEndless);
            PostLevelToLeaderboard(DataCtrl.Instance.currentStage + 1);
        }
        else {
            Debug.LogWarning("Failed to sign in with Game Center.");
        }
    }

    /// <summary>
    /// Returns whether or not we are currently authenticating (signing in) the user.
    /// </summary>
    public bool Authenticating {
        get { return mAuthenticating; }
    }

    public bool Authenticated {
        get { return Social.Active.localUser.authenticated; }
    }

    public void SignOut(){
        #if UNITY_ANDROID
        ((PlayGamesPlatform) Social.Active).SignOut();
        #endif
    }

    public string AuthProgressMessage {
        get { return mAuthProgressMessage; }
    }

    public void ShowLeaderboardUI() {
        if (Authenticated) {
            // show leaderboard UI
            Social.ShowLeaderboardUI();
        }
        else if (!Authenticating) {
            // not signed in. Sign in first.
            Authenticate();
        }
    }

    public void ShowAchievementsUI() {
        if (Authenticated) {
            // show achievements UI
            Social.ShowAchievementsUI();
        }
        else if (!Authenticating) {
            // not signed in. Sign in first.
            Authenticate();
        }
    }

    public void PostStarToLeaderboard(int poststars) {
        int newScore = poststars;

        if(Authenticated && newScore > 0) {
            string ID = "YOUR_STARS_LEADERBOARD_ID";
            Social.ReportScore(newScore, ID, (bool success) => {
                Debug.Log("*** HandleStarsReported: success = " + success);
            });
        }
    }

    public
    void PostEndlessToLeaderboard(int postscore) {
        int newScore = postscore;
        if(Authenticated && newScore > mHighestPostedEndlessScore) {
            string ID = "YOUR_ENDLESS_LEADERBOARD_ID";
            Social.ReportScore(newScore, ID, (bool success) => {
                Debug.Log("*** HandleEndlessScoreReported: success = " + success);
            });
            mHighestPostedEndlessScore = newScore;
        }else{
            Debug.LogWarning("Not reporting score, auth = " +
                Authenticated + " " + newScore + " <= " + mHighestPostedEndlessScore);
        }
    }

    public
    void PostEndlessTimeToLeaderboard(float postTime) {
        float newTime = postTime;
        if(Authenticated && newTime > mHighestPostedEndlessTime) {
            string ID = "YOUR_ENDLESS_TIME_LEADERBOARD_ID";
            Social.ReportScore(Mathf.FloorToInt (newTime * 100), ID, (bool success) => {
                Debug.Log("*** HandleEndlessTimeReported: success = " + success);
            });
            mHighestPostedEndlessTime = newTime;
        }else{
            Debug.LogWarning("Not reporting score, auth = " +
                Authenticated + " " + newTime + " <= " + mHighestPostedEndlessTime);
        }
    }

    public
    void PostLevelToLeaderboard(int postlevel) {
        int newScore = postlevel;
        
        if(Authenticated) {
                string ID = "YOUR_LEVEL_LEADERBOARD_ID";
                Social.ReportScore(newScore,ID, (bool success) => {
                    Debug.Log("*** HandleLevelReported: success = " + success);
                });
            }
    }
        
    // The singleton instance:
    private static ELVOFENGameManager sInstance = null;
}
