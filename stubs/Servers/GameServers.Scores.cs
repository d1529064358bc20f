// Stand-in for the game's scores server (scores-host.example/gamedb/): players' data, per-level best scores and stars kept in memory, friends' scores ranked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Servers
{
    public class Player
    {
        public string UserId { get; internal set; }
        public string Name { get; internal set; }
        public int TotalScore { get; internal set; }
        public int Rockets { get; internal set; }
        public int LevelsWon { get; internal set; }
        // Level number (1 = Level_1) -> best score / most stars.
        public SortedDictionary<int, int> LevelScores { get; } = new SortedDictionary<int, int>();
        public SortedDictionary<int, int> LevelStars { get; } = new SortedDictionary<int, int>();
    }

    public static partial class GameServers
    {
        // What LoadPlayerData.php and CheckLevelsWon.php put before the number.
        public const string Lead = " ";

        static Dictionary<string, Player> players = new Dictionary<string, Player>();

        // Players by user id.
        public static IReadOnlyDictionary<string, Player> Players => players;

        static byte[] ServeScores(WebRequest r)
        {
            switch (r.Path)
            {
                case "gamedb/SavePlayerData.php": return SavePlayerData(r);
                case "gamedb/LoadPlayerData.php": return LoadPlayerData(r);
                case "gamedb/CheckLevelsWon.php": return CheckLevelsWon(r);
                case "gamedb/HandleScoresList2.php": return HandleScoresList(r);
                case "gamedb/SaveAfterWin.php": return SaveAfterWin(r);
                default: return null;
            }
        }

        // Merges the player's fields (best of stored and sent; rockets as sent) and returns the player, or null without a user id.
        static Player MergePlayer(WebRequest r)
        {
            string id = r.Field("UserID");
            if (string.IsNullOrEmpty(id)) return null;
            if (!players.TryGetValue(id, out Player p)) players[id] = p = new Player { UserId = id };
            if (r.Field("Name") != null) p.Name = r.Field("Name");
            if (r.Field("Rockets") != null) p.Rockets = Int(r.Field("Rockets"));
            p.LevelsWon = Math.Max(p.LevelsWon, Int(r.Field("LevelsWon")));
            p.TotalScore = Math.Max(p.TotalScore, Int(r.Field("TotalScore")));
            return p;
        }

        static void KeepBest(SortedDictionary<int, int> best, int level, int value)
        {
            if (level < 1 || value <= 0) return;
            if (!best.TryGetValue(level, out int old) || value > old) best[level] = value;
        }

        static void KeepTotal(Player p) => p.TotalScore = Math.Max(p.TotalScore, p.LevelScores.Values.Sum());

        // LevelsExp[] and LevelsStars[] hold the non-zero values in level order: the i-th is level i+1.
        static byte[] SavePlayerData(WebRequest r)
        {
            Player p = MergePlayer(r);
            if (p == null) return Reply("0");
            List<string> exp = r.Fields("LevelsExp[]"), stars = r.Fields("LevelsStars[]");
            for (int i = 0; i < exp.Count; i++) KeepBest(p.LevelScores, i + 1, Int(exp[i]));
            for (int i = 0; i < stars.Count; i++) KeepBest(p.LevelStars, i + 1, Int(stars[i]));
            KeepTotal(p);
            return Reply("1");
        }

        // LevelNumber is the level won (1 = Level_1); LevelsExp and LevelsStars its score and stars.
        static byte[] SaveAfterWin(WebRequest r)
        {
            Player p = MergePlayer(r);
            if (p == null) return Reply("0");
            int level = Int(r.Field("LevelNumber"));
            KeepBest(p.LevelScores, level, Int(r.Field("LevelsExp")));
            KeepBest(p.LevelStars, level, Int(r.Field("LevelsStars")));
            KeepTotal(p);
            return Reply("1");
        }

        // Lead + "total.exp,exp,...,.stars,stars,...," : one entry a level from 1, each followed by ',', empty where none.
        // An unknown player gets the sent TotalScore and empty lists.
        static byte[] LoadPlayerData(WebRequest r)
        {
            string id = r.Field("UserID");
            if (id == null || !players.TryGetValue(id, out Player p))
                return Reply(Lead + Int(r.Field("TotalScore")) + "..");
            return Reply(Lead + p.TotalScore + "." + PerLevel(p.LevelScores) + "." + PerLevel(p.LevelStars));
        }

        static string PerLevel(SortedDictionary<int, int> values)
        {
            var sb = new StringBuilder();
            int last = values.Count == 0 ? 0 : values.Keys.Max();
            for (int level = 1; level <= last; level++)
                sb.Append(values.TryGetValue(level, out int v) ? v.ToString() : "").Append(',');
            return sb.ToString();
        }

        // Lead + the levels won (0 for an unknown player).
        static byte[] CheckLevelsWon(WebRequest r)
        {
            string id = r.Field("UserID");
            return Reply(Lead + (id != null && players.TryGetValue(id, out Player p) ? p.LevelsWon : 0));
        }

        // "name,total,levelScore,userId,rank." for each known player among UserID[], best first. With CurrentLevel >= 1
        // players are ranked by that level's score (levelScore empty where a player has none, those last), else by total.
        // rank counts the listed players with a strictly better score (0 = best; ties share it).
        static byte[] HandleScoresList(WebRequest r)
        {
            int level = Int(r.Field("CurrentLevel"));
            var listed = r.Fields("UserID[]").Where(id => !string.IsNullOrEmpty(id)).Distinct()
                .Where(players.ContainsKey).Select(id => players[id]).ToList();
            Func<Player, int> score = p => level >= 1 ? (p.LevelScores.TryGetValue(level, out int s) ? s : -1) : p.TotalScore;
            var sb = new StringBuilder();
            foreach (Player p in listed.OrderByDescending(score))
            {
                int rank = listed.Count(o => score(o) > score(p));
                string levelScore = level >= 1 && p.LevelScores.TryGetValue(level, out int s) ? s.ToString() : "";
                sb.Append(p.Name).Append(',').Append(p.TotalScore).Append(',').Append(levelScore).Append(',')
                  .Append(p.UserId).Append(',').Append(rank).Append('.');
            }
            return Reply(sb.ToString());
        }
    }
}
