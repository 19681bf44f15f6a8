/*
 * Connects to the Facebook SDK. Awake initializes the SDK or logs an app activation, LogIn shows
 * the logged-in user's ID, and Share posts a link quoting the people score from Pontuacao, with
 * OnShare only logging the outcome.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class SocialFace : MonoBehaviour
{
    public Pontuacao sharePontos;
    public Text userIdText;
    private void Awake()
    {
        
        if (!FB.IsInitialized)
        {
            // No callback is passed, so ActivateApp runs only when a later Awake finds the SDK
            // already initialized.
            FB.Init(null, null, null);
              
        }
        else
        {        
            FB.ActivateApp();        
        }
    }

    public void LogIn()
    {
        FB.LogInWithReadPermissions(null, OnLogIn);
    }

    public void OnLogIn(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            AccessToken token = AccessToken.CurrentAccessToken;        
            userIdText.text = token.UserId;
            
        }
        else
        {
            Debug.Log("Canceled Login");
        }
    }

    public void Share()
    {
        // The score is LuzesTotal as last set by Pontuacao.Update.
        FB.ShareLink(null, "Moonlight Ninja - Play Now!", "Venha jogar este incrivel jogo, veja minha pontuação: " + sharePontos.LuzesTotal + " Pessoas viram a beleza do luar!", null, OnShare);
    }

    private void OnShare(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            Debug.Log(result.PostId);
        }
        else
        {
            Debug.Log("Share succed");
        }
    }
}
