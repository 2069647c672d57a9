/*
 * Turns mouse input over the world into map actions each frame, but only while the pointer is not
 * over the toolbar. With a building tool a trigger places the selected prefab at the pointer cell,
 * or raises OnBlocked if the toolbar reports the spot blocked. A removal tool removes the
 * structure under the pointer. With no tool, drags select units, triggers collect in-range
 * power-ups, and plain clicks select.
 */
using UnityEngine;

namespace Ld31 {
	public class Interface : Root {

		public Toolbar Toolbar;
		public Zeiger Zeiger;
		public EntitySelection Selection;

		public Interface () {
		}

		/// <summary>
		/// Tells a drag release apart from a click, so the end of a box selection is not also
		/// handled as a single-click selection.
		/// </summary>
		bool dragged;
		Vector3 dragStart;
		/// <summary>
		/// Set by MapGenerator.AddStructure on the first non-silent placement.
		/// </summary>
		public bool firstBuildingPlaced = false;

		public static event System.EventHandler OnBlocked;

		void Start () {
		}

		void Update () {
			if (Game.Ui.Toolbar.IsMouseOnGUI()) {

			} else {
				OnWorld();
			}
		}
		
		void OnWorld() {
			if (Game.Ui.Toolbar.Selected != null) {
				if (Game.Ui.Toolbar.Selected.Type == ToolType.BUILDING) {

					if (!Game.Ui.Toolbar.IsBlocked() && Game.Controls.GetTrigger()) {
						Game.Map.AddStructure(Zeiger.x, Zeiger.y, Toolbar.Selected.Prefab);
					} else {
						if((Game.Controls.GetTrigger()) && OnBlocked != null) {
							OnBlocked(this, System.EventArgs.Empty);
						}
					}
				}

				if (Game.Ui.Toolbar.Selected.Type == ToolType.REMOVAL) {
					if (Game.Controls.GetTrigger()) {
						Game.Map.RemoveStructure(Zeiger.x, Zeiger.y);
					}
				}

			} else {
				// DRAG
				if(Game.Controls.GetDown()) {
					// A fresh press clears the drag flag and records the anchor corner for the box
					// selection.
					dragged = false;
					dragStart = Input.mousePosition;
				}

				if(Game.Controls.GetDrag()) {
					dragged = true;
					Selection.Try(Game.View, dragStart, Input.mousePosition);
				}

				// POWERUP COLLECT
				if(Game.Controls.GetTrigger() 
				   && Game.Map.IsColliding(Zeiger.x, Zeiger.y) 
				   && Game.Map._Data[Zeiger.x, Zeiger.y].InRange
				   && Game.Map._Data[Zeiger.x, Zeiger.y].Structure.Type == StructureType.PowerUp) {
					// Reached only after IsColliding confirmed an on-map cell holding a structure,
					// so && short-circuiting keeps the _Data index and the Structure access valid.
					Game.Map._Data[Zeiger.x, Zeiger.y].Structure.Collect();
				}


				// CLICK
				if(Game.Controls.GetTrigger() && !dragged) {
					Selection.Try(Game.View, Input.mousePosition);
				}
			}
		}
	}
}
