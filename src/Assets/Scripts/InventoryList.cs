/*
 * Draws the resource table with immediate-mode GUI each frame: a header row, then one row per
 * economy inventory entry with name, supply, a log-scaled supply bar and a change column, and
 * finally a population line. When the selected tool carries a structure, the rows show that
 * structure's build cost, consumption and production. Build cost is red when supply falls short.
 * Otherwise the change column shows the economy's demand for each resource.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


namespace Ld31 {
	public class InventoryList : Root {
		



		Texture2D barTexture;
		public InventoryList () {
		}


		void Start () {
			barTexture = Game.ColorTex(new Color(222f, 222f, 222f), 100, 10);
		}
		
		void Update () {
		}



#region GUI
		void OnGUI() {
			// Columns are chained left to right with 8 px gaps: label at 48, value at 176, change
			// at 248, cost at 292.
			int labelCol = 48;
			int labelColWidth = 120;

			int valCol = labelCol + labelColWidth + 8;
			int valColWidth = 64;

			int diffCol = valCol + valColWidth + 8;
			int diffColWidth = 36;

			int costCol = diffCol + diffColWidth + 8;
			int costColWidth = 196;

			int demandCol = costCol + costColWidth + 8;
			int demandColWidth = 36;

			int rowHeight = 24;
			// Rows advance by 16 px while labels are 24 px tall, so label rects overlap and rows
			// sit tightly.
			int rowSpacing = 16;

			
			int rowTop = 64;

			GUI.skin = Game.Config.Skin;

			GUI.Label(new Rect(labelCol, rowTop, labelColWidth, rowHeight), string.Empty);
			GUI.Label(new Rect(valCol, rowTop, labelColWidth, rowHeight), "Supply");
			GUI.Label(new Rect(diffCol + 8, rowTop, labelColWidth, rowHeight), "Change");
			
			rowTop += rowSpacing + 4;



			// Each key must exist in Inventory.Items of the structure's resource sets, because the
			// lookups below index them directly.
			foreach(KeyValuePair<string, int> kvp in Game.Economy.Inventory) {
				if(new string[] {"Wood", "Stone", "Steel"}.Contains(kvp.Key) && kvp.Value > 0) {
					// Bar width is 8 times the natural log of supply, so 1 gives 0 px and 100
					// gives about 37 px. The Value > 0 test avoids the log of zero, and keys
					// outside the four groups get no bar.
					GUI.Box(new Rect(valCol, rowTop + 4, Mathf.Log(kvp.Value) * 8, 14), string.Empty);
				}
				if(new string[] {"Grain", "Meat", "Fish"}.Contains(kvp.Key) && kvp.Value > 0) {
					GUI.Box(new Rect(valCol, rowTop + 4, Mathf.Log(kvp.Value) * 8, 14), string.Empty);
				}
				if(new string[] {"Manual", "Skilled", "Specialized"}.Contains(kvp.Key) && kvp.Value > 0) {
					GUI.Box(new Rect(valCol, rowTop + 4, Mathf.Log(kvp.Value) * 8, 14), string.Empty);
				}
				if(new string[] {"Tools", "Toys", "Jewels"}.Contains(kvp.Key) && kvp.Value > 0) {
					GUI.Box(new Rect(valCol, rowTop + 4, Mathf.Log(kvp.Value) * 8, 14), string.Empty);
				}

				GUI.Label(new Rect(labelCol, rowTop, labelColWidth, rowHeight), kvp.Key);
				GUI.Label(new Rect(valCol, rowTop, valColWidth, rowHeight), string.Empty + kvp.Value);

				if(Game.Ui.Toolbar.Selected != null && Game.Ui.Toolbar.Selected.Structure != null) {
					// The cost is tan when supply covers it and red when it does not; for example,
					// with 3 wood in stock and a cost of 5, the label shows red "-5 to Build".
					if(Game.Ui.Toolbar.Selected.Structure.BuildRessources.Items[kvp.Key] > 0) {
						if(kvp.Value < Game.Ui.Toolbar.Selected.Structure.BuildRessources.Items[kvp.Key]) {
							GUI.Label(new Rect(costCol, rowTop, costColWidth, rowHeight), "<color=#e6420f>-" + Game.Ui.Toolbar.Selected.Structure.BuildRessources.Items[kvp.Key]  + "</color> to Build");
						} else {
							GUI.Label(new Rect(costCol, rowTop, costColWidth, rowHeight), "<color=#d5b47b>-" + Game.Ui.Toolbar.Selected.Structure.BuildRessources.Items[kvp.Key] + "</color> to Build");
						}						
					}

					if(Game.Ui.Toolbar.Selected.Structure.ConsumedRessources.Items[kvp.Key] > 0) {
						GUI.Label(new Rect(diffCol, rowTop, diffColWidth, rowHeight), "<color=#d5b47b>-" + Game.Ui.Toolbar.Selected.Structure.ConsumedRessources.Items[kvp.Key] + "</color>");
					}
					// Drawn after consumption in the same rect, so a resource that is both
					// consumed and produced shows the two labels on top of each other.
					if(Game.Ui.Toolbar.Selected.Structure.ProducedRessources.Items[kvp.Key] > 0) {
						GUI.Label(new Rect(diffCol, rowTop, diffColWidth, rowHeight), "<color=#7bd5bf>+" + Game.Ui.Toolbar.Selected.Structure.ProducedRessources.Items[kvp.Key] + "</color>");
					}
				} else {
					// Zero demand shows nothing. A negative value shows tan, or red when supply is
					// also zero. A positive value shows green with a leading plus.
					int d = Game.Economy.GetDemand(kvp.Key);

					if(d < 0 && kvp.Value == 0) {
						GUI.Label(new Rect(diffCol + 8, rowTop, diffColWidth, rowHeight), "<color=#e6420f>" + d + "</color>");
					} else if(d == 0) {
						GUI.Label(new Rect(diffCol + 8, rowTop, diffColWidth, rowHeight), string.Empty);
					} else if(d < 0) {
						GUI.Label(new Rect(diffCol + 8, rowTop, diffColWidth, rowHeight), "<color=#d5b47b>" + d + "</color>");
					} else {
						GUI.Label(new Rect(diffCol + 8, rowTop, diffColWidth, rowHeight), "<color=#7bd5bf>+" + d + "</color>");
					}


				}



				rowTop += rowSpacing;
			}

			// Leaves an extra row gap before the population line.
			rowTop += rowSpacing;

			GUI.Label(new Rect(labelCol, rowTop, labelColWidth, rowHeight), "Population: ");
			GUI.Label(new Rect(valCol, rowTop, valColWidth, rowHeight), string.Empty + Game.Economy.Population);


		}
#endregion
	}
}
