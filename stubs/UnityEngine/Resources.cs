// Stand-in for the Unity engine: assets loaded from the Resources folder beside the program.
// A prefab is a placeholder text file (.prefab): one object a line, two spaces of indent a level, the
// first line the root, "name : TypeA, TypeB" for its components, a leading "~" for an object that starts
// inactive, "#" for a comment. A sound is a blank placeholder (.wav); any other file is a TextAsset.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        [ThreadStatic] internal static bool loadingAsset;

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        /// <summary>
        /// Each call builds a new asset from the file, so two loads of one path give different
        /// objects, while Unity returns the same loaded asset.
        /// </summary>
        private static Object Load(string path, Type type)
        {
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(folder, name + ".*").OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                string extension = Path.GetExtension(file);
                Object asset;
                if (extension == ".prefab") asset = LoadPrefab(file);
                else if (extension == ".wav") asset = new AudioClip();
                else asset = new TextAsset(File.ReadAllBytes(file));
                asset.name = name;
                if (type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        private static GameObject LoadPrefab(string file)
        {
            loadingAsset = true;
            try
            {
                var parents = new Transform[64];
                GameObject root = null;
                foreach (string line in File.ReadAllLines(file))
                {
                    string text = line.Trim();
                    if (text.Length == 0 || text.StartsWith("#")) continue;
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    bool inactive = text.StartsWith("~");
                    string[] parts = text.TrimStart('~').Split(':');
                    var go = new GameObject(parts[0].Trim());
                    if (depth > 0) go.transform.parent = parents[depth - 1];
                    parents[depth] = go.transform;
                    root = root ?? go;
                    if (parts.Length > 1)
                    {
                        foreach (string typeName in parts[1].Split(',').Select(t => t.Trim()))
                            go.AddComponent(FindComponentType(typeName));
                    }
                    Animation animation = go.GetComponent<Animation>();
                    if (animation != null)
                        animation.clip = new AnimationClip { name = go.name };
                    go.SetActive(!inactive);
                }
                return root;
            }
            finally
            {
                loadingAsset = false;
            }
        }

        private static Type FindComponentType(string typeName)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetTypes())
                .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
            if (type == null) throw new InvalidOperationException("Unknown component type in prefab: " + typeName);
            return type;
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes
        {
            get { return (byte[])_bytes.Clone(); }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(_bytes); }
        }
    }

    public class AudioClip : Object
    {
        public float length
        {
            // Always 0 here, while Unity gives the clip's length in seconds.
            get { return 0f; }
        }
    }
}
