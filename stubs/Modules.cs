// Stand-in for the Unity engine's UI, TextMeshPro, navigation and scene modules, which can't be had
// here: only the members that the scripts in src/ call, plus the host's part of each.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}

namespace UnityEngine.AI
{
    /// <summary>There is no navmesh: the agent walks straight toward its destination.</summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination;
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
        public float remainingDistance => ((destination ?? transform.position) - transform.position).magnitude;

        /// <summary>The host's move of one frame.</summary>
        internal void Step()
        {
            if (destination == null) return;
            Vector3 way = destination.Value - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination.Value : transform.position + way.normalized * step;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();
        /// <summary>The host says how a scene is built.</summary>
        public static void Register(string name, Action build) => builds[name] = build;
        /// <summary>Every object of the current scene gives way to a fresh build of the named one.</summary>
        public static void LoadScene(string name)
        {
            Host.objects.Clear();
            builds[name]();
        }
    }
}
