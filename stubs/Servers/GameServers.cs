// Stand-in for the game's servers: one in-process server a host, registered with EngineHost.Serve; this file starts them and holds the ratings and score-log servers.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Servers
{
    public class Rating
    {
        public string UserId { get; internal set; }
        public int Stars { get; internal set; }
    }

    public class LoggedScore
    {
        public string UserId { get; internal set; }
        public string Score { get; internal set; }
    }

    public static partial class GameServers
    {
        public const string LevelsHost = "levels.example";
        public const string ScoresHost = "scores-host.example";
        public const string RatingsHost = "ratings.example";
        public const string ScoreLogHost = "localhost:2475";

        static List<Rating> ratings = new List<Rating>();
        static List<LoggedScore> loggedScores = new List<LoggedScore>();

        // Every SaveUserRating.php post, in order.
        public static IReadOnlyList<Rating> Ratings => ratings;
        // Every LogUserScore.aspx post, in order.
        public static IReadOnlyList<LoggedScore> LoggedScores => loggedScores;

        // (Re)creates empty stores and registers every host.
        public static void Start()
        {
            levels = new List<Level>();
            uploads = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
            players = new Dictionary<string, Player>();
            ratings = new List<Rating>();
            loggedScores = new List<LoggedScore>();
            EngineHost.Serve(LevelsHost, ServeLevels);
            EngineHost.Serve(ScoresHost, ServeScores);
            EngineHost.Serve(RatingsHost, ServeRatings);
            EngineHost.Serve(ScoreLogHost, ServeScoreLog);
        }

        static byte[] ServeRatings(WebRequest r)
        {
            if (r.Path != "db/SaveUserRating.php") return null;
            ratings.Add(new Rating { UserId = r.Field("UserID"), Stars = Int(r.Field("Stars")) });
            return Reply("1");
        }

        static byte[] ServeScoreLog(WebRequest r)
        {
            if (r.Path != "LogUserScore.aspx") return null;
            loggedScores.Add(new LoggedScore { UserId = r.Field("UserID"), Score = r.Field("Score") });
            return Reply("1");
        }

        static byte[] Reply(string text) => Encoding.UTF8.GetBytes(text);

        static int Int(string s) => int.TryParse(s, out int v) ? v : 0;
    }
}
