// Stand-in for the Unity engine (UnityEngine): a plain physics step. Bodies move by their velocity;
// axis-aligned boxes send trigger and collision messages when they begin or end touching. No
// gravity, drag, body rotation or contact response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Rigidbody : Component {
        public float mass = 1;
        public Vector3 velocity;
        internal Vector3 force;

        public Vector3 position => transform.position;

        /// <summary>Changes velocity by force / mass × the step, at the next step.</summary>
        public void AddForce(Vector3 force) {
            this.force = this.force + force;
        }

        public void MovePosition(Vector3 position) {
            // Moves at once; Unity's MovePosition moves the body during the next physics step.
            transform.position = position;
        }
    }

    public class Collider : Component {
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class BoxCollider : Collider {
        public Vector3 center, size;
    }

    public class Collision {
        public Rigidbody rigidbody;
    }

    internal static class Physics {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Drop(GameObject obj) {
            touching.RemoveWhere(p => p.Item1.gameObject == obj || p.Item2.gameObject == obj);
        }

        internal static void Step(float deltaTime) {
            var _active = GameObject.all.Where(o => o.activeInHierarchy).ToList();
            foreach (var _body in _active.SelectMany(o => o.components.OfType<Rigidbody>())) {
                _body.velocity = _body.velocity + _body.force * (deltaTime / _body.mass);
                _body.force = Vector3.zero;
                _body.transform.position = _body.position + _body.velocity * deltaTime;
            }

            var _boxes = _active.SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            var _now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < _boxes.Count; i++) {
                for (int j = i + 1; j < _boxes.Count; j++) {
                    var _first = _boxes[i];
                    var _second = _boxes[j];
                    if (_first.gameObject != _second.gameObject && (_first.attachedRigidbody || _second.attachedRigidbody) && Overlap(_first, _second)) {
                        _now.Add((_first, _second));
                    }
                }
            }
            var _began = _now.Except(touching).ToList();
            // Ended collisions send nothing, unlike Unity, which sends OnCollisionExit.
            var _ended = touching.Except(_now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger).ToList();
            touching = _now;

            foreach (var (_first, _second) in _began) {
                if (!_first.gameObject.activeInHierarchy || !_second.gameObject.activeInHierarchy) {
                    continue;
                }
                if (_first.isTrigger || _second.isTrigger) {
                    _first.gameObject.Send("OnTriggerEnter", _second);
                    _second.gameObject.Send("OnTriggerEnter", _first);
                } else {
                    _first.gameObject.Send("OnCollisionEnter", new Collision { rigidbody = _second.attachedRigidbody });
                    _second.gameObject.Send("OnCollisionEnter", new Collision { rigidbody = _first.attachedRigidbody });
                }
            }
            foreach (var (_first, _second) in _ended) {
                if (_first.gameObject.activeInHierarchy && _second.gameObject.activeInHierarchy) {
                    _first.gameObject.Send("OnTriggerExit", _second);
                    _second.gameObject.Send("OnTriggerExit", _first);
                }
            }
        }

        private static bool Overlap(BoxCollider a, BoxCollider b) {
            var _distance = a.transform.position + a.center - (b.transform.position + b.center);
            var _reach = (a.size + b.size) * 0.5f;
            return System.Math.Abs(_distance.x) < _reach.x && System.Math.Abs(_distance.y) < _reach.y && System.Math.Abs(_distance.z) < _reach.z;
        }
    }
}
