// Stand-in for the sign-in service SDK (Facebook.Unity): the access token and the results its calls hand back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    /// <summary>
    /// Empty here, unlike the SDK's ILoginResult and IAppLinkResult, which expose AccessToken and
    /// Url; Result keeps those only as class properties.
    /// </summary>
    public interface ILoginResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
        public string UserId { get; private set; }
        public DateTime? LastRefresh { get; internal set; }

        /// <summary>
        /// Makes up the token string and a 60-day expiry, where the SDK takes both from the sign-in
        /// response.
        /// </summary>
        internal AccessToken(string userId, List<string> permissions)
        {
            UserId = userId;
            Permissions = permissions;
            TokenString = "EAA" + Guid.NewGuid().ToString("N");
            ExpirationTime = DateTime.UtcNow.AddDays(60);
        }

        internal Dictionary<string, object> ToDictionary()
        {
            return new Dictionary<string, object>
            {
                { "access_token", TokenString },
                { "user_id", UserId },
                { "expiration_timestamp", new DateTimeOffset(ExpirationTime).ToUnixTimeSeconds() },
                { "permissions", new List<object>(Permissions) }
            };
        }
    }

    internal class Result : IGraphResult, ILoginResult, IAccessTokenRefreshResult, IAppLinkResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public bool Cancelled { get; set; }
        public Texture2D Texture { get; set; }
        public AccessToken AccessToken { get; set; }
        public string Url { get; set; }

        /// <summary>
        /// Built as JSON from Error or ResultDictionary on each read, unlike the SDK, which returns
        /// the response text as received.
        /// </summary>
        public string RawResult
        {
            get { return Error != null ? "{\"error\":" + Json(Error) + "}" : ResultDictionary == null ? string.Empty : Json(ResultDictionary); }
        }

        public override string ToString()
        {
            return Error != null ? "Error: " + Error : Cancelled ? "Cancelled: " + RawResult : "Result: " + RawResult;
        }

        static string Json(object value)
        {
            if (value == null) return "null";
            if (value is string s)
            {
                StringBuilder sb = new StringBuilder("\"");
                foreach (char c in s)
                {
                    if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                    else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                }
                return sb.Append('"').ToString();
            }
            if (value is bool b) return b ? "true" : "false";
            if (value is IDictionary<string, object> dict)
            {
                List<string> items = new List<string>();
                foreach (var pair in dict) items.Add(Json(pair.Key) + ":" + Json(pair.Value));
                return "{" + string.Join(",", items) + "}";
            }
            if (value is IEnumerable list)
            {
                List<string> items = new List<string>();
                foreach (object item in list) items.Add(Json(item));
                return "[" + string.Join(",", items) + "]";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
