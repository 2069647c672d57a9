/*
 * Checks the single rules that the jobs rest on, starting from the same scene. These rules are the
 * tooltip text for each case, why building is refused, when a structure turns inactive or
 * exhausted, how demand and population are counted, and the two random helpers. Tooltip(cell)
 * hovers the cell with a cell command and reads Toolbar.GetTooltip, so each assert names the exact
 * text shown.
 */
using System.Linq;
using UnityEngine;
using Ld31;
using Xunit;

// The rules and branches that the jobs rest on.
public class Rules : Play {
	[Fact]
	public void BuildingIsBlockedOutOfRangeOnWrongSoilShortOfSuppliesAndCrowded() {
		var camp = Campsite;
		Build("Campsite", camp);
		// Free searches within 3 of x + 12, so the cell found lies at least 9 cells east, past the
		// reach of 8 that the jobs show.
		Assert.Equal("Out of Range.", Tooltip(Free(Any, camp.x + 12, camp.y, 3).Value));
		Assert.Equal("Blocked.", Tooltip(camp));
		// Free skips cells within 2 of any structure, so next is a buildable cell near the
		// campsite.
		var next = Free(Any, camp.x, camp.y, 6).Value;
		Assert.Equal("Build <color=#d5b47b>Campsite</color>", Tooltip(next));
		Run("gui Farm");
		// The Farm needs Dirt, which no Any-soil cell is.
		Assert.Equal("Cannot build here. Need <color=#d5b47b>Dirt</color>", Tooltip(next));
		Run("gui Campsite");
		this["Wood"] = 0;
		Assert.Equal("Insufficient ressources to build.", Tooltip(next));
		// With no wood, a click places nothing and plays the Blocked sound.
		Run("click mouse0");
		Assert.Null(At(next).Structure);
		Assert.Contains("Sound: Blocked", Output.ToString());
		this["Wood"] = 30;
		// Four ruins placed next to next make it crowded, though the cell itself stays free, and
		// the Zeiger shows its blocked sprite.
		foreach (var (x, y) in new[] { (-1, -1), (0, -1), (0, -2), (1, -1) })
			Game.Map.AddStructure(next.x + x, next.y + y, Game.Map.PowerUpRuinsTemplate, true);
		Assert.Equal("Blocked by other Buildings.", Tooltip(next));
		Assert.Equal("Zeiger blocked", Game.Ui.Zeiger.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void TooltipsNameWhatIsUnderTheMouse() {
		var campsite = GUI.drawn.First(c => c.tooltip == "Campsite").rect;
		// GUI rects count y from the top while the mouse counts it from the bottom, so y is
		// flipped to land 5 pixels inside the button.
		Run($"mouse {campsite.x + 5} {Screen.height - campsite.y - 5}");
		Assert.Equal("Select <color=#d5b47b>Campsite</color>", Game.Ui.Toolbar.GetTooltip());
		Run("mouse 1000 400");
		Assert.Equal("Out of bounds.", Game.Ui.Toolbar.GetTooltip());
		Assert.NotEqual("Out of bounds.", Tooltip((0, 0)));
		Assert.Equal("Terrain: <color=#858f93>Moss</color>.", Tooltip(Free(s => s == (int)SoilType.Moss, 128, 100, 120).Value));
		Assert.Equal("Ressource: <color=#d5b47b>Wood</color>.", Tooltip(Free(s => s == (int)SoilType.Wood, 128, 100, 120).Value));
		var powerUp = Game.Map._AllStructures[0];
		// Before anything is built, a power-up only reports that it is too far.
		Assert.Equal("<color=#d5b47b>" + powerUp.Name + "</color>: Too far to investigate.", Tooltip((powerUp.x, powerUp.y)));
		var camp = Campsite;
		Build("Campsite", camp);
		Run("gui Remove");
		Assert.Equal("Remove <color=#d5b47b>Campsite</color>.", Tooltip(camp));
		// With nothing in the cell, the Remove tooltip names the cell instead.
		Assert.Equal("Nothing to Remove at 100, 100.", Tooltip((100, 100)));
	}

	[Fact]
	public void StructureGoesInactiveWhenShort() {
		var cell = Campsite;
		var campsite = Build("Campsite", cell);
		Run("click escape", "frames 130");
		Assert.True(campsite.IsActive);
		// With no grain, the campsite turns inactive, Manual stays at 7 and its sprite is tinted.
		this["Grain"] = 0;
		Run("frames 250");
		Assert.False(campsite.IsActive);
		Assert.Equal(7, this["Manual"]);
		Assert.Equal("<color=#d5b47b>Campsite</color>: <color=#858f93>INACTIVE</color>", Tooltip(cell));
		Assert.True(campsite.GetComponent<SpriteRenderer>().color.r < 1);
	}

	[Fact]
	public void MineRunsOutAndLeavesTheDemand() {
		var camp = Campsite;
		Build("Campsite", camp);
		var wood = Free(s => s == (int)SoilType.Wood, camp.x, camp.y, 6).Value;
		var woodcutter = Build("Woodcutter", wood);
		// With a campsite and a woodcutter, the demand is 3 Wood and 1 Manual, and -1 Grain.
		Assert.Equal((3, 1, -1), (Game.Economy.GetDemand("Wood"), Game.Economy.GetDemand("Manual"), Game.Economy.GetDemand("Grain")));
		// With two units left, one cycle leaves 1, as the tooltip shows, and the next exhausts the
		// woodcutter.
		At(wood).MineralValue = 2;
		Run("click escape", "frames 130");
		Assert.Equal("<color=#d5b47b>Woodcutter</color>: <color=#7bd5bf>ACTIVE</color>, 1 units left", Tooltip(wood));
		Run("frames 120");
		Assert.True(woodcutter.IsExhausted);
		Assert.False(woodcutter.IsActive);
		Assert.Equal("Exhausted", woodcutter.GetComponent<SpriteRenderer>().sprite.name);
		// An exhausted woodcutter no longer adds to the wood demand.
		Assert.Equal(0, Game.Economy.GetDemand("Wood"));
	}

	[Fact]
	public void PopulationIsTheLabourAndItsHighestIsKept() {
		// Population is the sum of the labour. 3 Skilled plus the starting 5 Manual gives 8, and
		// after Manual drops to 0 it is 3 while PopulationMax keeps 8.
		this["Skilled"] = 3;
		Run("frames 1");
		this["Manual"] = 0;
		Run("frames 1");
		Assert.Equal((3, 8), (Game.Economy.Population, Game.Economy.PopulationMax));
	}

	[Fact]
	public void RemovedStructureStopsWorkingOnTheClock() {
		var cell = Campsite;
		Build("Campsite", cell);
		Run("gui Remove", $"cell {cell.x} {cell.y}", "click mouse0", "frames 250");
		// Grain stays at its starting 20, so the removed campsite took no cycle.
		Assert.Equal(20, this["Grain"]);
	}

	[Fact]
	public void FastSampleDrawsByWeight() {
		// Weights 0, 1 and 3 give cumulative sums 0, 1 and 4, and r lies in [0, 4). So r < 0 never
		// holds, index 0 never comes up, and index 2 comes about three times as often as index 1.
		var sample = new FastSample(new float[] { 0, 1, 3 });
		var counts = new int[3];
		for (int i = 0; i < 4000; i++)
			counts[sample.Next()]++;
		Assert.Equal(0, counts[0]);
		Assert.InRange(counts[2] / (float)counts[1], 2.6f, 3.4f);
	}

	[Fact]
	public void RndRangeIncludesBothBounds() {
		// Across 300 draws, RndRange(2, 4) must give each of 2, 3 and 4, with max included.
		Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, 300).Select(_ => RandFuncs.RndRange(2, 4)).Distinct().OrderBy(v => v));
	}
}
