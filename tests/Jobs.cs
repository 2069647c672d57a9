/*
 * Each fact starts from the scene that Play builds, after it fixes the random seed and runs one
 * frame. It then drives the game only through Program.Run command lines such as gui, cell, mouse,
 * click, press, release and frames. It checks the map, the inventory, the controls recorded in
 * GUI.drawn and the console text kept in Output. Every test shares the engine's static state,
 * which is why Play turns off parallel runs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Ld31;
using Xunit;

// One test a job, played through the start's commands.
public class Jobs : Play {
	[Fact]
	public void MapIsGeneratedWithPowerUpsAndMineralValues() {
		// Right after the start, every entry of _AllStructures must be a power-up, and their names
		// must be exactly the three below.
		var powerUps = Game.Map._AllStructures;
		Assert.NotEmpty(powerUps);
		Assert.All(powerUps, p => Assert.Equal(StructureType.PowerUp, p.Type));
		Assert.Equal(new[] { "Cache", "Ruin", "Wreck" }, powerUps.Select(p => p.Name).Distinct().OrderBy(n => n));
		// Any(soil) is true only for soils outside the six that Play lists, so each power-up must
		// stand on one of the others.
		Assert.All(powerUps, p => Assert.True(Any(At((p.x, p.y)).Soil)));
		foreach (var cell in Game.Map._Data) {
			// Mineral value by soil: Iron 600 to 2400, Stone 200 to 800, Wood 50 to 200, and every
			// other soil exactly 0.
			var (min, max) = cell.Soil == (int)SoilType.Iron ? (600, 2400) : cell.Soil == (int)SoilType.Stone ? (200, 800) : cell.Soil == (int)SoilType.Wood ? (50, 200) : (0, 0);
			Assert.InRange(cell.MineralValue, min, max);
		}
		// Placing the cache template at the map corner (0, 0) must still return a structure.
		Assert.NotNull(Game.Map.AddStructure(0, 0, Game.Map.PowerUpCacheTemplate, true));
	}

	[Fact]
	public void ToolIsSelectedAndCancelled() {
		// One frame after the toolbar button is pressed, the tool is selected and its sound line
		// is in the output.
		Run("gui Campsite", "frames 1");
		Assert.Equal("Campsite", Game.Ui.Toolbar.Selected.Name);
		Assert.Contains("Sound: Select", Output.ToString());
		// Both Escape and a right click clear the selected tool.
		Run("click escape");
		Assert.Null(Game.Ui.Toolbar.Selected);
		Run("gui Campsite", "click mouse1");
		Assert.Null(Game.Ui.Toolbar.Selected);
	}

	[Fact]
	public void FirstBuildingIsPlaced() {
		// Campsite is the nearest free Any-soil cell to (128, 100) within 120 cells, as Play.Free
		// finds it.
		var cell = Campsite;
		var campsite = Build("Campsite", cell);
		Assert.Equal("Campsite", campsite.Name);
		Assert.True(Game.Ui.firstBuildingPlaced);
		Assert.Equal(30, this["Wood"]);
		// The cell 8 away on both axes is in range, while the one 9 away on x alone is not.
		Assert.True(At((cell.x + 8, cell.y - 8)).InRange);
		Assert.False(At((cell.x + 9, cell.y)).InRange);
		Assert.Contains("Sound: Build", Output.ToString());
		var fog = GameObject.Find("Fog").GetComponent<MeshRenderer>();
		Assert.True(fog.enabled);
		// Fog reads the alpha of the cell's pixel in the fog texture: 0 on the campsite, 1 nine
		// cells east of it.
		Assert.Equal((0f, 1f), (Fog(cell), Fog((cell.x + 9, cell.y))));
		// The fog shows while the build tool is still selected, and Escape hides it.
		Run("click escape");
		Assert.False(fog.enabled);
	}

	[Fact]
	public void StructuresProduceAndConsumeOnTheClock() {
		Build("Campsite", Campsite);
		// After 100 frames no grain has gone yet. Later steps 120 frames apart each take 1 Grain
		// and add 2 Manual: from (19, 5) to (18, 7).
		Run("frames 100");
		Assert.Equal(20, this["Grain"]);
		Run("frames 30");
		Assert.Equal((19, 5), (this["Grain"], this["Manual"]));
		Run("frames 120");
		Assert.Equal((18, 7), (this["Grain"], this["Manual"]));
	}

	[Fact]
	public void InventoryPanelShowsSupplyChangeCostAndPopulation() {
		Build("Campsite", Campsite);
		// Collects, in drawn order, the texts of the Label controls recorded in GUI.drawn.
		string[] Labels() { return GUI.drawn.Where(c => c.kind == "Label").Select(c => c.text).ToArray(); }
		// While the tool is still selected, the panel shows its build cost.
		Assert.Contains("<color=#d5b47b>-10</color> to Build", Labels());
		Run("click escape", "frames 1");
		var labels = Labels();
		// A value label is drawn right after its name label, so the next entry holds the count.
		Assert.Equal("30", labels[Array.IndexOf(labels, "Wood") + 1]);
		Assert.Contains("<color=#7bd5bf>+2</color>", labels);
		Assert.Contains("<color=#d5b47b>-1</color>", labels);
		Assert.Equal("5", labels[Array.IndexOf(labels, "Population: ") + 1]);
	}

	[Fact]
	public void StructureIsRemoved() {
		var cell = Campsite;
		var campsite = Build("Campsite", cell);
		// The Remove tool takes the structure in the clicked cell, and the cell falls back out of
		// range and into the fog.
		Run("gui Remove", $"cell {cell.x} {cell.y}", "click mouse0");
		Assert.Null(At(cell).Structure);
		Assert.False(At(cell).InRange);
		Assert.Equal(1f, Fog(cell));
		Assert.DoesNotContain(campsite, Game.Map._AllStructures);
		Assert.DoesNotContain(campsite.gameObject, Engine.Objects);
		Assert.Contains("Sound: Remove", Output.ToString());
	}

	[Fact]
	public void PowerUpInRangeIsCollected() {
		// Picks the first power-up that has a free Any-soil cell within 6 cells, so that a
		// campsite there can reach it.
		var powerUp = Game.Map._AllStructures.First(p => Free(Any, p.x, p.y, 6) != null);
		Build("Campsite", Free(Any, powerUp.x, powerUp.y, 6).Value);
		// Copies the inventory before the click so that the report's amounts can be checked
		// against the difference.
		var before = Game.Economy.Inventory.ToDictionary(i => i.Key, i => i.Value);
		Run("click escape", $"cell {powerUp.x} {powerUp.y}", "click mouse0");
		var after = Game.Economy.Inventory.ToDictionary(i => i.Key, i => i.Value);
		Assert.Null(At((powerUp.x, powerUp.y)).Structure);
		Assert.Contains("Sound: Collect", Output.ToString());
		Run("frames 400");
		var report = GUI.drawn.Select(c => c.text).First(t => t.StartsWith("Report:"));
		Assert.Contains("We have explored the " + powerUp.Name, report);
		// Each "Nx Item" in the report must equal the change in that item, measured across the
		// collecting click.
		foreach (Match found in Regex.Matches(report, @"(\d+)x (\w+)"))
			Assert.Equal(int.Parse(found.Groups[1].Value), after[found.Groups[2].Value] - before[found.Groups[2].Value]);
	}

	[Fact]
	public void StructuresAreSelectedByClickAndDrag() {
		var cell = Campsite;
		var campsite = Build("Campsite", cell).gameObject;
		Run("click escape", $"cell {cell.x} {cell.y}", "click mouse0");
		Assert.Equal(new[] { campsite }, Game.Ui.Selection.Cast<GameObject>());
		// A shift-click on the selected cell empties the selection.
		Run("press leftshift", "click mouse0", "release leftshift");
		Assert.Equal(0, Game.Ui.Selection.Count());
		// Dragging from 3 cells below and left of the campsite to the screen point (1270, 710),
		// near the top right of the 1280 by 720 screen, boxes the campsite in without logging an
		// error.
		Run($"cell {cell.x - 3} {cell.y - 3}", "press mouse0", "mouse 1270 710", "release mouse0");
		Assert.Contains(campsite, Game.Ui.Selection.Cast<GameObject>());
		Assert.DoesNotContain("Error", Output.ToString());
	}

	[Fact]
	public void HelpRestartAndQuit() {
		// Opening Help drops the selected tool, and 30 frames later its text is drawn.
		Run("gui Campsite", "gui Help", "frames 30");
		Assert.Null(Game.Ui.Toolbar.Selected);
		Assert.Contains(GUI.drawn, c => c.text.StartsWith("GETTING STARTED"));
		Run("gui Close", "frames 1");
		Assert.DoesNotContain(GUI.drawn, c => c.text == "Close");
		Build("Campsite", Campsite);
		// Restart loads the level again at the end of the frame, so Game is a new component with
		// the first-building flag cleared.
		Run("gui Restart");
		var restarted = GameObject.Find("Game").GetComponent<Game>();
		Assert.NotSame(Game, restarted);
		Assert.False(restarted.Ui.firstBuildingPlaced);
		Run("gui Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void GameIsOverWhenTheSettlersAreGone() {
		// With no Manual labour, the game-over text is drawn within 100 frames.
		this["Manual"] = 0;
		Run("frames 100");
		Assert.Contains(GUI.drawn, c => c.text.StartsWith("GAME OVER\n\nEveryone is gone. Yet 5 fearless"));
	}

	[Fact]
	public void CyclePlaysItsAnimation() {
		Run("frames 130");
		// The Animator logs each Play call, so this line shows that the object named Cycle played
		// "cycle".
		Assert.Contains("Cycle plays animation cycle", Output.ToString());
	}

	[Fact]
	public void CursorAndZeigerSprites() {
		Assert.Equal("Cursor", Cursor.texture.name);
		var zeiger = Game.Ui.Zeiger.GetComponent<SpriteRenderer>();
		Run("cell 100 100");
		// The Zeiger goes to the hovered cell's indices as world x and y, at z -2.
		Assert.Equal(new Vector3(100, 100, -2), zeiger.transform.position);
		Assert.True(zeiger.enabled);
		Run("gui Campsite");
		// The Zeiger is hidden while a build tool is selected.
		Assert.False(zeiger.enabled);
	}
}
