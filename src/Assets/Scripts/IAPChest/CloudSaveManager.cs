/*
 * Exposes the player's anonymous Parse session: UserId gives the current user's id, or empty when
 * there is none. A game-services login shows the achievement UI only once UIManager is ready.
 */
using System;
using Parse;

// The player's cloud account: an anonymous Parse user; the game services sign-in is GameAgent's
public class CloudSaveManager : MonoSingleton<CloudSaveManager>
{
    public enum CloudResult
    {
        SUCCESS,
        FAILED,
    }

    public string UserId
    {
        get { return ParseUser.CurrentUser != null ? ParseUser.CurrentUser.ObjectId : string.Empty; }
    }

    public void GameAgentLoginHandler(bool isLoggedIn)
    {
        if (isLoggedIn && MonoSingleton<UIManager>.isInstanceReady)
        {
            MonoSingleton<UIManager>.Instance.ShowGameServiceAchievementUI();
        }
    }

    public void SignInAsAnonymous(Action<CloudResult> callback)
    {
        // No sign-in request is made here: SUCCESS needs both a reachable connection and an
        // existing current user, so being offline gives FAILED even with a user.
        CloudResult result = NetworkUtils.IsConnectionReachable() && ParseUser.CurrentUser != null ? CloudResult.SUCCESS : CloudResult.FAILED;
        if (callback != null)
        {
            callback(result);
        }
    }
}
