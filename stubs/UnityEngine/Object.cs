// Stand-in for the Unity engine (UnityEngine): objects, components, their messages and the frame
// loop that the Unity player runs. Only what src/ and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;

        public static implicit operator bool(Object obj) {
            return obj != null && !obj.destroyed;
        }

        /// <summary>
        /// Copies a GameObject with all its components and their field values; references into the
        /// original point into the copy. A copy of an inactive object starts inactive.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object {
            // Only a GameObject can be copied here; Unity also takes a component and copies its
            // object, names the copy with "(Clone)" and copies children, which this stub does not.
            var _source = original as GameObject;
            var _copy = new GameObject(_source.name);
            _copy.SetActive(false);
            _copy.tag = _source.tag;
            var _map = new Dictionary<object, object> { { _source, _copy } };
            foreach (var _component in _source.components) {
                var _new = _component is Transform ? _copy.transform : (Component)Activator.CreateInstance(_component.GetType());
                _new.gameObject = _copy;
                if (_new != _copy.transform) {
                    _copy.components.Add(_new);
                }
                _map[_component] = _new;
            }
            foreach (var _component in _source.components) {
                for (var _type = _component.GetType(); _type != typeof(Component); _type = _type.BaseType) {
                    foreach (var _field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        var _value = _field.GetValue(_component);
                        _field.SetValue(_map[_component], _value != null && _map.TryGetValue(_value, out var _mapped) ? _mapped : _value);
                    }
                }
            }
            _copy.SetActive(_source.active);
            return _copy as T;
        }

        /// <summary>
        /// Takes effect at once, and a component passed here is only flagged, not removed; Unity
        /// destroys after the current Update loop and removes the component.
        /// </summary>
        public static void Destroy(Object obj) {
            obj.destroyed = true;
            if (obj is GameObject _object) {
                GameObject.all.Remove(_object);
                Physics.Drop(_object);
                _object.components.ForEach(c => c.destroyed = true);
            }
        }
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string name, tag;
        public Transform transform;

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Awake and OnEnable run at once when the object is already active.</summary>
        public T AddComponent<T>() where T : Component, new() {
            var _component = new T { gameObject = this };
            components.Add(_component);
            if (activeInHierarchy) {
                _component.Enable();
            }
            return _component;
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Activation sends Awake the first time, then OnEnable; deactivation drops the
        /// object's contacts without a message.</summary>
        public void SetActive(bool value) {
            if (active == value) {
                return;
            }
            active = value;
            // No OnDisable is sent on deactivation, and activation does not enable child objects'
            // components, unlike Unity.
            if (!value) {
                Physics.Drop(this);
            } else if (activeInHierarchy) {
                components.ToList().ForEach(c => c.Enable());
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            // An undefined tag gives an empty array here, unlike Unity, which throws.
            return all.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal void Send(string message, object argument) {
            components.ToList().ForEach(c => c.Send(message, argument));
        }
    }

    public class Component : Object {
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) {
            return gameObject.tag == tag;
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        internal void Enable() {
            if (!awoken) {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        /// <summary>Calls a message method by name, private or public, as Unity does.</summary>
        internal void Send(string message, params object[] arguments) {
            var _key = (GetType(), message);
            if (!messages.TryGetValue(_key, out var _method)) {
                messages[_key] = _method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            _method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public class Transform : Component {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal Transform parent;

        public Vector3 forward => rotation * Vector3.forward;

        public void SetParent(Transform parent) {
            this.parent = parent;
        }

        public void LookAt(Transform target) {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition) {
            var _direction = worldPosition - position;
            double _flat = Math.Sqrt(_direction.x * _direction.x + _direction.z * _direction.z);
            rotation = Quaternion.Euler((float)(Math.Atan2(-_direction.y, _flat) * 180 / Math.PI), (float)(Math.Atan2(_direction.x, _direction.z) * 180 / Math.PI), 0);
        }
    }

    public class MonoBehaviour : Component {
        public static void print(object message) {
            Debug.Log(message);
        }

        /// <summary>Runs the routine up to its first yield; the frame loop goes on with it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var _coroutine = new Coroutine { routine = routine };
            // Unity stops a behaviour's coroutines when its object is deactivated or destroyed;
            // here they go on.
            PlayerLoop.coroutines.Add(_coroutine);
            _coroutine.Step(0);
            return _coroutine;
        }

        public void StopCoroutine(Coroutine routine) {
            PlayerLoop.coroutines.Remove(routine);
        }
    }

    public class Coroutine {
        internal IEnumerator routine;
        private float wait;

        internal void Step(float deltaTime) {
            wait -= deltaTime;
            if (wait > 0.0001f) {
                return;
            }
            if (!routine.MoveNext()) {
                PlayerLoop.coroutines.Remove(this);
                return;
            }
            wait = routine.Current is WaitForSeconds _seconds ? _seconds.seconds : 0;
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute {
    }

    /// <summary>
    /// The host's part of the Unity player: Step runs one frame, Clear unloads the scene.
    /// </summary>
    public static class PlayerLoop {
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Physics, then Start (once) and Update of each active component, then
        /// coroutines.</summary>
        public static void Step() {
            // Physics steps once per frame with the frame's time, where Unity runs fixed steps on
            // their own timer.
            Physics.Step(Time.deltaTime);
            foreach (var _object in GameObject.all.ToList()) {
                foreach (var _component in _object.components.ToList()) {
                    if (!_object.activeInHierarchy || _component.destroyed) {
                        continue;
                    }
                    if (!_component.started) {
                        _component.started = true;
                        _component.Send("Start");
                    }
                    _component.Send("Update");
                }
            }
            foreach (var _coroutine in coroutines.ToList()) {
                if (coroutines.Contains(_coroutine)) {
                    _coroutine.Step(Time.deltaTime);
                }
            }
            Input.wasHeld = Input.mouseHeld;
        }

        public static void Clear() {
            GameObject.all.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
        }
    }
}
