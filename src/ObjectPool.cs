using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a fixed set of inactive prefab copies per named pool and hands out disabled ones instead
/// of creating new objects each time.
/// </summary>
public class ObjectPool : MonoBehaviour {
    [SerializeField]
    private List<Pool> pools;
    /// <summary>
    /// Filled in Awake from the serialized list, keyed by pool name; a duplicate name makes
    /// Dictionary.Add throw and stops the remaining pools from being set up.
    /// </summary>
    public Dictionary<string, Pool> staticPool;

    public static ObjectPool Instance;

    [System.Serializable]
    public class Pool {
        [SerializeField]
        public string name;

        [SerializeField]
        public int size;

        [SerializeField]
        public GameObject prefab;

        // Lists with objects.
        private List<GameObject> objects;

        ////////////////////////////////////////////////////////////////
        //////////////////////////// Methods ///////////////////////////
        ////////////////////////////////////////////////////////////////

        ///<summary>Initializes lists by instantiating objects and moving
        /// them to their corresponding lists.</summary>
        public void Init() {
            objects = new List<GameObject>(size);
            // Each pool gets its own parent object so its copies are grouped under one node in the
            // hierarchy.
            var parent = new GameObject($"Pool [{name}]");

            for (int i = 0; i < size; i++) {
                var _obj = Object.Instantiate(prefab);
                _obj.SetActive(false);
                _obj.transform.SetParent(parent.transform);
                objects.Add(_obj);
            }
        }    

        ///<summary>Gets next available object in the list.</summary>
        public GameObject GetNextObject() {
            // For less memory usage, it has been changed to loop trough the list of objects,
            // instead of creating new list with only disabled objects.

            for (int i = 0; i < objects.Count; i++) {
                // An object counts as free only while inactive in the hierarchy, so callers return
                // it by calling SetActive(false), not through the pool.
                if (!objects[i].activeInHierarchy) {
                    return objects[i];
                }
            }

            // If there is no objects in the pool, expands the pool.
            Debug.LogWarning("There is no objects in the pool! Expanding the pool!");
            // Overflow copies get no parent and stay in the list for good, so the pool only grows.
            var _object = Object.Instantiate(prefab);
            objects.Add(_object);
            return _object;
        }
    }

    private void Awake() {
        // A second instance destroys its own object, but the rest of Awake still runs and builds
        // its pools.
        if (Instance) {
            Destroy(gameObject);
        } else {
            Instance = this;
        }

        staticPool = new Dictionary<string, Pool>(pools.Count);

        // Gets a pool and adds to pool at a time.
        for (int i = 0; i < pools.Count; i++) {
            pools[i].Init();
            staticPool.Add(pools[i].name, pools[i]);
        }
    }

    ///<summary>Makes object without any position.</summary>
    public GameObject Instantiate(string poolName, bool active = true) {
        return Instantiate(poolName, Vector3.zero, Quaternion.identity, active);
    }

    ///<summary>Makes object with specific position.</summary>
    public GameObject Instantiate(string poolName, Vector3 position, bool active = true) {
        return Instantiate(poolName, position, Quaternion.identity, active);
    }

    ///<summary>Makes object with specific position and rotation.</summary>
    public GameObject Instantiate(string poolName, Vector3 position, Quaternion rotation, bool active = true) {
        // An unknown name gives null, so callers that use the result straight away will throw.
        if (!staticPool.ContainsKey(poolName)) {
            Debug.LogErrorFormat("The pool with name {0} does not exist!", poolName);
            return null;
        }

        var _object = staticPool[poolName].GetNextObject();
        _object.transform.position = position;
        _object.transform.rotation = rotation;
        // Position and rotation are set before activation, so OnEnable already sees the new
        // placement.
        _object.SetActive(active);
        return _object;
    }
}
