// A plain stand-in for the Unity engine, which is not on these machines: only the members that
// src/ calls, plus the engine's own part (objects, messages, coroutines, frames) that example/ and
// tests/ drive. Quaternion and matrix maths are handed on to System.Numerics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public class GameObject
	{
		public static List<GameObject> all = new List<GameObject> ();
		public readonly Transform transform = new Transform ();
		readonly List<Component> components = new List<Component> ();

		public GameObject () => all.Add (this);

		public T AddComponent<T> () where T : Component, new ()
		{
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		// Calls the named message on each component; an IEnumerator result starts as a coroutine.
		public void SendMessage (string name)
		{
			foreach (var c in components.ToArray ())
				if (c.GetType ().GetMethod (name, Type.EmptyTypes)?.Invoke (c, null) is IEnumerator e)
					((MonoBehaviour)c).StartCoroutine (e);
		}

		public static void Broadcast (string name) => all.ToList ().ForEach (g => g.SendMessage (name));

		public static void Frame ()
		{
			Time.time += Time.deltaTime;
			Broadcast ("Update");
			MonoBehaviour.Resume ();
			Broadcast ("OnGUI");
		}
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	public class MonoBehaviour : Component
	{
		static List<(IEnumerator routine, float until)> waiting = new List<(IEnumerator, float)> ();

		public static void print (object message) => Console.WriteLine (message);

		public void StartCoroutine (IEnumerator routine) => Step (routine);

		static void Step (IEnumerator routine)
		{
			if (routine.MoveNext ())
				waiting.Add ((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		// Steps each coroutine whose wait is over; one started meanwhile waits for the next frame.
		internal static void Resume ()
		{
			var now = waiting.ToArray ();
			waiting.Clear ();
			foreach (var w in now)
				if (Time.time >= w.until)
					Step (w.routine);
				else
					waiting.Add (w);
		}
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public class Transform
	{
		public Quaternion rotation = new Quaternion (N.Quaternion.Identity);
		public Vector3 localScale = new Vector3 (1, 1, 1);
	}

	public class Light : Component
	{
		public float intensity;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Material
	{
		readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4> ();
		public Vector4 GetVector (string name) => vectors.GetValueOrDefault (name);
		public void SetVector (string name, Vector4 value) => vectors [name] = value;
	}

	public class Texture2D
	{
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Screen
	{
		public static int width, height;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches [index];
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();
		/// <summary>
		/// The value here is below 1. Unity's Random.value can also return 1.0.
		/// </summary>
		public static float value => (float)random.NextDouble ();
	}

	public static class Mathf
	{
		public const float Rad2Deg = 180 / MathF.PI;
		public static float Atan2 (float y, float x) => MathF.Atan2 (y, x);
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
		public static float MoveTowards (float current, float target, float maxDelta) =>
			Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) => (this.x, this.y) = (x, y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
	}

	public struct Quaternion
	{
		public N.Quaternion q;
		public Quaternion (N.Quaternion q) => this.q = q;
		// Turns about Z, then X, then Y, in degrees.
		public static Quaternion Euler (Vector3 e) =>
			new Quaternion (N.Quaternion.CreateFromYawPitchRoll (e.y / Mathf.Rad2Deg, e.x / Mathf.Rad2Deg, e.z / Mathf.Rad2Deg));
		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (a.q * b.q);
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) =>
			new Quaternion (N.Quaternion.Slerp (a.q, b.q, Math.Clamp (t, 0, 1)));
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
		public bool Contains (Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Matrix4x4
	{
		public N.Matrix4x4 m;
	}

	// Stands in for the renderer: keeps the rect and matrix of the last draw.
	public static class GUI
	{
		public static Matrix4x4 matrix = new Matrix4x4 { m = N.Matrix4x4.Identity };
		public static Rect lastRect;
		public static Matrix4x4 lastMatrix;

		public static void DrawTexture (Rect position, Texture2D image) =>
			(lastRect, lastMatrix) = (position, matrix);
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint) =>
			GUI.matrix.m *= N.Matrix4x4.CreateRotationZ (angle / Mathf.Rad2Deg, new N.Vector3 (pivotPoint.x, pivotPoint.y, 0));
	}
}
