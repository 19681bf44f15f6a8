// A plain stand-in for the Facebook SDK for Unity, a sign-in and sharing service that can't be reached
// here. Nothing goes over a network: the login dialog answers with the account that the person typed
// into the example (FB.TypedAccount), and a share prints what it would post.
using System;

namespace Facebook.Unity
{
    public interface ILoginResult { }

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string PostId { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        record Result(bool Cancelled, string Error, string PostId) : ILoginResult, IShareResult;

        static int posts;

        /// <summary>What the person types into the next login dialog; null cancels it.</summary>
        public static string TypedAccount;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("Facebook: app activated");

        public static void LogInWithReadPermissions(string[] permissions, Action<ILoginResult> callback)
        {
            string account = TypedAccount;
            TypedAccount = null;
            if (account != null)
                AccessToken.CurrentAccessToken = new AccessToken { UserId = account };
            callback(new Result(account == null, null, null));
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL,
            Action<IShareResult> callback)
        {
            if (!IsLoggedIn)
            {
                callback(new Result(false, "nobody is logged in", null));
                return;
            }
            Console.WriteLine("Facebook post by " + AccessToken.CurrentAccessToken.UserId + ": " + contentTitle + " " + contentDescription);
            callback(new Result(false, null, AccessToken.CurrentAccessToken.UserId + "_" + ++posts));
        }
    }
}
