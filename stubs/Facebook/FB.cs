// Stand-in for the Facebook SDK's FB class (Facebook.Unity): sign-in and Graph API without a network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's entry point. Init succeeds and restores the login of a user the host named before
    /// it (SetTestUser), as the SDK restores a kept token; a login is cancelled unless the host
    /// named a user who accepts it; the Graph API serves blank profile pictures. Every callback runs on
    /// the engine's next frame. Engine.Reset clears it all; callbacks posted before a reset are dropped.
    /// </summary>
    public static class FB
    {
        private static bool isInitialized;
        private static string testUserId;
        private static string testToken;

        static FB()
        {
            Engine.OnReset += reset;
        }

        public static bool IsInitialized
        {
            get { return isInitialized; }
        }

        /// <summary>True while an access token is held (as in the SDK).</summary>
        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Host-facing: the user at the device accepts the next login dialogs as this Facebook user
        /// (null: every login is cancelled again, the default). Named before Init, the user is
        /// logged in from an earlier session.
        /// </summary>
        public static void SetTestUser(string userId, string token)
        {
            testUserId = userId;
            testToken = token;
        }

        public static void Init(InitDelegate onInitComplete)
        {
            Engine.Post(() =>
            {
                isInitialized = true;
                if (testUserId != null)
                {
                    AccessToken.CurrentAccessToken = new AccessToken(testToken, testUserId);
                }
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void ActivateApp()
        {
            if (!isInitialized)
            {
                Debug.LogError("FB.ActivateApp: FB.Init() has not been called.");
                return;
            }
            Debug.Log("FB.ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!isInitialized)
            {
                Debug.LogError("FB.LogInWithReadPermissions: FB.Init() has not been called.");
                return;
            }
            Engine.Post(() =>
            {
                LoginResult result;
                if (testUserId != null)
                {
                    AccessToken.CurrentAccessToken = new AccessToken(testToken, testUserId);
                    result = new LoginResult(null, false);
                }
                else
                {
                    result = new LoginResult(null, true);
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Answers picture queries ("/me/picture", "/{id}/picture") with a blank texture named after
        /// the path; other queries and calls without a login get an error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Engine.Post(() =>
            {
                GraphResult result;
                string path = query.Split('?')[0];
                if (!IsLoggedIn)
                {
                    result = new GraphResult("An active access token must be used to query information about the current user.", null);
                }
                else if (method == HttpMethod.GET && path.EndsWith("/picture", StringComparison.Ordinal))
                {
                    result = new GraphResult(null, new Texture2D(path));
                }
                else
                {
                    result = new GraphResult("Unsupported request: " + query, null);
                }
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        private static void reset()
        {
            isInitialized = false;
            testUserId = null;
            testToken = null;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
