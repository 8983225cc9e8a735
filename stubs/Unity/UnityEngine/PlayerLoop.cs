// Stand-in for Unity's player loop: RunFrame does what the engine does each frame, in its order:
// Start once before a component's first Update, Update, coroutine steps, LateUpdate, rendering.
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int frameCount;

        public static void RunFrame(float deltaTime = 1f / 60f)
        {
            frameCount++;
            // Time advances by the given step, whatever the wall clock does, while Unity measures
            // the real time between frames.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }

            foreach (var behaviour in Running().Where(b => b.started))
            {
                behaviour.Send("Update");
            }

            foreach (var behaviour in Running())
            {
                foreach (var coroutine in behaviour.coroutines.ToList())
                {
                    if (!coroutine.Step())
                    {
                        behaviour.coroutines.Remove(coroutine);
                    }
                }
            }

            foreach (var behaviour in Running().Where(b => b.started))
            {
                behaviour.Send("LateUpdate");
            }

            foreach (var camera in GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).OfType<Camera>().Where(c => c.enabled))
            {
                camera.renderedFrames++;
            }

            Input.EndFrame();
        }

        public static void RunFrames(int count, float deltaTime = 1f / 60f)
        {
            for (var i = 0; i < count; i++)
            {
                RunFrame(deltaTime);
            }
        }

        /// <summary>
        /// Destroys every scene object, so that a test begins with an empty scene.
        /// </summary>
        public static void Clear()
        {
            foreach (var gameObject in GameObject.all.ToList())
            {
                Object.Destroy(gameObject);
            }

            behaviours.Clear();
            Time.time = 0;
        }

        private static List<MonoBehaviour> Running()
        {
            return behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
        }
    }
}
