// Stand-in for the Android host's Android.Content types: intents, and shared preferences kept in
// a JSON file per name under the Personal folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Android.App;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NoAnimation = 0x10000 }

    public enum FileCreationMode { Private = 0 }

    public class Intent
    {
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }
    }

    public class Context
    {
        public void StartActivity(Intent intent)
        {
            Activity.Create(intent, this as Activity, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // Each call reads the file anew into its own object and ignores the mode. Android
            // hands out one shared instance per name.
            return new SharedPreferences(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name + ".prefs.json"));
        }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        bool Commit();
    }

    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string path;
        readonly Dictionary<string, JsonElement> values;
        readonly Dictionary<string, object> edits = new Dictionary<string, object>();

        public SharedPreferences(string path)
        {
            this.path = path;
            values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return values.TryGetValue(key, out var value) ? value.GetBoolean() : defValue;
        }

        public ICollection<string> GetStringSet(string key, ICollection<string> defValues)
        {
            return values.TryGetValue(key, out var value) ? value.Deserialize<HashSet<string>>() : defValues;
        }

        public ISharedPreferencesEditor Edit()
        {
            // The editor is the preferences object itself, so every editor of one instance shares
            // the pending edits. Android's Edit returns a new editor on each call.
            return this;
        }

        public ISharedPreferencesEditor PutBoolean(string key, bool value)
        {
            edits[key] = value;
            return this;
        }

        public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values)
        {
            edits[key] = new HashSet<string>(values);
            return this;
        }

        public bool Commit()
        {
            foreach (var edit in edits)
                values[edit.Key] = JsonSerializer.SerializeToElement(edit.Value);
            edits.Clear();
            File.WriteAllText(path, JsonSerializer.Serialize(values));
            return true;
        }
    }
}
