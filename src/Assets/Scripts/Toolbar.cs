/*
 * Draws the bottom tool strip and game menu with immediate-mode GUI, and decides whether the cell
 * under the cursor can take the selected structure. Selection lives in each Tool's IsSelected
 * flag. DrawToolbar clears the others whenever one is selected, Selected finds it, and Update
 * raises OnSelect when it changes. IsBlocked chains bounds, range, soil, cost and
 * neighbour-crowding checks on the cursor cell from Game.Ui.Zeiger. GetTooltip runs similar checks
 * in order to name the reason. Until the first building is placed, only tools marked IsFirst are
 * clickable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Ld31
{
	public class Toolbar : Root
	{
		public Tool[] Tools;
		public bool HasSupplies;

		/// <summary>
		/// A working copy of the inspector array, made in Awake and used for drawing and selection.
		/// </summary>
		List<Tool> tools = new List<Tool>();

		protected override void Awake()
		{
			base.Awake();
			tools = new List<Tool>(Tools);
		}

		void Start()
		{
			// Clears any selection left set in the inspector, so the game starts with no tool
			// chosen.
			Deselect(this, EventArgs.Empty);
		}
		
		Tool previousSelected;

		Rect bounds;
		
		public int IconResolution = 34;
		public int IconPadding = 4;


		/// <summary>
		/// Returns the first tool whose IsSelected is set, or null when the list is empty or
		/// nothing is selected.
		/// </summary>
		public Tool Selected
		{
			get
			{
				if(tools.Count==0)
					return null;

				return tools.Find((Tool tool) => tool.IsSelected);
			}
		}

		/// <summary>
		/// Places the strip two icon heights above the bottom of the screen.
		/// </summary>
		public int Y
		{
			get { return Screen.height - IconResolution * 2; }
		}

		/// <summary>
		/// The left edge that centres the strip. For example, 10 tools with 34 + 4 pixels each
		/// gives 380 / 2 = 190, so X is Screen.width / 2 - 190.
		/// </summary>
		public int X
		{
			get
			{	return Screen.width / 2 - (IconResolution + IconPadding) * tools.Count / 2;		}
		}


		/// <summary>
		/// The static Controls.OnCancel event deselects the current tool. The handler is removed in
		/// OnDisable so the static event does not keep a disabled toolbar subscribed.
		/// </summary>
		void OnEnable()
		{
			Controls.OnCancel += Deselect;
		}

		void OnDisable()
		{
			Controls.OnCancel -= Deselect;
		}

		void Update()
		{

			if(Game.Ui.Toolbar.Selected!=null && Game.Ui.Toolbar.Selected.Structure!=null)
			{
				HasSupplies = HasBuildingSupplies(Selected);
			}
			else
			{
				HasSupplies = false;
			}


			// Raises OnSelect once per change of selection, including a change to nothing.
			if(Selected!=previousSelected && OnSelect!=null)
				OnSelect(this, EventArgs.Empty);

			previousSelected = Selected;
		}

		/// <summary>
		/// Returns false for a tool without a Structure. Otherwise every build cost item must be in
		/// stock, so an empty cost list gives true.
		/// </summary>
		public bool HasBuildingSupplies(Tool tool)
		{	
			if(tool.Structure==null)
				return false;

			foreach(var item in tool.Structure.BuildRessources.Items)
				if(Game.Economy.Inventory[item.Key] < item.Value)
					return false;

			return true;
		}

		/// <summary>
		/// Expects a selected tool with a Structure, because CanBuildHere reads its SoilType.
		/// Returns true at the first failing check.
		/// </summary>
		public bool IsBlocked()
		{
			int x = Game.Ui.Zeiger.x;
			int y = Game.Ui.Zeiger.y;
			int count = 0;

			// The whole 3x3 footprint around the cursor must lie on the map.
			if(!Game.Map.IsOnMap(x - 1, y - 1) || !Game.Map.IsOnMap(x + 1, y + 1))
				return true;

			// The range check applies only after the first building; the first one may go anywhere
			// that is otherwise valid.
			if(Game.Ui.firstBuildingPlaced && !Game.Map._Data[x, y].InRange)
				return true;

			if(!CanBuildHere())
				return true;


			if(!HasBuildingSupplies(Selected))
				return true;

			// Counts the occupied cells among the eight neighbours of the cursor cell.
			if(Game.Map.IsColliding(x - 1, y - 1))	count++;
			if(Game.Map.IsColliding(x - 0, y - 1))	count++;
			if(Game.Map.IsColliding(x + 1, y - 1))	count++;

			if(Game.Map.IsColliding(x - 1, y - 0))	count++;
			if(Game.Map.IsColliding(x + 1, y - 0))	count++;

			if(Game.Map.IsColliding(x - 1, y + 1))	count++;
			if(Game.Map.IsColliding(x - 0, y + 1))	count++;
			if(Game.Map.IsColliding(x + 1, y + 1))	count++;


			// For example, 6 occupied neighbours block placement, while 5 still allow it.
			if(count>5)
				return true;

			// Each of these four patterns blocks placement when one full side of the ring around
			// the cursor is occupied, together with the cell just beyond its middle.
			if(Game.Map.IsColliding(x - 1, y - 1) 
			   && Game.Map.IsColliding(x - 0, y - 1) 
			   && Game.Map.IsColliding(x - 0, y - 2) 
			   && Game.Map.IsColliding(x + 1, y - 1))
				return true;

			if(Game.Map.IsColliding(x - 1, y + 1) 
			   && Game.Map.IsColliding(x - 0, y + 1) 
			   && Game.Map.IsColliding(x - 0, y + 2) 
			   && Game.Map.IsColliding(x + 1, y + 1))
				return true;

			if(Game.Map.IsColliding(x - 2, y - 0) 
			   && Game.Map.IsColliding(x - 1, y - 0) 
			   && Game.Map.IsColliding(x - 1, y - 1) 
			   && Game.Map.IsColliding(x - 1, y + 1))
				return true;

			if(Game.Map.IsColliding(x + 2, y - 0) 
			   && Game.Map.IsColliding(x + 1, y - 0) 
			   && Game.Map.IsColliding(x + 1, y - 1) 
			   && Game.Map.IsColliding(x + 1, y + 1))
				return true;

			return false;
		}

		/// <summary>
		/// A structure with soil Any may be built on any cell except the six resource soils. Any
		/// other soil type must exactly match the cell's Soil value.
		/// </summary>
		public bool CanBuildHere()
		{
			if(!Game.Map.IsOnMap(Game.Ui.Zeiger.x, Game.Ui.Zeiger.y))
				return false;
			
			switch(Game.Ui.Toolbar.Selected.Structure.SoilType)
			{
			case SoilType.Any:
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)SoilType.Dirt)
					return false;
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)SoilType.Iron)
					return false;
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)SoilType.Wood)
					return false;
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)SoilType.Grass)
					return false;
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)SoilType.Water)
					return false;
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)SoilType.Stone)
					return false;
				return true;
				
			default:
				if(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil==(int)Game.Ui.Toolbar.Selected.Structure.SoilType)
					return true;
				break;
			}
			
			return false;
		}

		void OnGUI()
		{
			GUI.skin = Game.Config.Skin;

			DrawGameMenu();

			DrawToolbar();

			DrawTooltip();
		}

		public bool IsMouseOnGUI()
		{
			// The rectangle reaches 266 pixels left of the strip so that it also covers the
			// Restart, Quit and Help buttons.
			bounds = new Rect(X - 266, Y - 8, (IconResolution + IconPadding) * Tools.Length + 270, IconResolution + 16);

			// Input.mousePosition counts y from the bottom, and GUI rectangles count from the top,
			// so y is flipped before the test.
			var mouse = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0);
			return bounds.Contains(mouse);
		}

		void Deselect(object caller, EventArgs e)
		{
			if(Selected!=null)
				Selected.IsSelected = false;
		}

		void DrawGameMenu()
		{
			if(GUI.Button(new Rect(X - 160 - 2, Y, 128, IconResolution), "Restart"))
			{
				// Restarts the game by reloading the current scene.
				Application.LoadLevel(Application.loadedLevel);
			}

			if(GUI.Button(new Rect(X - 254 - 4, Y, 96, IconResolution), "Quit"))
			{
				Application.Quit();
			}

			if(GUI.Button(new Rect(X - 350 - 4, Y, 96, IconResolution), "Help"))
			{
				// Deselects first so the help text is not read while a build tool is still active.
				Deselect(this, EventArgs.Empty);
				Game.TitleScreen.ShowMessage(Game.TitleScreen.HelpText);
			}
		}

		/// <summary>
		/// Before the first building is placed, only IsFirst tools get a clickable toggle, and the
		/// rest are drawn as dimmed labels. Afterwards every tool is clickable, but building tools
		/// without supplies are dimmed. The GUIContent tooltip carries the tool's name into
		/// GUI.tooltip for GetTooltip.
		/// </summary>
		void DrawToolbar()
		{
			int index = 0;
			foreach(var tool in tools)
			{
				if(Game.Ui.firstBuildingPlaced)
				{
					if(tool.Type == ToolType.REMOVAL || HasBuildingSupplies(tool))
						GUI.color = new Color32(255, 255, 255, 255);
					else
						GUI.color = new Color32(50, 50, 50, 255);

					tool.IsSelected = GUI.Toggle(new Rect(X + index * IconResolution + index * IconPadding, Y, IconResolution, IconResolution), tool.IsSelected, new GUIContent(string.Empty, tool.toolbarIconTexture, tool.Name));
				}
				else if (tool.IsFirst)
				{
					GUI.color = new Color32(255, 255, 255, 255);
	
					tool.IsSelected = GUI.Toggle(new Rect(X + index * IconResolution + index * IconPadding, Y, IconResolution, IconResolution), tool.IsSelected, new GUIContent(string.Empty, tool.toolbarIconTexture, tool.Name));
				}
				else
				{
					GUI.color = new Color32(50, 50, 50, 255);

					GUI.Label(new Rect(X + index * IconResolution + index * IconPadding, Y, IconResolution, IconResolution), new GUIContent(string.Empty, tool.toolbarIconTexture, tool.Name));
				}

				if(tool.IsSelected)
				{
					// Keeps the selection exclusive. A later tool chosen in the same pass clears
					// the earlier one.
					foreach(var el in tools)
						if(el!=tool)
							el.IsSelected = false;
				}

				index++;
				
				// Resets the tint so that later GUI drawing is not dimmed.
				GUI.color = new Color32(255, 255, 255, 255);
			}
		}

		void DrawTooltip()
		{
			if(IsMouseOnGUI())
			{
				GUI.Label(new Rect(X, Y - IconResolution, 500, 32), "> " + GetTooltip());
			}
			
			// The smaller skin stays set until the next OnGUI sets Skin again at its start.
			GUI.skin = Game.Config.SkinSmall;
			GUI.TextArea(new Rect(X, Y - IconResolution * 3, 500, 64), string.Empty + GetNote());
		}

		string GetNote()
		{
			if(Selected!=null)
				return Selected.Note;

			return string.Empty;
		}

		/// <summary>
		/// Expects the cursor cell to hold a structure; it is called only after IsColliding
		/// succeeds. Power-ups report whether they are in range. Other structures report active
		/// state, and mines also report their remaining MineralValue.
		/// </summary>
		string GetSpecialInfo()
		{
			string text = string.Empty;
			var data = Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y];
			if(data.Structure.Type==StructureType.PowerUp)
			{
				if(data.InRange)
					text += ": Investigate?";
				else
					text += ": Too far to investigate.";

				return text;
			}

			if(data.Structure.IsActive)
				text += ": <color=#7bd5bf>ACTIVE</color>";
			else
				text += ": <color=#858f93>INACTIVE</color>";
			
			if(data.Structure.Type==StructureType.Mine)
				text += ", " + data.MineralValue + " units left";
			
			return text;
		}

		/// <summary>
		/// Checks are made in order: pointer over the GUI, then a selected tool on a map cell, then
		/// a description of the cell. The building checks name a specific reason, and IsBlocked
		/// comes last to catch the crowding rules.
		/// </summary>
		public string GetTooltip()
		{
			if(IsMouseOnGUI())
				return "Select <color=#d5b47b>" + GUI.tooltip + "</color>";

			if(Game.Ui.Toolbar.Selected!=null && Game.Map.IsOnMap(Game.Ui.Zeiger.x, Game.Ui.Zeiger.y))
			{
				switch(Game.Ui.Toolbar.Selected.Type)
				{
				case ToolType.BUILDING:
					if(Game.Ui.firstBuildingPlaced && !Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].InRange)
						return "Out of Range.";
					else if(Game.Map.IsColliding(Game.Ui.Zeiger.x, Game.Ui.Zeiger.y))
						return "Blocked.";
					else if(!HasSupplies)
						return "Insufficient ressources to build.";
					else if(!CanBuildHere())
						return "Cannot build here. Need <color=#d5b47b>" + Game.Ui.Toolbar.Selected.Structure.SoilType + "</color>";
					else if(IsBlocked())
						return "Blocked by other Buildings.";
					else
						return "Build <color=#d5b47b>" + Game.Ui.Toolbar.Selected.Name + "</color>";

				case ToolType.REMOVAL:
					if(!Game.Map.IsColliding(Game.Ui.Zeiger.x, Game.Ui.Zeiger.y))
						return "Nothing to Remove at " + Game.Ui.Zeiger.x + ", " + Game.Ui.Zeiger.y + ".";
					else
						return "Remove <color=#d5b47b>" + Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Structure.Name + "</color>.";
				
				default:
					return "-Unknown ToolType-";
				}
			}

			if(Game.Map.IsOnMap(Game.Ui.Zeiger.x, Game.Ui.Zeiger.y))
			{
				if(Game.Map.IsColliding(Game.Ui.Zeiger.x, Game.Ui.Zeiger.y))
				{
					return "<color=#d5b47b>" + Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Structure.Name + "</color>" + GetSpecialInfo();
				}

				// These are the same six soils that CanBuildHere refuses for Any. They are
				// labelled as resources, and every other soil is labelled as terrain.
				if(new int[] {(int)SoilType.Grass, (int)SoilType.Water, (int)SoilType.Dirt, 
					                         (int)SoilType.Iron, (int)SoilType.Stone, (int)SoilType.Wood}.Contains(Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil))
					return "Ressource: <color=#d5b47b>" + (SoilType)Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil + "</color>.";

				else
					return "Terrain: <color=#858f93>" + (SoilType)Game.Map._Data[Game.Ui.Zeiger.x, Game.Ui.Zeiger.y].Soil + "</color>.";
			}

			return "Out of bounds.";
		}



		/// <summary>
		/// Static event raised by Update whenever the selected tool changes.
		/// </summary>
		public static event EventHandler OnSelect;
	}
}
