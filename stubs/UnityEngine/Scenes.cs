// Stand-in for the Unity engine: the application and scene loading, on the host's scene list
// (Engine.Scenes). Engine scenes are not written; each entry's code builds its objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone is kept here, set once the entry is built at the end of the frame; Unity's
        /// AsyncOperation also has progress, allowSceneActivation, priority and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        // The frame loop stops after the current frame.
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return SceneManagement.SceneManager.Load(levelName, -1, true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        /// <summary>
        /// This stub keeps only a name and a build index; Unity's Scene also has path, IsValid and
        /// GetRootGameObjects.
        /// </summary>
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static List<(int index, bool additive, AsyncOperation operation)> pending = new List<(int, bool, AsyncOperation)>();

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            Load(sceneName, -1, false);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Load(null, sceneBuildIndex, false);
        }

        // The load happens at the end of the frame; a name or index not in the list loads nothing.
        internal static AsyncOperation Load(string name, int index, bool additive)
        {
            if (name != null)
            {
                index = Engine.Scenes.FindIndex(s => s.Name == name);
            }
            if (index < 0 || index >= Engine.Scenes.Count)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var operation = new AsyncOperation();
            pending.Add((index, additive, operation));
            return operation;
        }

        internal static void EndFrame()
        {
            var loads = pending.ToArray();
            pending.Clear();
            foreach (var (index, additive, operation) in loads)
            {
                if (!additive)
                {
                    foreach (var obj in Engine.objects.ToArray())
                    {
                        Engine.DestroyNow(obj);
                    }
                    active = new Scene { name = Engine.Scenes[index].Name, buildIndex = index };
                }
                Engine.Scenes[index].Build();
                operation.isDone = true;
            }
        }

        internal static void Clear()
        {
            pending.Clear();
            active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
