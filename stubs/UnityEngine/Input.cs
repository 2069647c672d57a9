// Stands in for the Unity engine, which cannot run here: input, time, 2D physics, the application and the log,
// with only the members that the game and its start call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { Space, Return, Escape, LeftShift, RightShift, Mouse0, Mouse1 }

	// The host sets the mouse and the keys held between frames; Down and Up answer for the current frame.
	public static class Input {
		public static Vector3 mousePosition;
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		public static void Set(KeyCode key, bool down) {
			if (down)
				held.Add(key);
			else
				held.Remove(key);
		}

		internal static void Next() { before = new HashSet<KeyCode>(held); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	// Game time advances by a fixed step each frame.
	public static class Time {
		public static int frameCount;
		public static float time;
		public static float deltaTime = 1 / 60f;
	}

	public static class Application {
		public static int loadedLevel;

		// The scene is built again at the end of the frame.
		public static void LoadLevel(int index) { Engine.reload = true; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) {}
	}

	public static class LayerMask {
		public static int NameToLayer(string layerName) { return layerName == "Structures" ? 8 : -1; }
	}

	public class Collider2D : Behaviour {}

	public class BoxCollider2D : Collider2D {
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		// The nearest box on an active object of a layer in the mask that holds the point where the ray crosses its plane.
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) {
			var hit = new RaycastHit2D();
			foreach (var gameObject in Engine.Objects.Where(o => (layerMask & 1 << o.layer) != 0))
				foreach (var box in gameObject.components.OfType<BoxCollider2D>()) {
					var p = gameObject.transform.position;
					float t = (p.z - ray.origin.z) / ray.direction.z;
					var at = ray.origin + ray.direction * t;
					if (t >= 0 && t <= distance && Math.Abs(at.x - p.x - box.offset.x) <= box.size.x / 2 && Math.Abs(at.y - p.y - box.offset.y) <= box.size.y / 2) {
						distance = t;
						hit.collider = box;
					}
				}
			return hit;
		}
	}
}
