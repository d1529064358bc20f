// Stand-in for the game's level server (levels.example): leveldb/ and wbbdb/ are one store of levels kept in memory; UploadImage.php keeps thumbnails, served back from upload/NAME.png.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Servers
{
    public class Brick
    {
        // As sent in SaveLevel.php's LevelString record "index,x,y,powerUp".
        public string Index { get; internal set; }
        public string X { get; internal set; }
        public string Y { get; internal set; }
        public string PowerUp { get; internal set; }
    }

    public class Level
    {
        public int Id { get; internal set; }
        public string Name { get; internal set; }
        public string Author { get; internal set; }
        public string AuthorId { get; internal set; }
        public List<Brick> Bricks { get; } = new List<Brick>();
        public HashSet<string> LikedBy { get; } = new HashSet<string>();
        public int Likes => LikedBy.Count;
        public byte[] Thumbnail => GameServers.Uploads.TryGetValue(Name + ".png", out byte[] png) ? png : null;
    }

    public static partial class GameServers
    {
        static List<Level> levels = new List<Level>();
        static Dictionary<string, byte[]> uploads = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        // Saved levels in saving order (Id = position + 1).
        public static IReadOnlyList<Level> Levels => levels;
        // Uploaded files by file name ("NAME.png"), names compared without case.
        public static IReadOnlyDictionary<string, byte[]> Uploads => uploads;

        // Level names are compared without case, as the showcase sends them lower-cased.
        public static Level FindLevel(string name) =>
            levels.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));

        static byte[] ServeLevels(WebRequest r)
        {
            string path = r.Path ?? "";
            if (path == "UploadImage.php") return UploadImage(r);
            if (path.StartsWith("upload/"))
                return uploads.TryGetValue(path.Substring("upload/".Length), out byte[] png) ? png : null;
            int slash = path.IndexOf('/');
            if (slash < 0) return null;
            string folder = path.Substring(0, slash);
            if (folder != "leveldb" && folder != "wbbdb") return null;
            switch (path.Substring(slash + 1))
            {
                case "SaveLevel.php": return SaveLevel(r);
                case "LoadLevel.php": return LoadLevel(r);
                case "LoadLevelList.php": return LoadLevelList();
                case "LevelLikes.php": return LevelLikes(r);
                default: return null;
            }
        }

        // "1" saved, "0" the name is taken (or missing).
        static byte[] SaveLevel(WebRequest r)
        {
            string name = r.Field("LevelName");
            if (string.IsNullOrEmpty(name) || FindLevel(name) != null) return Reply("0");
            var level = new Level { Id = levels.Count + 1, Name = name, Author = r.Field("AuthorName"), AuthorId = r.Field("UserID") };
            foreach (string record in (r.Field("LevelString") ?? "").Split('/'))
            {
                string[] f = record.Split(',');
                if (f.Length < 3) continue;
                level.Bricks.Add(new Brick { Index = f[0], X = f[1], Y = f[2], PowerUp = f.Length > 3 ? f[3] : "0" });
            }
            levels.Add(level);
            return Reply("1");
        }

        // The bricks as "index,x,y" records joined by '/', no trailing '/'; empty for an unknown level.
        static byte[] LoadLevel(WebRequest r)
        {
            Level level = FindLevel(r.Field("LevelName"));
            if (level == null) return Reply("");
            return Reply(string.Join("/", level.Bricks.Select(b => b.Index + "," + b.X + "," + b.Y)));
        }

        // One "name,id,likes,author/" record a level, in saving order.
        static byte[] LoadLevelList() =>
            Reply(string.Concat(levels.Select(l => l.Name + "," + l.Id + "," + l.Likes + "," + l.Author + "/")));

        // One like a user: "1" counted, "0" already liked or no such level.
        static byte[] LevelLikes(WebRequest r)
        {
            Level level = FindLevel(r.Field("LevelName"));
            string user = r.Field("UserID");
            return Reply(level != null && !string.IsNullOrEmpty(user) && level.LikedBy.Add(user) ? "1" : "0");
        }

        // Keeps form_file under its file name: "1" stored, "0" no file.
        static byte[] UploadImage(WebRequest r)
        {
            if (r.Files == null || !r.Files.TryGetValue("form_file", out byte[] data)) return Reply("0");
            uploads[r.FileNames.TryGetValue("form_file", out string name) ? name : "file.dat"] = data;
            return Reply("1");
        }
    }
}
