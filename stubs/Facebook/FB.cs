// Stand-in for the sign-in service SDK (Facebook.Unity.FB): init, login, graph calls, app events, app links, token
// refresh. Host API (not SDK API): FB.User (the account that signs in, default ("10000000001", "Player")),
// FB.Friends (friends who use the app, default none), FB.CancelLogin (the next logins are cancelled),
// FB.AppLinkUrl / FB.DeferredAppLinkUrl (links the app was opened with), FB.LoggedEvents (app events logged, as
// "name" or "name:value"), FB.Reset() (back to a fresh, uninitialised service; also clears LogView.Logs).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public static class Constants
    {
        public static bool IsMobile { get; set; } = true;
    }

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
    }

    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
    }

    public static class FB
    {
        static readonly (string Id, string Name) DefaultUser = ("10000000001", "Player");

        public static (string Id, string Name) User = DefaultUser;
        public static List<(string Id, string Name)> Friends = new List<(string Id, string Name)>();
        public static bool CancelLogin;
        public static string AppLinkUrl;
        public static string DeferredAppLinkUrl;
        public static readonly List<string> LoggedEvents = new List<string>();

        public static void Reset()
        {
            User = DefaultUser;
            Friends = new List<(string Id, string Name)>();
            CancelLogin = false;
            AppLinkUrl = null;
            DeferredAppLinkUrl = null;
            LoggedEvents.Clear();
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            Constants.IsMobile = true;
            Facebook.Unity.Example.LogView.Logs.Clear();
        }

        public static string AppId { get; set; } = "100000000000001";
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// The real SDK initialises asynchronously and calls onInitComplete later; this stub marks
        /// the service initialised and calls back at once, before Init returns.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            LoggedEvents.Add(AppEventName.ActivatedApp);
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init() has not been called");
            Result result = new Result();
            if (CancelLogin)
            {
                result.Cancelled = true;
                result.ResultDictionary = new Dictionary<string, object> { { "cancelled", true } };
            }
            else
            {
                List<string> granted = new List<string>(permissions ?? new[] { "public_profile" });
                // Every asked permission is granted and no dialog is shown, unlike the real SDK,
                // where the player signs in through a dialog and may decline permissions.
                AccessToken.CurrentAccessToken = new AccessToken(User.Id, granted);
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.ResultDictionary = AccessToken.CurrentAccessToken.ToDictionary();
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// The real FB.API sends the request over the network and calls back later; here the answer
        /// is built at once from FB.User and FB.Friends, and the callback runs before API returns.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Result result = Graph.Query(query, method);
            if (callback != null) callback(result);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add(valueToSum.HasValue ? logEvent + ":" + valueToSum.Value.ToString(CultureInfo.InvariantCulture) : logEvent);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(AppLinkResult(AppLinkUrl));
        }

        internal static Result AppLinkResult(string url)
        {
            Result result = new Result { Url = url ?? string.Empty };
            result.ResultDictionary = new Dictionary<string, object> { { "url", result.Url } };
            return result;
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                Result result = new Result();
                AccessToken old = AccessToken.CurrentAccessToken;
                if (old == null)
                {
                    result.Error = "No active access token to refresh";
                }
                else
                {
                    // The real refresh asks the server for a new token; this stub only copies the
                    // current user and permissions into a new token and stamps LastRefresh.
                    AccessToken.CurrentAccessToken = new AccessToken(old.UserId, new List<string>(old.Permissions));
                    AccessToken.CurrentAccessToken.LastRefresh = DateTime.UtcNow;
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.ResultDictionary = AccessToken.CurrentAccessToken.ToDictionary();
                }
                if (callback != null) callback(result);
            }

            // A deferred link is handed over once, on the first fetch after install.
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                Result result = AppLinkResult(DeferredAppLinkUrl);
                DeferredAppLinkUrl = null;
                if (callback != null) callback(result);
            }
        }
    }

    // The graph the code queries: "me" and user ids, their fields, "/friends" and "/picture".
    internal static class Graph
    {
        public static Result Query(string query, HttpMethod method)
        {
            Result result = new Result();
            string path = query.TrimStart('/');
            Dictionary<string, string> args = new Dictionary<string, string>();
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                foreach (string pair in path.Substring(q + 1).Split('&'))
                {
                    string[] kv = pair.Split('=');
                    args[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
                }
                path = path.Substring(0, q);
            }
            string[] parts = path.Split('/');
            if (AccessToken.CurrentAccessToken == null)
            {
                result.Error = "An active access token must be used to query the graph.";
                return result;
            }
            // Only GET is answered here, while the real graph call also takes POST and DELETE.
            if (method != HttpMethod.GET)
            {
                result.Error = "Only GET requests are supported.";
                return result;
            }
            string id = parts[0] == "me" ? FB.User.Id : parts[0];
            (string Id, string Name) person;
            if (!FindPerson(id, out person) || parts.Length > 2)
            {
                result.Error = "Unsupported get request: " + query;
                return result;
            }
            string edge = parts.Length > 1 ? parts[1] : string.Empty;
            if (edge == string.Empty)
            {
                result.ResultDictionary = Fields(person, args.TryGetValue("fields", out string fields) ? fields : "id,name");
            }
            else if (edge == "friends" && person.Id == FB.User.Id)
            {
                List<object> data = new List<object>();
                foreach (var friend in FB.Friends)
                {
                    data.Add(Fields(friend, "id,name"));
                }
                result.ResultDictionary = new Dictionary<string, object>
                {
                    { "data", data },
                    { "summary", new Dictionary<string, object> { { "total_count", (long)data.Count } } }
                };
            }
            else if (edge == "picture")
            {
                int width = args.TryGetValue("width", out string w) ? int.Parse(w, CultureInfo.InvariantCulture) : 128;
                int height = args.TryGetValue("height", out string h) ? int.Parse(h, CultureInfo.InvariantCulture) : 128;
                // The real picture edge returns the profile image; this stub returns a new texture
                // of the asked size, 128 by 128 when no size is given, with no picture loaded.
                result.Texture = new Texture2D(width, height);
                result.ResultDictionary = new Dictionary<string, object> { { "width", (long)width }, { "height", (long)height } };
            }
            else
            {
                result.Error = "Unsupported get request: " + query;
            }
            return result;
        }

        static bool FindPerson(string id, out (string Id, string Name) person)
        {
            person = FB.User;
            if (id == FB.User.Id) return true;
            foreach (var friend in FB.Friends)
            {
                person = friend;
                if (friend.Id == id) return true;
            }
            return false;
        }

        static Dictionary<string, object> Fields((string Id, string Name) person, string fields)
        {
            Dictionary<string, object> values = new Dictionary<string, object> { { "id", person.Id } };
            string[] names = person.Name.Split(' ');
            foreach (string field in fields.Split(','))
            {
                if (field == "name") values["name"] = person.Name;
                else if (field == "first_name") values["first_name"] = names[0];
                else if (field == "last_name") values["last_name"] = names.Length > 1 ? names[names.Length - 1] : string.Empty;
            }
            return values;
        }
    }
}
