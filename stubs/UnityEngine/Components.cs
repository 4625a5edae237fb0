// Stand-in for Unity's Animator, AudioSource, AudioClip, AudioListener, NavMeshAgent and Camera.
// There is no renderer or sound device: each keeps the state the scripts and the host read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps its parameters and plays the animation events that the scene gives it.</summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<(string parameter, object value, float delay, string method)> events = new List<(string, object, float, string)>();

        /// <summary>The scene's part: when parameter takes value, method of this object's behaviours runs after delay seconds.</summary>
        public void AddEvent(string parameter, object value, float delay, string method) => events.Add((parameter, value, delay, method));

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetTrigger(string name) => Set(name, true);

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;

        void Set(string name, object value)
        {
            bool entered = !parameters.TryGetValue(name, out object old) || !old.Equals(value);
            parameters[name] = value;
            if (!entered || !enabled) return;
            foreach (var e in events)
                if (e.parameter == name && e.value.Equals(value))
                {
                    string method = e.method;
                    Engine.After(this, e.delay, 0, () => Engine.Send(gameObject, method));
                }
        }

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }

    /// <summary>Walks straight to its destination at speed and stops within stoppingDistance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 destination;
        bool has_path;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            has_path = true;
            return true;
        }

        internal void Walk()
        {
            if (!has_path) return;
            Vector3 to = destination - transform.position;
            if (to.magnitude <= stoppingDistance) return;
            transform.position += to.normalized * Math.Min(speed * Time.deltaTime, to.magnitude);
            transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main => Engine.Live<Camera>().Find(c => c.CompareTag("MainCamera"));

        float Focal => Screen.height / 2f / MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        /// <summary>Pixels from the bottom left, and z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + p.x / p.z * Focal, Screen.height / 2f + p.y / p.z * Focal, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
