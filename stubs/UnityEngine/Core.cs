// A plain stand-in for the Unity engine: vectors, layers, time and input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int index]
        {
            // Indices other than 0 and 1 all mean z here; Unity's Vector3 throws
            // IndexOutOfRangeException outside 0 to 2.
            get => index == 0 ? x : index == 1 ? y : z;
            set { if (index == 0) x = value; else if (index == 1) y = value; else z = value; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct LayerMask
    {
        private int mask;

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { mask = mask };
    }

    public enum Space { Self }

    public enum KeyCode { R }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        // Every frame is one fixed step.
        public static float deltaTime => 0.02f;
    }

    public static class Input
    {
        private static Dictionary<string, float> held = new(), last = new();

        // For the start: the names held from the next frame on, an axis with its value; all others are released.
        public static void SetHeld(Dictionary<string, float> names) => held = names;

        internal static void EndFrame() => last = held;

        /// <summary>
        /// Any name is accepted here, unheld giving 0 or false; Unity throws an ArgumentException
        /// for an axis or button not set up in its Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => held.GetValueOrDefault(axisName);
        public static bool GetButton(string buttonName) => held.ContainsKey(buttonName);
        public static bool GetButtonDown(string buttonName) => held.ContainsKey(buttonName) && !last.ContainsKey(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.ContainsKey(buttonName) && last.ContainsKey(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    }
}
