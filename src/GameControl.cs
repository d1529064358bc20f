/*
 * Holds the player's settings and progress in one object that survives scene loads and mirrors
 * them to playerInfo.txt in the persistent data folder. The first instance to wake becomes
 * GameControl.control and reads the file at once, while later copies destroy themselves, so every
 * script that uses GameControl.control sees the same state. Save rewrites the whole file from the
 * fields, and Load reads it back line by line through lenient parsers that keep the current value
 * on bad text, then recomputes the experience total from the per-level scores.
 */
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Keeps the player's progress across scenes and saves it to a text file, one "name=value" line a field.
/// </summary>
public class GameControl : MonoBehaviour {

    public static GameControl control;

    public int advertisementCounter;
    public bool soundOn = true;
    public bool musicOn = true;
    // One-based number of the highest playable level, so a first run can play level 1.
    public int wonLevelsSaved = 1;
    public int lastLevelPlayed;
    // One slot a level: the level select has eight pages of ten and the last level the scripts name is 73.
    public int[] levelsExp = new int[80];
    public int[] levelsStarsSaved = new int[80];
    public int accumulatedExperience;
    public int Rockets;
    public bool hasDeclinedRating;
    public bool fbRockets;
    // Not saved: the pre-level screen shows once a run.
    public bool hasWatchedPreLevelScreen;

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "playerInfo.txt"); }
    }

    void Awake()
    {
        if (control == null)
        {
            DontDestroyOnLoad(gameObject);
            control = this;
            Load();
        }
        else if (control != this)
        {
            Destroy(gameObject);
        }
    }

    public void AccumulateExperience()
    {
        // Reset before summing, so calling this again gives the same sum rather than adding the
        // scores twice.
        accumulatedExperience = 0;
        for (int i = 0; i < levelsExp.Length; i++)
        {
            accumulatedExperience += levelsExp[i];
        }
    }

    public void Save()
    {
        StringBuilder data = new StringBuilder();
        // Numbers are written with the invariant culture and read back with it in ReadInt, so the
        // text means the same whatever the device's culture settings are.
        data.Append("advertisementCounter=").Append(ToText(advertisementCounter)).Append('\n');
        // Appending a bool writes "True" or "False", which bool.TryParse in ReadBool accepts back
        // regardless of case.
        data.Append("soundOn=").Append(soundOn).Append('\n');
        data.Append("musicOn=").Append(musicOn).Append('\n');
        data.Append("wonLevelsSaved=").Append(ToText(wonLevelsSaved)).Append('\n');
        data.Append("lastLevelPlayed=").Append(ToText(lastLevelPlayed)).Append('\n');
        // Every slot is written as a comma list, so an array holding 3, 0 and 5 in its first slots
        // gives "3,0,5" followed by zeros up to all 80 entries.
        data.Append("levelsExp=").Append(ToText(levelsExp)).Append('\n');
        data.Append("levelsStarsSaved=").Append(ToText(levelsStarsSaved)).Append('\n');
        data.Append("accumulatedExperience=").Append(ToText(accumulatedExperience)).Append('\n');
        data.Append("Rockets=").Append(ToText(Rockets)).Append('\n');
        data.Append("hasDeclinedRating=").Append(hasDeclinedRating).Append('\n');
        data.Append("fbRockets=").Append(fbRockets).Append('\n');
        // CreateDirectory does nothing when the folder already exists; WriteAllText then replaces
        // the whole file, so each save holds only the current values.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, data.ToString());
    }

    // Fields missing from the file, or unreadable, keep their first-run values.
    void Load()
    {
        if (!File.Exists(SavePath))
        {
            return;
        }
        foreach (string line in File.ReadAllLines(SavePath))
        {
            int separator = line.IndexOf('=');
            if (separator < 0)
            {
                continue;
            }
            // The split is at the first '=' only and the key must match exactly, since only the
            // value is trimmed; unknown keys fall through the switch and are ignored.
            string value = line.Substring(separator + 1).Trim();
            switch (line.Substring(0, separator))
            {
                case "advertisementCounter": advertisementCounter = ReadInt(value, advertisementCounter); break;
                case "soundOn": soundOn = ReadBool(value, soundOn); break;
                case "musicOn": musicOn = ReadBool(value, musicOn); break;
                case "wonLevelsSaved": wonLevelsSaved = ReadInt(value, wonLevelsSaved); break;
                case "lastLevelPlayed": lastLevelPlayed = ReadInt(value, lastLevelPlayed); break;
                case "levelsExp": ReadInts(value, levelsExp); break;
                case "levelsStarsSaved": ReadInts(value, levelsStarsSaved); break;
                case "accumulatedExperience": accumulatedExperience = ReadInt(value, accumulatedExperience); break;
                case "Rockets": Rockets = ReadInt(value, Rockets); break;
                case "hasDeclinedRating": hasDeclinedRating = ReadBool(value, hasDeclinedRating); break;
                case "fbRockets": fbRockets = ReadBool(value, fbRockets); break;
            }
        }
        // The total is the sum of the saved best scores, whatever total the file last held.
        AccumulateExperience();
    }

    static string ToText(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    static string ToText(int[] values)
    {
        string[] texts = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            texts[i] = ToText(values[i]);
        }
        return string.Join(",", texts);
    }

    static int ReadInt(string text, int fallback)
    {
        int value;
        // Integer style allows surrounding white space and a sign; empty, non-numeric or
        // overflowing text returns the fallback instead of throwing.
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
    }

    static bool ReadBool(string text, bool fallback)
    {
        bool value;
        return bool.TryParse(text, out value) ? value : fallback;
    }

    static void ReadInts(string text, int[] values)
    {
        string[] texts = text.Split(',');
        // Stops at the shorter of the two, so extra entries are dropped and missing ones leave the
        // tail untouched; "3,x" sets slot 0 to 3 and keeps slot 1's value.
        for (int i = 0; i < texts.Length && i < values.Length; i++)
        {
            values[i] = ReadInt(texts[i], values[i]);
        }
    }
}
