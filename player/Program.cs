// The start: builds the scene (Scene.Build) and runs Unity's frame loop on the user's input, a command a line.
// An optional seed on the command line makes the run repeatable.
using System;
using System.Linq;
using UnityEngine;
using Ld31;

public static class Program {
	public static void Main(string[] args) {
		UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
		Engine.Load(Scene.Build);
		// One frame before any input runs each Start, Update and OnGUI once, so a first show or
		// gui already sees the opening screen.
		Run("frames 1");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Run(line);
	}

	// Each command but show runs one frame after it (click: one held, one released).
	public static void Run(string line) {
		// Extra spaces give no empty words, and a blank line returns without running a frame.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0]) {
		case "cell":
			// The centre of cell (x, y) in pixels: with the camera at (10, 10), orthographicSize
			// 10 and a screen 720 pixels high, cell 10 10 lands at (658, 378).
			var cell = Camera.main.WorldToScreenPoint(new Vector3(int.Parse(words[1]) + 0.5f, int.Parse(words[2]) + 0.5f, 0));
			Input.mousePosition = new Vector3(cell.x, cell.y, 0);
			break;
		case "mouse":
			Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
			break;
		case "press":
		case "release":
			// Key names ignore case, so mouse0 is Mouse0; an unknown name throws.
			Input.Set(Enum.Parse<KeyCode>(words[1], true), words[0] == "press");
			break;
		case "click":
			// One frame sees the key go down and the next sees it come up, which is when GUI
			// buttons act; the return skips a third frame.
			Run("press " + words[1]);
			Run("release " + words[1]);
			return;
		case "gui":
			string text = string.Join(" ", words.Skip(1));
			// Only the controls drawn in the last frame's OnGUI are searched, and the first match
			// by label or tooltip wins.
			var control = GUI.drawn.FirstOrDefault(c => c.text == text || c.tooltip == text);
			if (control == null) {
				Console.WriteLine("No control \"" + text + "\" on the screen.");
				return;
			}
			// GUI rects count y from the top and the mouse from the bottom: a rect at y 10 that is
			// 20 high gives mouse y 720 - 10 - 10 = 700.
			Input.mousePosition = new Vector3(control.rect.x + control.rect.width / 2, Screen.height - control.rect.y - control.rect.height / 2, 0);
			Run("click mouse0");
			return;
		case "frames":
			// A count of zero or less runs nothing, and a quit ends the count early.
			for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--)
				Engine.Frame();
			return;
		case "show":
			Show();
			return;
		default:
			Console.WriteLine("Unknown command: " + line);
			return;
		}
		Engine.Frame();
	}

	static void Show() {
		Console.WriteLine("== frame " + Time.frameCount + ", cursor " + Cursor.texture?.name + ", mouse " + Input.mousePosition);
		foreach (var c in GUI.drawn)
			Console.WriteLine(c.kind + " [" + c.rect.x + ", " + c.rect.y + ", " + c.rect.width + " x " + c.rect.height + "]"
				+ (c.color.r < 1 ? " dimmed" : "") + " \"" + c.text + "\"" + (c.tooltip != "" ? " tooltip \"" + c.tooltip + "\"" : ""));
		foreach (var gameObject in Engine.Objects) {
			var sprite = gameObject.GetComponent<SpriteRenderer>();
			if (sprite != null && sprite.enabled)
				Console.WriteLine("Sprite " + gameObject.name + ": " + sprite.sprite?.name + " at " + gameObject.transform.position + (sprite.color.r < 1 ? " grey" : ""));
			var mesh = gameObject.GetComponent<MeshRenderer>();
			if (mesh != null && mesh.enabled)
				Console.WriteLine("Mesh " + gameObject.name + " at " + gameObject.transform.position + ": " + gameObject.GetComponent<MeshFilter>().mesh?.vertices.Length + " vertices, texture "
					+ mesh.sharedMaterials[0].mainTexture?.width + " x " + mesh.sharedMaterials[0].mainTexture?.height);
		}
		var selection = GameObject.Find("UI").GetComponent<EntitySelection>();
		// Templates and objects removed at the end of a frame are not in Engine.Objects, so they
		// drop out of the list.
		Console.WriteLine("Selected: " + string.Join(", ", selection.Cast<GameObject>().Where(Engine.Objects.Contains).Select(o => o.name + " at " + o.transform.position)));
	}
}
