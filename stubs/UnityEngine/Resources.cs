// Stand-in for the Unity engine's Resources (not the engine's code): no assets ship here, so Load and LoadAll return what
// the host registered under a path, else null or an empty array.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<KeyValuePair<string, Object>> registered = new List<KeyValuePair<string, Object>>();

        public static void Register(string path, Object asset) => registered.Add(new KeyValuePair<string, Object>(path, asset));

        public static T Load<T>(string path) where T : Object =>
            registered.Where(p => p.Key == path).Select(p => p.Value).OfType<T>().FirstOrDefault();

        public static T[] LoadAll<T>(string path) where T : Object =>
            registered.Where(p => p.Key == path || p.Key.StartsWith(path.TrimEnd('/') + "/")).Select(p => p.Value).OfType<T>().ToArray();

        internal static void Clear() => registered.Clear();
    }
}
