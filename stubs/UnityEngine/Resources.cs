// Stand-in for UnityEngine.Resources: prefabs the start registers by name, and files from the
// Resources folder beside the program, loaded as text assets (text or binary).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        /// <summary>
        /// For the start: makes an asset loadable under a name.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            registered[path] = asset;
        }

        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object asset)) return asset;
            string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");
            string directory = Path.GetDirectoryName(Path.Combine(folder, path));
            if (Directory.Exists(directory))
            {
                foreach (string file in Directory.GetFiles(directory, Path.GetFileName(path) + ".*"))
                {
                    TextAsset text = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                    registered[path] = text;
                    return text;
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            ResourceRequest request = new ResourceRequest();
            request.asset = Load(path);
            request.isDone = true;
            request.progress = 1f;
            return request;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
