// Stand-in for the Unity engine's MonoBehaviour: coroutines, InvokeRepeating and print. The
// messages themselves (Awake, Start, Update, ...) are called by name from Player.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Player.Start(this, routine); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Player.StartInvoke(this, methodName, time, repeatRate);
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
