// Stand-in for the Firebase Realtime Database plug-in: a JSON tree kept in memory.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        static FirebaseDatabase()
        {
            UnityPlayer.Resetting += () => DefaultInstance = new FirebaseDatabase();
        }

        public static FirebaseDatabase DefaultInstance { get; private set; } = new FirebaseDatabase();

        // The whole tree; null while nothing is stored.
        internal JToken Root;

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(this, new string[0]); }
        }
    }

    public class DatabaseReference
    {
        private readonly FirebaseDatabase database;
        private readonly string[] keys;

        internal DatabaseReference(FirebaseDatabase database, string[] keys)
        {
            this.database = database;
            this.keys = keys;
        }

        /// <summary>A reference to a sub-path; the path may hold several keys ("a/b").</summary>
        public DatabaseReference Child(string path)
        {
            var more = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            return new DatabaseReference(database, keys.Concat(more).ToArray());
        }

        /// <summary>Replaces what is stored here with the given JSON; JSON null removes it.</summary>
        public Task SetRawJsonValueAsync(string json)
        {
            JToken value;
            try
            {
                value = Parse(json);
            }
            catch (JsonException e)
            {
                return Task.FromException(new FirebaseException("Invalid JSON: " + e.Message));
            }
            database.Root = Store(database.Root, 0, value);
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            JToken node = database.Root;
            foreach (var key in keys)
            {
                var obj = node as JObject;
                node = obj == null ? null : obj[key];
            }
            return Task.FromResult(new DataSnapshot(node == null ? null : node.DeepClone()));
        }

        private static JToken Parse(string json)
        {
            if (json == null)
                return null;
            // Strings that look like dates stay strings.
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                var token = JToken.ReadFrom(reader);
                return token.Type == JTokenType.Null ? null : token;
            }
        }

        // Returns the node that holds value at keys[depth..] below it; empty objects are dropped.
        private JToken Store(JToken node, int depth, JToken value)
        {
            if (depth == keys.Length)
                return value;

            var obj = node as JObject ?? new JObject();
            var key = keys[depth];
            var child = Store(obj[key], depth + 1, value);
            if (child == null)
                obj.Remove(key);
            else if (!ReferenceEquals(child, obj[key]))
                obj[key] = child;
            return obj.HasValues ? obj : null;
        }
    }

    public class DataSnapshot
    {
        private readonly JToken value;

        internal DataSnapshot(JToken value)
        {
            this.value = value;
        }

        /// <summary>What is stored as JSON text, or null when nothing is there.</summary>
        public string GetRawJsonValue()
        {
            return value == null ? null : value.ToString(Formatting.None);
        }
    }
}
