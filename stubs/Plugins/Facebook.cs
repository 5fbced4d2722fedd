// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): init, login with the device's account
// (GAME_ACCOUNT_NAME / GAME_ACCOUNT_EMAIL), the "/me" graph call, share, app requests and app invites.
// Dialogs answer at once; with no account set every dialog is cancelled.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string PostId { get; set; }

        public static Result Of(Dictionary<string, object> values)
        {
            return new Result { ResultDictionary = values, RawResult = JsonSerializer.Serialize(values) };
        }

        public static Result Cancel()
        {
            return new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal string Email;
        internal string Name;

        internal AccessToken(string userId, IEnumerable<string> permissions, string email, string name)
        {
            UserId = userId;
            Permissions = new List<string>(permissions ?? new string[0]);
            Email = email;
            Name = name;
        }
    }

    public static class FB
    {
        static int postCount;
        static int requestCount;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// The SDK initializes from the app's Facebook settings and later calls onHideUnity when
        /// its dialogs cover the game. This stub only sets IsInitialized, runs onInitComplete
        /// straight away and never calls onHideUnity.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// The SDK logs an app activation event to Facebook; here only a console line is written.
        /// </summary>
        public static void ActivateApp()
        {
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result;
            if (!GameAccount.Exists)
            {
                AccessToken.CurrentAccessToken = null;
                ConsolePlayer.Print("Facebook: login cancelled (no account on this device)");
                result = Result.Cancel();
            }
            else
            {
                string email = GameAccount.Email;
                // Every asked permission is granted, whereas with the SDK the player may decline
                // some of them.
                AccessToken token = new AccessToken(GameAccount.IdOf(email), permissions, email, GameAccount.Name);
                AccessToken.CurrentAccessToken = token;
                ConsolePlayer.Print("Facebook: logged in as " + token.Name + " (" + email + ")");
                result = Result.Of(new Dictionary<string, object> {
                    { "user_id", token.UserId },
                    { "permissions", string.Join(",", token.Permissions) }
                });
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            if (AccessToken.CurrentAccessToken != null)
            {
                ConsolePlayer.Print("Facebook: logged out");
            }
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// formData is ignored, and only GET /me is answered; the SDK sends any Graph API request.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            Result result = Graph(query, method);
            if (callback != null)
            {
                callback(result);
            }
        }

        // Answers "/me?fields=..." for the logged-in account: id always, plus the asked fields it knows.
        static Result Graph(string query, HttpMethod method)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            if (token == null)
            {
                return new Result { Error = "An active access token must be used to query information about the current user." };
            }
            string path = query ?? string.Empty;
            string fields = "name";
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                foreach (string pair in path.Substring(q + 1).Split('&'))
                {
                    if (pair.StartsWith("fields="))
                    {
                        fields = Uri.UnescapeDataString(pair.Substring("fields=".Length));
                    }
                }
                path = path.Substring(0, q);
            }
            if (method != HttpMethod.GET || path.Trim('/') != "me")
            {
                return new Result { Error = "Unsupported request: " + method + " " + query };
            }
            string name = token.Name;
            int space = name.IndexOf(' ');
            string first = space >= 0 ? name.Substring(0, space) : name;
            string last = space >= 0 ? name.Substring(space + 1) : string.Empty;
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (string field in fields.Split(','))
            {
                switch (field.Trim())
                {
                    case "first_name": values["first_name"] = first; break;
                    case "last_name": values["last_name"] = last; break;
                    case "name": values["name"] = name; break;
                    case "email": values["email"] = token.Email; break;
                }
            }
            values["id"] = token.UserId;
            return Result.Of(values);
        }

        /// <summary>
        /// contentTitle, contentDescription and photoURL are ignored here, unlike in the SDK's
        /// share dialog.
        /// </summary>
        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Result result;
            if (!GameAccount.Exists)
            {
                ConsolePlayer.Print("Facebook: share cancelled (no account on this device)");
                result = Result.Cancel();
            }
            else
            {
                postCount++;
                string postId = GameAccount.IdOf(GameAccount.Email) + "_" + postCount;
                ConsolePlayer.Print("Facebook: shared " + contentURL);
                result = Result.Of(new Dictionary<string, object> { { "postId", postId } });
                result.PostId = postId;
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// filters are only printed as recipients; excludeIds, maxRecipients, data and title are
        /// ignored.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Result result;
            if (!GameAccount.Exists)
            {
                ConsolePlayer.Print("Facebook: app request cancelled (no account on this device)");
                result = Result.Cancel();
            }
            else
            {
                requestCount++;
                string recipients = to != null ? string.Join(",", to) : string.Join(",", filters ?? new object[0]);
                ConsolePlayer.Print("Facebook: app request \"" + message + "\" sent to " + (recipients.Length > 0 ? recipients : "friends"));
                result = Result.Of(new Dictionary<string, object> {
                    { "request", GameAccount.IdOf(GameAccount.Email + "/request/" + requestCount) },
                    { "success", true }
                });
            }
            if (callback != null)
            {
                callback(result);
            }
        }

        public static class Mobile
        {
            /// <summary>
            /// previewImageUrl is ignored, and no invite dialog is shown.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Result result;
                if (!GameAccount.Exists)
                {
                    ConsolePlayer.Print("Facebook: app invite cancelled (no account on this device)");
                    result = Result.Cancel();
                }
                else
                {
                    ConsolePlayer.Print("Facebook: app invite sent for " + appLinkUrl);
                    result = Result.Of(new Dictionary<string, object> {
                        { "didComplete", true },
                        { "success", true }
                    });
                }
                if (callback != null)
                {
                    callback(result);
                }
            }
        }
    }
}
