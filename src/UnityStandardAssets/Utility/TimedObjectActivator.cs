/*
 * In Awake, it walks the entry list set in the inspector and schedules one delayed action per
 * entry. An entry can activate or deactivate its target through a coroutine that waits delay
 * seconds. It can destroy the target through Unity's delayed Destroy. It can also reload the
 * current level. The coroutines run on this component, so they stop if this object is deactivated
 * or destroyed before its delay ends.
 */
using UnityEngine;


namespace UnityStandardAssets.Utility
{
    public class TimedObjectActivator : MonoBehaviour
    {
        [System.Serializable]
        public class Entries
        {
            public Entry[] entries;
        }

        [System.Serializable]
        public class Entry
        {
            public GameObject target;
            public Action action;
            public float delay;
        }

        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call
        }

        public Entries entries = new Entries();


        private void Awake()
        {
            // activate all of the target objects based on their entries
            foreach (var entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;

                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;

                    case Action.Destroy:
                        // Destroy takes the delay itself, so this case needs no coroutine.
                        Destroy(entry.target, entry.delay);
                        break;

                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }


        private System.Collections.IEnumerator Activate(Entry entry)
        {
            // WaitForSeconds counts scaled time, so a time scale of 0 holds the action back until
            // time runs again.
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(true);
        }


        private System.Collections.IEnumerator Deactivate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
        }


        private System.Collections.IEnumerator ReloadLevel(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // Reloads the level that is loaded now, which restarts this activator and all its
            // entries as well.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
