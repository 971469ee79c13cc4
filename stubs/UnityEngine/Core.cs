// Stand-in for the Unity engine (UnityEngine): time, input, screen, camera, random numbers, saved
// values and the log. Only what src/ and the host call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        /// <summary>A fixed frame time, so runs repeat.</summary>
        public static float deltaTime => 1f / 60;
    }

    /// <summary>The host sets the mouse before it steps a frame.</summary>
    public static class Input {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool wasHeld;

        public static bool GetMouseButton(int button) {
            return mouseHeld;
        }

        public static bool GetMouseButtonUp(int button) {
            return wasHeld && !mouseHeld;
        }
    }

    public static class Screen {
        public static int width, height;
    }

    /// <summary>An orthographic camera; screen points are pixels from the bottom left, and z is the
    /// distance along the camera's forward.</summary>
    public class Camera : Component {
        public static Camera main;
        public float orthographicSize;

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            float _height = orthographicSize * 2;
            var _local = new Vector3((position.x / Screen.width - 0.5f) * _height * Screen.width / Screen.height, (position.y / Screen.height - 0.5f) * _height, position.z);
            return transform.position + transform.rotation * _local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            var _local = transform.rotation.inverse * (position - transform.position);
            float _height = orthographicSize * 2;
            return new Vector3((_local.x / (_height * Screen.width / Screen.height) + 0.5f) * Screen.width, (_local.y / _height + 0.5f) * Screen.height, _local.z);
        }
    }

    public static class Random {
        private static System.Random random = new System.Random(1);

        public static float Range(float minInclusive, float maxInclusive) {
            return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    /// <summary>Kept in a small file beside the program, written on every SetInt.</summary>
    public static class PlayerPrefs {
        private static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        private static Dictionary<string, int> Read() {
            return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        }

        public static int GetInt(string key, int defaultValue) {
            return Read().TryGetValue(key, out var _value) ? _value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            var _values = Read();
            _values[key] = value;
            File.WriteAllLines(path, _values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message) {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args) {
            Console.WriteLine("Error: " + string.Format(format, args));
        }
    }
}
