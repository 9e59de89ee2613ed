// Stand-in for Unity's Resources folder. "Resources/<path>.prefab" is a plain text prefab (format in the
// README); any other "Resources/<path>.*" file loads as a Font (.ttf, .otf), an AudioClip (.wav, .ogg,
// .mp3) or else a TextAsset. A loaded asset is cached, so a change made to a prefab shows in later copies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        /// <summary>
        /// This casts whatever the path loads, so a same-named file of another type gives null.
        /// Unity's Load&lt;T&gt; instead picks the asset of type T among those sharing the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var loaded)) return loaded;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var folder = Path.GetDirectoryName(file);
            var found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*").FirstOrDefault() : null;
            if (found == null) return null;
            switch (Path.GetExtension(found).ToLowerInvariant())
            {
                case ".prefab": loaded = ReadPrefab(Path.GetFileName(path), File.ReadAllLines(found)); break;
                // Fonts and audio clips are empty objects, and the file's content is never read,
                // unlike Unity, which loads the actual font or audio data.
                case ".ttf": case ".otf": loaded = new Font(); break;
                case ".wav": case ".ogg": case ".mp3": loaded = new AudioClip(); break;
                // Any other extension, images included, becomes a TextAsset, where Unity would
                // load an image as a texture or sprite.
                default: loaded = new TextAsset { text = File.ReadAllText(found) }; break;
            }
            loaded.name = Path.GetFileName(path);
            return cache[path] = loaded;
        }

        /// <summary>One line per object: its path under the root ("." is the root; missing parents are made),
        /// "inactive" if it starts inactive, then component names, each followed by its field=value pairs.</summary>
        static GameObject ReadPrefab(string name, string[] lines)
        {
            var root = new GameObject(name, false);
            foreach (var line in lines)
            {
                var tokens = Regex.Matches(line, "(?:[^\\s\"]+|\"[^\"]*\")+").Select(m => m.Value).ToList();
                if (tokens.Count == 0 || tokens[0].StartsWith("#")) continue;
                var go = Node(root, tokens[0].Trim('"'));
                Component component = null;
                foreach (var token in tokens.Skip(1))
                {
                    int equals = token.IndexOf('=');
                    if (token == "inactive") go.active = false;
                    else if (equals > 0) Set(component, token.Substring(0, equals), token.Substring(equals + 1).Trim('"'));
                    else if (token == "RectTransform") { go.UseRectTransform(); component = go.transform; }
                    else component = token == "Transform" ? go.transform : go.AddComponent(ComponentType(token));
                }
            }
            return root;
        }

        static GameObject Node(GameObject root, string path)
        {
            if (path == ".") return root;
            var parent = root.transform;
            foreach (var part in path.Split('/'))
            {
                var child = parent.Find(part);
                if (child == null)
                {
                    child = new GameObject(part, false).transform;
                    child.SetParent(parent, false);
                }
                parent = child;
            }
            return parent.gameObject;
        }

        static Type ComponentType(string name)
        {
            if (!componentTypes.TryGetValue(name, out var type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                componentTypes[name] = type ?? throw new InvalidDataException("Unknown component in prefab: " + name);
            }
            return type;
        }

        static void Set(Component component, string key, string value)
        {
            var field = component.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
            var property = field == null ? component.GetType().GetProperty(key) : null;
            if (field != null) field.SetValue(component, Convert(value, field.FieldType));
            else property.SetValue(component, Convert(value, property.PropertyType));
        }

        /// <summary>Numbers, bools, strings, enums, vectors and colours as "x,y[,z[,w]]", sprite names,
        /// and arrays of any of them separated by ';'.</summary>
        static object Convert(string value, Type type)
        {
            if (type.IsArray)
            {
                var items = value.Split(';').Select(v => Convert(v, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            if (type == typeof(string)) return value;
            if (type == typeof(Sprite)) return new Sprite { name = value };
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(bool)) return bool.Parse(value);
            var n = value.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
