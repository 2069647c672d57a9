// The start plays Unity's part: Scene.Build makes in code the objects that the game's Unity scene held,
// with the values that the Inspector held. Art and sound are blank placeholders named for what they stand for.
using UnityEngine;
using Ld31;

public static class Scene {
	/// <summary>
	/// Runs from Engine.Load and again after each Application.LoadLevel. Every object starts
	/// inactive through Make, all fields are set while nothing has woken, and the loops at the end
	/// activate the objects, which calls each behaviour's Awake and OnEnable.
	/// </summary>
	public static void Build() {
		var game = Make("Game").AddComponent<Game>();
		var config = game.GetComponent<Config>();
		config.Skin = new GUISkin();
		config.SkinSmall = new GUISkin();
		config.CursorTexture = Blank("Cursor", 16, 16);
		config.ExhaustedStructure = new Sprite { name = "Exhausted" };
		config.ActiveFX = Effect("ActiveFX");
		config.PowerUpFX = Effect("PowerUpFX");
		config.BuildFX = Effect("BuildFX");
		config.RemoveFX = Effect("RemoveFX");
		game.Economy = game.gameObject.AddComponent<Economy>();
		// Economy's Awake turns this into the live inventory, so it must be set before the object
		// is activated.
		game.Economy.StartInventory = new Inventory { Wood = 40, Stone = 10, Grain = 20, Manual = 5 };
		game.Clock = game.gameObject.AddComponent<Clock>();
		game.Controls = game.gameObject.AddComponent<Controls>();
		// AudioEngine requires an AudioSource, which AddComponent adds to the object first.
		game.Audio = game.gameObject.AddComponent<AudioEngine>();
		game.Audio.Text = Clip("Text");
		game.Audio.Select = Clip("Select");
		game.Audio.Blocked = Clip("Blocked");
		game.Audio.Build = Clip("Build");
		game.Audio.Remove = Clip("Remove");
		game.Audio.Collect = Clip("Collect");
		game.Config = config;

		game.View = Make("Main Camera").AddComponent<Camera>();
		// The view spans Height/2 + 22 units above and below its centre at Height/2 - 22: for
		// Height 32 it shows y from -44 to 32, so the top edge is at Height. At z -10 the camera
		// sits in front of the map.
		game.View.orthographicSize = config.Height / 2 + 22;
		game.View.transform.position = new Vector3(config.Width / 2f, config.Height / 2f - 22, -10);

		var mapObject = Make("Map");
		// Show reads the first of these materials for the texture size.
		mapObject.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		mapObject.AddComponent<MeshFilter>();
		mapObject.AddComponent<MeshCollider>();
		game.Map = mapObject.AddComponent<MapGenerator>();
		game.Map._GroundTilesAtlas = Blank("GroundTiles", 4 * config.Resolution, 4 * config.Resolution);
		// Soils 8 to 15, then 0 to 7 (SoilType): mostly Wood, Iron and Stone among the rare, Grass, Dirt and rubble among the common.
		game.Map.rareDistribution = new float[] { 3, 2, 4, 1, 1, 1, 1, 1 };
		game.Map.commonDistribution = new float[] { 0, 3, 1, 3, 3, 2, 2, 1 };
		// The power-up templates need no soil, have range 0 and cost and consume nothing; because
		// Make built them, they stay inactive.
		game.Map.PowerUpRuinsTemplate = Building("Ruin", StructureType.PowerUp, SoilType.Any, 0, new Inventory(), new Inventory(), new Inventory { Wood = 20, Stone = 10, Tools = 3 });
		game.Map.PowerUpCacheTemplate = Building("Cache", StructureType.PowerUp, SoilType.Any, 0, new Inventory(), new Inventory(), new Inventory { Grain = 20, Meat = 10, Manual = 3 });
		game.Map.PowerUpXTemplate = Building("Wreck", StructureType.PowerUp, SoilType.Any, 0, new Inventory(), new Inventory(), new Inventory { Steel = 10, Tools = 5, Jewels = 3 });

		var fog = Make("Fog");
		// At z -3 the fog lies between the camera at -10 and the map at 0.
		fog.transform.position = new Vector3(0, 0, -3);
		fog.AddComponent<Fog>();
		// GetComponent finds a MeshRenderer only if adding Fog brought one, as AddComponent does
		// for each RequireComponent type.
		fog.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		fog.AddComponent<MeshCollider>();

		var ui = Make("UI");
		game.Ui = ui.AddComponent<Interface>();
		game.Ui.Toolbar = ui.AddComponent<Toolbar>();
		game.Ui.Selection = ui.AddComponent<EntitySelection>();
		game.TitleScreen = ui.AddComponent<TitleScreen>();
		game.TitleScreen.TitleGraphic = Blank("Title", 256, 64);
		ui.AddComponent<InventoryList>();
		// Each building tool holds a structure template of its own. Remove has none, so its
		// Structure is null too.
		game.Ui.Toolbar.Tools = new[] {
			Tool("Campsite", ToolType.BUILDING, "The first settlers' camp. Place it near Wood and Dirt.", Building("Campsite", StructureType.House, SoilType.Any, 8,
				new Inventory { Wood = 10 }, new Inventory { Grain = 1 }, new Inventory { Manual = 2 }), true),
			Tool("Hut", ToolType.BUILDING, "Living quarters: settlers for Grain.", Building("Hut", StructureType.House, SoilType.Any, 4,
				new Inventory { Wood = 15, Stone = 5 }, new Inventory { Grain = 2 }, new Inventory { Manual = 2 })),
			Tool("Farm", ToolType.BUILDING, "Grows Grain on Dirt.", Building("Farm", StructureType.Farm, SoilType.Dirt, 3,
				new Inventory { Wood = 10, Manual = 1 }, new Inventory { Manual = 1 }, new Inventory { Grain = 3 })),
			Tool("Woodcutter", ToolType.BUILDING, "Cuts Wood in the forest until it is gone.", Building("Woodcutter", StructureType.Mine, SoilType.Wood, 3,
				new Inventory { Wood = 5, Manual = 1 }, new Inventory { Manual = 1 }, new Inventory { Wood = 3 })),
			Tool("Mine", ToolType.BUILDING, "Digs Stone and Steel out of Iron until it is gone.", Building("Mine", StructureType.Mine, SoilType.Iron, 3,
				new Inventory { Wood = 20, Manual = 2 }, new Inventory { Manual = 1, Grain = 1 }, new Inventory { Stone = 2, Steel = 1 })),
			Tool("Remove", ToolType.REMOVAL, "Removes a structure.", null)
		};

		game.Ui.Zeiger = Make("Zeiger").AddComponent<Zeiger>();
		game.Ui.Zeiger.Normal = new Sprite { name = "Zeiger" };
		game.Ui.Zeiger.Blocked = new Sprite { name = "Zeiger blocked" };

		var cycle = Make("Cycle");
		cycle.AddComponent<Animator>();
		cycle.AddComponent<Cycle>();

		// As a scene loads: every object awakes, the game first; the templates stay inactive, as prefabs.
		foreach(var gameObject in new[] { game.gameObject, game.View.gameObject, mapObject, fog, ui, game.Ui.Zeiger.gameObject, cycle })
			gameObject.SetActive(true);
		// Tool objects are activated last, after the UI that holds the Toolbar, so their Awake and
		// OnEnable come after the Toolbar's.
		foreach(var tool in game.Ui.Toolbar.Tools)
			tool.gameObject.SetActive(true);
	}

