// Stand-in for Unity's API, written for this project: scenes by build index, each made by a builder that the host registers.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static AsyncOperation pending;
        private static int pendingIndex, activeIndex = -1;

        public static void RegisterScene(int buildIndex, Action build) => builders[buildIndex] = build;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };

        /// <summary>The load takes place at the start of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            pending = new AsyncOperation();
            pendingIndex = sceneBuildIndex;
            return pending;
        }

        internal static void LoadPending()
        {
            if (pending == null)
                return;
            AsyncOperation operation = pending;
            pending = null;
            Engine.Unload();
            activeIndex = pendingIndex;
            builders[pendingIndex]();
            operation.isDone = true;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
