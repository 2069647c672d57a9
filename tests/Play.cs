using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Ld31;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as player/ does (its scene, frame loop and commands), with a fixed seed and the output kept.
public abstract class Play {
	protected readonly StringWriter Output = new StringWriter();
	protected readonly Game Game;

	protected Play() {
		// Sounds and animations are written as lines such as "Sound: Build", which the tests
		// search for.
		Console.SetOut(Output);
		// Seed 7 gives the same map every run, so the cells that Free finds stay the same.
		UnityEngine.Random.InitState(7);
		Engine.Load(Scene.Build);
		Program.Run("frames 1");
		Game = GameObject.Find("Game").GetComponent<Game>();
	}

	protected void Run(params string[] lines) {
		foreach (var line in lines)
			Program.Run(line);
	}

	protected int this[string item] {
		get { return Game.Economy.Inventory[item]; }
		set { Game.Economy.Inventory[item] = value; }
	}

	protected MapData At((int x, int y) cell) { return Game.Map._Data[cell.x, cell.y]; }

	// The fog's alpha over a cell: 0 in range, 1 in the fog.
	protected float Fog((int x, int y) cell) {
		// The fog texture has one pixel per cell.
		return ((Texture2D)GameObject.Find("Fog").GetComponent<MeshRenderer>().sharedMaterials[0].mainTexture).GetPixels(cell.x, cell.y, 1, 1)[0].a;
	}

	protected string Tooltip((int x, int y) cell) {
		Run($"cell {cell.x} {cell.y}");
		return Game.Ui.Toolbar.GetTooltip();
	}

	// Soils that a structure on SoilType.Any may not stand on (Toolbar.CanBuildHere).
	protected static bool Any(int soil) { return !new[] { SoilType.Grass, SoilType.Water, SoilType.Dirt, SoilType.Iron, SoilType.Stone, SoilType.Wood }.Contains((SoilType)soil); }

	// The nearest cell to (x, y), within range, of a fitting soil, with nothing standing within two cells,
	// and in view above the GUI.
	protected (int x, int y)? Free(Func<int, bool> soil, int x, int y, int range) {
		var square = Enumerable.Range(-range, 2 * range + 1);
		// Cells are taken nearest first by the larger of the x and y distances; range 6 scans 13 ×
		// 13 = 169 cells. The bounds are checked before _Data is read.
		foreach (var (cx, cy) in square.SelectMany(dx => square.Select(dy => (x + dx, y + dy))).OrderBy(c => Math.Max(Math.Abs(c.Item1 - x), Math.Abs(c.Item2 - y))))
			if (cx > 2 && cy > 2 && cx < 250 && cy < 200 && soil(Game.Map._Data[cx, cy].Soil)
				&& !Game.Map._AllStructures.Any(s => Math.Abs(s.x - cx) <= 2 && Math.Abs(s.y - cy) <= 2))
				return (cx, cy);
		return null;
	}

	protected Structure Build(string tool, (int x, int y) cell) {
		// The tool is selected only if it is not the selected one already.
		if (Game.Ui.Toolbar.Selected == null || Game.Ui.Toolbar.Selected.Name != tool)
			Run("gui " + tool);
		// One frame after the click lets the structure appear in the map data.
		Run($"cell {cell.x} {cell.y}", "click mouse0", "frames 1");
		return At(cell).Structure;
	}

	/// <summary>
	/// Value throws if no free cell lies within 120 of (128, 100).
	/// </summary>
	protected (int x, int y) Campsite { get { return Free(Any, 128, 100, 120).Value; } }
}
