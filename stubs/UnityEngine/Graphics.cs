// Stands in for the Unity engine, which cannot run here: textures, meshes, sprites, the camera, sound and the
// immediate GUI, with only the members that the game and its start call. Nothing is rendered or played: the GUI
// records what it draws in a frame, so that the host can show it, and sounds and animations print a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum FilterMode { Point }
	public enum CursorMode { Auto }

	public class Texture : Object {
		public int width, height;
	}

	// Keeps its pixels, row by row from the bottom.
	public class Texture2D : Texture {
		readonly Color[] pixels;
		public FilterMode filterMode;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors) { colors.CopyTo(pixels, 0); }
		public void SetPixels32(Color32[] colors) { SetPixels(colors.Select(c => (Color)c).ToArray()); }

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			var colors = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
				Array.Copy(pixels, (y + row) * width + x, colors, row * blockWidth, blockWidth);
			return colors;
		}

		public void Apply() {}
	}

	public class Sprite : Object {}
	public class Material : Object { public Texture mainTexture; }
	public class GUISkin : Object {}
	public class TextAsset : Object {}
	public class AudioClip : Object {}

	public class Mesh : Object {
		public Vector3[] vertices, normals;
		public int[] triangles;
		public Vector2[] uv;
	}

	public class MeshFilter : Component { public Mesh mesh; }
	public class MeshCollider : Component { public Mesh sharedMesh; }

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials;
	}

	public class MeshRenderer : Renderer {}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Animator : Behaviour {
		public void Play(string stateName) { Debug.Log(gameObject.name + " plays animation " + stateName); }
	}

	public class AudioSource : Behaviour {
		public void PlayOneShot(AudioClip clip) { Debug.Log("Sound: " + clip.name); }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Cursor {
		public static Texture2D texture;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
	}

	// Orthographic: it shows orthographicSize world units above and below its position.
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			var c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1));
		}
	}

	public class GUIContent {
		public string text, tooltip;
		public Texture image;
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
	}

	// Records each control of the frame (rect in GUI coordinates, y from the top). A button is pressed, and a toggle
	// flips, when the left button is released inside it; tooltip is that of the control under the mouse.
	public static class GUI {
		public class Control {
			public string kind, text, tooltip;
			public Rect rect;
			public Color color;
		}

		public static GUISkin skin;
		public static Color color = Color.white;
		public static string tooltip = string.Empty;
		public static List<Control> drawn = new List<Control>();

		internal static void Begin() {
			drawn = new List<Control>();
			tooltip = string.Empty;
		}

		static bool Draw(string kind, Rect rect, string text, string tip = "") {
			drawn.Add(new Control { kind = kind, rect = rect, text = text, tooltip = tip, color = color });
			bool over = rect.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
			if (over && tip != "")
				tooltip = tip;
			return over && Input.GetMouseButtonUp(0);
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, image.name); }
		public static void Label(Rect position, GUIContent content) { Draw("Label", position, content.text, content.tooltip); }
		public static void Box(Rect position, string text) { Draw("Box", position, text); }
		public static bool Button(Rect position, string text) { return Draw("Button", position, text); }
		public static string TextArea(Rect position, string text) { Draw("TextArea", position, text); return text; }

		public static bool Toggle(Rect position, bool value, GUIContent content) {
			return Draw(value ? "Toggle (on)" : "Toggle", position, content.text, content.tooltip) != value;
		}
	}
}
