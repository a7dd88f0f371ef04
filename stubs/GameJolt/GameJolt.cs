/*
 * Stand-in for the Game Jolt API (not the service): no server is reached. Sign-in, trophies,
 * score tables and the data store are kept in memory for the run, and each call prints one line.
 */
using System;
using System.Collections.Generic;

namespace GameJolt.API.Core
{
    public static class MonoSingleton<T> where T : new()
    {
        /// <summary>One for the whole run, kept across scene loads.</summary>
        public static readonly T Instance = new T();
    }
}

namespace GameJolt.API
{
    using GameJolt.API.Core;

    public class User
    {
        public string Name;
    }

    public class Manager
    {
        /// <summary>Null until someone signs in.</summary>
        public User CurrentUser;

        internal static string Who => MonoSingleton<Manager>.Instance.CurrentUser?.Name ?? "no one";

        internal static void Log(string line) => Console.WriteLine("GameJolt: " + line);
    }

    public static class Trophies
    {
        public static readonly List<(string user, int id)> Unlocked = new List<(string, int)>();

        public static void Unlock(int id, Action<bool> callback)
        {
            bool ok = MonoSingleton<Manager>.Instance.CurrentUser != null;
            if (ok)
            {
                Unlocked.Add((Manager.Who, id));
            }
            Manager.Log($"Trophies.Unlock {id} for {Manager.Who}: {ok}");
            callback(ok);
        }
    }

    public static class Scores
    {
        public static readonly List<(int table, int score, string text, string user)> Added = new List<(int, int, string, string)>();

        public static void Add(int score, string text, int tableID, string extraData, Action<bool> callback)
        {
            Added.Add((tableID, score, text, Manager.Who));
            Manager.Log($"Scores.Add {score} \"{text}\" to table {tableID} for {Manager.Who}: True");
            callback(true);
        }
    }

    /// <summary>One game-wide value per key, and one per signed-in user when fromUser is true.</summary>
    public static class DataStore
    {
        public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        static string Key(string key, bool fromUser) => fromUser ? Manager.Who + "/" + key : key;

        public static void Set(string key, string data, bool fromUser, Action<bool> callback)
        {
            bool ok = !fromUser || MonoSingleton<Manager>.Instance.CurrentUser != null;
            if (ok)
            {
                Values[Key(key, fromUser)] = data;
            }
            Manager.Log($"DataStore.Set {key} = {data} ({(fromUser ? "user" : "game")}) for {Manager.Who}: {ok}");
            callback(ok);
        }

        public static void Get(string key, bool fromUser, Action<string> callback)
        {
            string value = (!fromUser || MonoSingleton<Manager>.Instance.CurrentUser != null) && Values.TryGetValue(Key(key, fromUser), out string v) ? v : null;
            Manager.Log($"DataStore.Get {key} ({(fromUser ? "user" : "game")}) for {Manager.Who}: {value ?? "null"}");
            callback(value);
        }
    }
}

namespace GameJolt.UI
{
    using GameJolt.API.Core;
    using Api = GameJolt.API.Manager;

    public class Manager
    {
        Action<bool> signInCallback;
        public bool SignInOpen;
        public readonly List<string> Notifications = new List<string>();

        public void ShowSignIn() => ShowSignIn(null);

        /// <summary>Leaves the window open until the host answers with SignIn.</summary>
        public void ShowSignIn(Action<bool> callback)
        {
            SignInOpen = true;
            signInCallback = callback;
            Api.Log("ShowSignIn: the sign-in window is open");
        }

        /// <summary>For the host: answers the open window as the user would; an empty name signs no one in.</summary>
        public void SignIn(string name)
        {
            bool ok = !string.IsNullOrEmpty(name);
            if (ok)
            {
                MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = new GameJolt.API.User { Name = name };
            }
            SignInOpen = false;
            Api.Log($"sign-in as \"{name}\": {ok}");
            signInCallback?.Invoke(ok);
        }

        public void QueueNotification(string text)
        {
            Notifications.Add(text);
            Api.Log("notification: " + text);
        }
    }
}
