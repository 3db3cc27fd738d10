// Stand-in for the Unity engine's vectors, rotations and maths.
using System;

namespace UnityEngine {
	/// <summary>
	/// Here == compares exactly, unlike Unity's Vector3, which treats nearly equal vectors as
	/// equal.
	/// </summary>
	public record struct Vector3(float x, float y, float z) {
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	public struct Quaternion {
		public static Quaternion identity;
	}

	public static class Mathf {
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Random {
		private static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}
}
