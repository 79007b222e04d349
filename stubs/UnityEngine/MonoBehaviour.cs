// Stand-in for the Unity engine: MonoBehaviour with its coroutines, and the yield instructions.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Start(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Player.Method(GetType(), methodName);
            if (m == null)
            {
                Player.Error("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Start((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null), methodName);
        }

        // Only coroutines started by name stop by name, as in Unity.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Player.coroutines) if (c.owner == this && c.method == methodName) c.done = true;
        }

        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Player.Error("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine, method = methodName };
            Player.coroutines.Add(c);
            Player.Step(c);
            return c;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal int tick;
        internal double until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    // A scene load (progress holds at 0.9 until allowSceneActivation) or an unload, done at once.
    public class AsyncOperation : YieldInstruction
    {
        internal int scene = -1, frames;

        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
