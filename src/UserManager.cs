/*
 * Keeps the current group, user and display name in static properties shared by all scenes. It
 * also manages the on-disk group and user folders and the four fixed Home slots. Names pass
 * CheckName before any folder or config is written. An existing folder raises DuplicateException,
 * which the menus catch to show warnings.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class DuplicateException : Exception
{
    public DuplicateException() { }
}

public class InvalidNameException : Exception
{
    public InvalidNameException() { }
}

public class UserManager
{
    static string username;

    public static string User { get; set; }
    public static string Group { get; set; }
    /// <summary>
    /// Returns the stored display name, or the user id when no name is stored, so it is only empty
    /// when both are.
    /// </summary>
    public static string Username { get { return !string.IsNullOrEmpty(username) ? username : User; } set { username = value; } }

    /// <summary>
    /// Creates the groups folder on first use, so an empty array means no groups rather than a
    /// missing folder.
    /// </summary>
    public static string[] GetGroups()
    {
        string groupsPath = DataManager.GetGroupsPath();
        if (!Directory.Exists(groupsPath))
            Directory.CreateDirectory(groupsPath);
        
        string[] paths = Directory.GetDirectories(groupsPath);
        for (int i = 0; i < paths.Length; ++i)
        {
            paths[i] = Path.GetFileName(paths[i]);
        }
        return paths;
    }

    public static string[] GetHomeUsers()
    {
        return new string[] { "User 1", "User 2", "User 3", "User 4" };
    }

    /// <summary>
    /// Unlike GetGroups, this does not create the folder; Directory.GetDirectories throws if the
    /// group's folder does not exist.
    /// </summary>
    public static string[] GetUsers(string group)
    {
        string[] paths = Directory.GetDirectories(DataManager.GetGroupPath(group));
        for (int i = 0; i < paths.Length; ++i)
        {
            paths[i] = Path.GetFileName(paths[i]);
        }
        return paths;
    }

    /// <summary>
    /// A slot whose config has an empty userName is shown as unnamed by UserMenuHome.
    /// </summary>
    public static string[] GetHomeUserNames()
    {
        string[] users = GetHomeUsers();

        string[] names = new string[users.Length];
        for (int i = 0; i < users.Length; ++i)
        {
            names[i] = DataManager.GetUserConfig(null, users[i]).userName;
        }

        return names;
    }

    /// <summary>
    /// Throws InvalidNameException as soon as any character falls outside the pattern's allowed
    /// class of letters, digits, space and the listed symbols.
    /// </summary>
    public static void CheckName(string name)
    {
        if (Regex.IsMatch(name, @"[^\p{L}0-9-_ ]"))
        {
            throw new InvalidNameException();
        }
    }

    /// <summary>
    /// Validates the name before touching the disk. Creates the folder only if it is absent;
    /// otherwise throws DuplicateException, and the menu turns that into a warning.
    /// </summary>
    public static void AddGroup(string name)
    {
        CheckName(name);

        string path = DataManager.GetGroupPath(name);
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        else
        {
            throw new DuplicateException();
        }
    }

    public static void AddUser(string group, string name)
    {
        CheckName(name);

        string path = DataManager.GetUserPath(group, name);
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        else
        {
            throw new DuplicateException();
        }
    }

    /// <summary>
    /// Only the display name stored in the config changes; the user's folder and id stay the same.
    /// </summary>
    public static void RenameUser(string group, string user, string newName)
    {
        CheckName(newName);

        var config = DataManager.GetUserConfig(group, user);
        config.userName = newName;
        DataManager.SetUserConfig(group, user, config);
    }
}
