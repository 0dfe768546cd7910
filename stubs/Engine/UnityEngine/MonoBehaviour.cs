// Stands in for Unity's UnityEngine.MonoBehaviour: a script whose Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy
// (found by name, private ones too) the frame loop calls, with coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, on, started;

        // Brings the life cycle in line with the object's activation and the enabled flag.
        internal void Refresh()
        {
            if (destroyed || go.isAsset)
            {
                return;
            }
            if (!awoken && go.activeInHierarchy)
            {
                awoken = true;
                EngineLoop.Run(this, "Awake");
            }
            bool want = !destroyed && enabled && go.activeInHierarchy;
            if (want != on)
            {
                on = want;
                EngineLoop.Run(this, want ? "OnEnable" : "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                EngineLoop.StopCoroutines(this);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.invokes.Add((this, methodName, Time.time + time));
        }
    }
}
