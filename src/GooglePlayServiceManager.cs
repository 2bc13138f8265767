/*
 * Sets up Google Play Games as Unity's social platform and wraps sign-in, sign-out and the
 * achievement and leaderboard screens.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayServiceManager : MonoBehaviour
{
    public static GooglePlayServiceManager Instance = null;

    /// <summary>
    /// Only the first instance becomes Instance, but every Awake still configures and activates the
    /// platform.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate makes Play Games the active Social platform, so the Social calls below go
        // through it.
        PlayGamesPlatform.Activate();
    }

    private void Start()
    {

    }

    public void SignIn()
    {
        // The sign-in result is ignored.
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {
        });
    }

    public void SignOutFromGooglePlay()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    public void ShowAchievementUI()
    {
        // When the user is not signed in, this signs in first and opens the screen only if that
        // succeeds; a failed sign-in shows nothing.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Social.ShowAchievementsUI();
                }
            });
            return;
        }

        Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if(success)
                {
                    Social.ShowLeaderboardUI();
                }
            });
            return;
        }

        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
}
