// Stand-in for Unity's player loop: frames of 1/30 s that call Start, Update and LateUpdate on
// enabled behaviours of active objects and resume coroutines, and the game time they keep.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FPS = 30;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frameCount;

        /// <summary>
        /// Clears the scene, the coroutines, the time and what the host set, for a new start.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            frameCount = 0;
            Time.time = 0;
            Application.platform = RuntimePlatform.Android;
            Application.persistentDataPath = null;
            PlayerPrefs.values = null;
            WebCamTexture.devices = new WebCamDevice[0];
            AndroidJavaClass.sdkInt = null;
            AndroidRuntimePermissions.denied.Clear();
        }

        /// <summary>
        /// Lets the given game time pass, a frame at a time.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * FPS); i > 0; i--)
            {
                Frame();
            }
        }

        private static void Frame()
        {
            frameCount++;
            Time.time = (float)frameCount / FPS;
            Behaviour[] behaviours = objects.SelectMany(o => o.components).OfType<Behaviour>().ToArray();
            foreach (Behaviour behaviour in behaviours.Where(b => !b.started && IsLive(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Call(behaviours, "Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.IsDue() && !routine.Next())
                {
                    routines.Remove(routine);
                }
            }
            Call(behaviours, "LateUpdate");
        }

        private static bool IsLive(Behaviour behaviour) => behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        private static void Call(Behaviour[] behaviours, string method)
        {
            foreach (Behaviour behaviour in behaviours.Where(b => b.started && IsLive(b)))
            {
                Call(behaviour, method);
            }
        }

        /// <summary>
        /// The method may be private in a base class (SnapScroll.Update); each type's lookup is kept.
        /// </summary>
        private static void Call(Behaviour behaviour, string method)
        {
            if (!methods.TryGetValue((behaviour.GetType(), method), out MethodInfo found))
            {
                for (Type type = behaviour.GetType(); found == null && type != null; type = type.BaseType)
                {
                    found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                methods[(behaviour.GetType(), method)] = found;
            }
            found?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// The body runs at once up to its first yield, as in Unity.
        /// </summary>
        internal static void StartCoroutine(IEnumerator body)
        {
            Routine routine = new Routine { body = body };
            if (routine.Next())
            {
                routines.Add(routine);
            }
        }

        private class Routine
        {
            public IEnumerator body;
            private int frame;
            private float due;

            public bool Next()
            {
                frame = frameCount;
                if (!body.MoveNext())
                {
                    return false;
                }
                if (body.Current is WaitForSeconds wait)
                {
                    due = Time.time + wait.seconds;
                }
                return true;
            }

            /// <summary>
            /// Nothing resumes in the frame it yielded in; the small margin keeps float sums of
            /// 1/30 s from costing a frame.
            /// </summary>
            public bool IsDue()
            {
                return frame < frameCount && body.Current switch
                {
                    WaitForSeconds => Time.time >= due - 0.001f,
                    WaitUntil wait => wait.predicate(),
                    _ => true
                };
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime => 1f / Engine.FPS;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
