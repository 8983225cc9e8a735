// Stand-in for Unity's UnityEngine.MonoBehaviour: the engine's messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable) are found by reflection, private ones included, and coroutines
// are stepped by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (routine.MoveNext() && coroutine.Wait(routine.Current))
            {
                coroutines.Add(coroutine);
            }

            return coroutine;
        }

        public void StopAllCoroutines() => coroutines.Clear();

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }

            if (enabled && gameObject.activeInHierarchy)
            {
                Send("OnEnable");
            }
        }

        internal void Deactivate()
        {
            coroutines.Clear();
            if (awoken && enabled)
            {
                Send("OnDisable");
            }
        }

        internal void ResetLifecycle()
        {
            awoken = false;
            started = false;
            coroutines = new List<Coroutine>();
        }

        internal void Send(string message)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        // A Start declared as IEnumerator only builds its iterator here and none
                        // of its body runs, whereas Unity runs it as a coroutine.
                        method.Invoke(this, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogError(GetType().Name + "." + message + ": " + e.InnerException);
                    }

                    return;
                }
            }
        }
    }
}
