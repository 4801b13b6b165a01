// Stand-in for the computer itself: the machine folder (env SSDTOOLBOX_MACHINE) holding its state as key=value text files.
using System;
using System.Collections.Generic;
using System.IO;

public static class Machine
{
    /// <summary>
    /// The machine folder: SSDTOOLBOX_MACHINE, else "machine" next to the executable. Read at each use.
    /// </summary>
    public static string Folder
    {
        get
        {
            string folder = Environment.GetEnvironmentVariable("SSDTOOLBOX_MACHINE");
            return string.IsNullOrEmpty(folder) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine") : folder;
        }
    }

    public static string PathOf(string relativeFile)
    {
        return Path.Combine(Folder, relativeFile);
    }

    /// <summary>
    /// The lines of a file without blank lines and '#' comments; none when the file is missing.
    /// </summary>
    public static List<string> Lines(string relativeFile)
    {
        List<string> lines = new List<string>();
        string path = PathOf(relativeFile);
        if (File.Exists(path))
        {
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
                {
                    lines.Add(line.Trim());
                }
            }
        }
        return lines;
    }

    /// <summary>
    /// key=value pairs of a file (keys lower case); a repeated key's values are joined with '\n'.
    /// </summary>
    public static Dictionary<string, string> Read(string relativeFile)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        int eq;
        string key;
        string value;

        foreach (string line in Lines(relativeFile))
        {
            eq = line.IndexOf('=');
            if (eq < 0)
            {
                continue;
            }
            key = line.Substring(0, eq).Trim().ToLowerInvariant();
            value = line.Substring(eq + 1).Trim();
            values[key] = values.ContainsKey(key) ? values[key] + "\n" + value : value;
        }
        return values;
    }

    /// <summary>
    /// Value of key, or def when the key is missing.
    /// </summary>
    public static string Get(Dictionary<string, string> values, string key, string def)
    {
        string value;
        return values.TryGetValue(key, out value) ? value : def;
    }

    /// <summary>
    /// Writes key=value into a file, replacing the key's lines (value null removes them); other lines stay.
    /// </summary>
    public static void Set(string relativeFile, string key, string value)
    {
        string path = PathOf(relativeFile);
        List<string> lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
        int at = -1;
        int eq;

        for (int i = lines.Count - 1; i >= 0; i--)
        {
            eq = lines[i].IndexOf('=');
            if (!lines[i].TrimStart().StartsWith("#") && eq > 0 && lines[i].Substring(0, eq).Trim().ToLowerInvariant() == key)
            {
                lines.RemoveAt(i);
                at = i;
            }
        }
        if (value != null)
        {
            lines.Insert(at < 0 ? lines.Count : at, key + "=" + value);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, lines.ToArray());
    }
}
