// Stand-in for the Facebook SDK (Facebook.Unity): init, app events and login, with the user id from the setting FB_USER_ID.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
        public string TokenString { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            TokenString = Guid.NewGuid().ToString("N");
            Permissions = permissions;
        }
    }

    public static class FB
    {
        static bool initialized;

        static FB()
        {
            UnityEngine.Engine.Resetting += () =>
            {
                initialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get { return initialized; } }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        // The SDK loads, then reports through the callback.
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Calls onInitComplete before returning, where the real SDK calls it later, once
            // loaded; onHideUnity and authResponse are ignored.
            initialized = true;
            UnityEngine.Debug.Log("FB: initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            RequireInit("ActivateApp");
            UnityEngine.Debug.Log("FB: app activated");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            RequireInit("LogAppEvent");
            UnityEngine.Debug.Log("FB: app event " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
        }

        // Signs in the account named by the setting FB_USER_ID (read now); without one the login fails.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            RequireInit("LogInWithReadPermissions");
            List<string> perms = permissions == null ? new List<string>() : new List<string>(permissions);
            string userId = Environment.GetEnvironmentVariable("FB_USER_ID");
            LoginResult result;
            if (string.IsNullOrEmpty(userId))
            {
                AccessToken.CurrentAccessToken = null;
                result = new LoginResult(null, "No Facebook account is signed in on this device (FB_USER_ID is not set).");
                UnityEngine.Debug.Log("FB: login failed: " + result.Error);
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken(userId, perms);
                result = new LoginResult(AccessToken.CurrentAccessToken, null);
                UnityEngine.Debug.Log("FB: logged in as " + userId + " (" + string.Join(", ", perms) + ")");
            }
            if (callback != null) callback(result);
        }

        static void RequireInit(string what)
        {
            if (!initialized)
                throw new InvalidOperationException("FB." + what + ": FB.Init() has not been called.");
        }

        class LoginResult : ILoginResult
        {
            public AccessToken AccessToken { get; private set; }
            public string Error { get; private set; }
            /// <summary>
            /// Always false here; in the real SDK it is true when the user backs out of the login
            /// dialog.
            /// </summary>
            public bool Cancelled { get { return false; } }
            public string RawResult { get; private set; }

            public LoginResult(AccessToken token, string error)
            {
                AccessToken = token;
                Error = error;
                RawResult = token != null
                    ? "{\"user_id\":\"" + token.UserId + "\",\"access_token\":\"" + token.TokenString + "\"}"
                    : "{\"error\":\"" + error + "\"}";
            }
        }
    }
}
