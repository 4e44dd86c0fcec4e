// Stand-in for Unity's API, written for this project: the scene's objects and the frame loop, which the host runs one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
            public int frame;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int frame;

        /// <summary>The objects of the loaded scene, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>One frame, as Unity orders it: a pending scene load, Start, FixedUpdate and physics, Update, coroutines, animators, LateUpdate.</summary>
        public static void RunFrame()
        {
            SceneManager.LoadPending();
            frame++;
            Time.timeAsDouble += Time.deltaTime;
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
            {
                if (!script.started && IsLive(script))
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            if (Time.timeScale > 0f)
            {
                SendAll("FixedUpdate");
                Physics2D.Simulate();
            }
            SendAll("Update");
            foreach (Routine routine in routines.ToArray())
                if (routine.frame < frame && Time.timeAsDouble >= routine.wakeAt - 0.0001 && IsLive(routine.owner))
                    Step(routine);
            foreach (Animator animator in Live<Animator>())
                animator.stateTime += Time.deltaTime * animator.speed;
            SendAll("LateUpdate");
            Input.EndFrame();
        }

        internal static void Add(GameObject gameObject) => objects.Add(gameObject);

        internal static void Unload()
        {
            objects.Clear();
            routines.Clear();
        }

        internal static List<T> Live<T>() where T : Behaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in objects.ToArray())
                if (gameObject.activeInHierarchy)
                    foreach (T component in gameObject.GetComponents<T>())
                        if (component.enabled)
                            found.Add(component);
            return found;
        }

        private static bool IsLive(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy && objects.Contains(behaviour.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type declaring = type; method == null && declaring != null; declaring = declaring.BaseType)
                    method = declaring.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = method;
            }
            return method;
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour script in Live<MonoBehaviour>())
                if (script.started && IsLive(script))
                    Send(script, message);
        }

        private static void Send(MonoBehaviour script, string message)
        {
            MethodInfo method = FindMethod(script.GetType(), message);
            if (method == null)
                return;
            try
            {
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine routine)
        {
            routine.frame = frame;
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception exception)
            {
                Debug.LogException(exception);
                more = false;
            }
            if (!more)
                routines.Remove(routine);
            else
                routine.wakeAt = routine.body.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.seconds : 0;
        }
    }
}
