// Stand-in for Unity's MonoBehaviour: script lifecycle (run by Driver), coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine and Invoke calls pass this behaviour to Driver, which also works with the
    /// lifecycle flags below.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;
        internal Driver.Life life;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Driver.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Driver.StopCoroutines(this, routine, null); }
        public void StopCoroutine(Coroutine routine) { Driver.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { Driver.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { Driver.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Driver.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Driver.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Driver.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Driver.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Driver.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
