// A stand-in for the Unity engine, not the engine: vectors, maths, time, input and logging, written from what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0f, 0f);
		public static Vector2 right => new Vector2(1f, 0f);
		/// <summary>
		/// Any index but 0 gives y here, while Unity throws.
		/// </summary>
		public float this[int i] => i == 0 ? this.x : this.y;
		public float SqrMagnitude() => this.x * this.x + this.y * this.y;
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({this.x:0.#}, {this.y:0.#})";
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Floor(float f) => MathF.Floor(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public static class Time {
		public static float timeScale = 1f, time, unscaledTime;
		public static int frameCount;
		/// <summary>
		/// A fixed 0.02 s times timeScale, unlike Unity, where deltaTime is the measured frame
		/// time.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Random {
		static System.Random source = new System.Random();
		public static int Range(int min, int max) => source.Next(min, max);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
	}

	// Fed by the host once a frame: the horizontal axis and the buttons held.
	public static class Input {
		static float horizontal;
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		public static void Feed(float axis, params string[] buttons) {
			horizontal = axis;
			before = held;
			held = new HashSet<string>(buttons);
		}
		public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0f;
		public static bool GetButton(string buttonName) => held.Contains(buttonName);
		public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
	}

	public class HideInInspector : Attribute { }
}