	static GameObject Make(string name) {
		var gameObject = new GameObject(name);
		// The GameObject constructor makes an object active. Turning it off at once keeps
		// AddComponent from waking each behaviour as it is added, before its fields are set.
		gameObject.SetActive(false);
		return gameObject;
	}

	static Texture2D Blank(string name, int width, int height) {
		return new Texture2D(width, height) { name = name };
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	static GameObject Effect(string name) {
		var effect = Make(name);
		// The sprite takes the object's name, which is what Show prints for it.
		effect.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
		return effect;
	}

	// A structure template: a sprite, a box over its cell on the layer "Structures", and the structure.
	static GameObject Building(string name, StructureType type, SoilType soil, int range, Inventory build, Inventory consumed, Inventory produced) {
		var template = Effect(name);
		// NameToLayer gives 8 for "Structures" here. Instantiate copies the layer, so built
		// structures answer a raycast whose mask holds bit 8.
		template.layer = LayerMask.NameToLayer("Structures");
		// With size 1 the box covers the cell above and to the right of the position: a structure
		// at (3, 4) is hit from x 3 to 4 and y 4 to 5.
		template.AddComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0.5f);
		var structure = template.AddComponent<Structure>();
		structure.Name = name;
		structure.Type = type;
		structure.SoilType = soil;
		structure.Range = range;
		structure.Interval = 2;
		structure.BuildRessources = build;
		structure.ConsumedRessources = consumed;
		structure.ProducedRessources = produced;
		return template;
	}

	static Tool Tool(string name, ToolType type, string note, GameObject prefab, bool isFirst = false) {
		var tool = Make("Tool " + name).AddComponent<Tool>();
		tool.Name = name;
		tool.Type = type;
		tool.Note = note;
		tool.Prefab = prefab;
		// Remove's null prefab gives a null Structure rather than a lookup on null.
		tool.Structure = prefab == null ? null : prefab.GetComponent<Structure>();
		tool.IsFirst = isFirst;
		tool.toolbarIconTexture = Blank(name, 34, 34);
		return tool;
	}
}
