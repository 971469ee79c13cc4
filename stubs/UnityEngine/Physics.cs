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
                    var a = _boxes[i];
                    var b = _boxes[j];
                    if (a.gameObject != b.gameObject && (a.attachedRigidbody || b.attachedRigidbody) && Overlap(a, b)) {
                        _now.Add((a, b));
                    }
                }
            }
            var _began = _now.Except(touching).ToList();
            var _ended = touching.Except(_now).Where(p => p.Item1.isTrigger || p.Item2.isTrigger).ToList();
            touching = _now;

            foreach (var (a, b) in _began) {
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) {
                    continue;
                }
                if (a.isTrigger || b.isTrigger) {
                    a.gameObject.Send("OnTriggerEnter", b);
                    b.gameObject.Send("OnTriggerEnter", a);
                } else {
                    a.gameObject.Send("OnCollisionEnter", new Collision { rigidbody = b.attachedRigidbody });
                    b.gameObject.Send("OnCollisionEnter", new Collision { rigidbody = a.attachedRigidbody });
                }
            }
            foreach (var (a, b) in _ended) {
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) {
                    a.gameObject.Send("OnTriggerExit", b);
                    b.gameObject.Send("OnTriggerExit", a);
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
