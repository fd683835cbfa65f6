// Stand-in for the Unity engine: the value types and the math the scripts use.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}
	
	public struct Vector3 {
		public float x, y, z;
		
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		
		internal static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}
	
	public struct Quaternion {
		public float x, y, z, w;
		
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }
		
		/// <summary>
		/// Rotates about z, then x, then y, as the engine does.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) {
			return Axis(new Vector3(0f, 1f, 0f), y) * Axis(new Vector3(1f, 0f, 0f), x) * Axis(new Vector3(0f, 0f, 1f), z);
		}
		
		static Quaternion Axis(Vector3 axis, float degrees) {
			float s = (float)Math.Sin(degrees * Math.PI / 360.0);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(degrees * Math.PI / 360.0));
		}
		
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			                      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			                      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			                      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}
	
	public struct Rect {
		public float x, y, width, height;
		
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		
		public float yMin { get { return y; } }
		public float yMax { get { return y + height; } }
		
		public bool Contains(Vector2 point) {
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
		
		public override string ToString() {
			return "(" + x + ", " + y + ", " + width + ", " + height + ")";
		}
	}
	
	public struct Color {
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}
	
	public static class Mathf {
		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
		
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		
		public static bool Approximately(float a, float b) {
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}
	}
	
	public static class Random {
		static System.Random generator = new System.Random();
		
		/// <summary>
		/// Both ends can be returned.
		/// </summary>
		public static float Range(float min, float max) {
			return min + (float)(generator.NextDouble() * (max - min));
		}
		
		/// <summary>
		/// max itself is never returned.
		/// </summary>
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}
}
