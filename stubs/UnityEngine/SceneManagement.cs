// Stand-in for the Unity engine (UnityEngine), which cannot run here: scenes. Each thread has its own active scene,
// so no scene reaches another's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        internal readonly List<GameObject> objects = new List<GameObject>();
        internal readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        public GameObject[] GetRootGameObjects() => objects.Where(gameObject => gameObject.transform.parent == null).ToArray();

        internal IEnumerable<T> Components<T>() => objects.SelectMany(gameObject => gameObject.GetComponents<T>());
    }

    public static class SceneManager
    {
        [ThreadStatic] private static Scene activeScene;

        public static Scene CreateScene(string sceneName) => new Scene();
        public static Scene GetActiveScene() => activeScene ??= new Scene();

        public static bool SetActiveScene(Scene scene)
        {
            activeScene = scene;
            return true;
        }
    }
}
