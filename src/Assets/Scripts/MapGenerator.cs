/*
 * Generates and owns the tile map: cell data from layered noise, a textured quad drawn from a tile
 * atlas, and the structures placed on cells. Start must run in order: tiles, mesh, data, texture,
 * power-ups. BuildTexture reads the cell data, and power-up placement needs both data and the
 * AddStructure bookkeeping. AddStructure and RemoveStructure keep _Data, _AllStructures and the
 * InRange flags in step. They then raise OnBuild or OnRemove, which Fog uses to repaint.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Ld31 {
	public class MapGenerator : Root {

		/// <summary>
		/// Indexed [x, y]; each cell holds at most one Structure, and IsColliding treats a non-null
		/// one as occupied.
		/// </summary>
		public MapData[,] _Data;
		private Texture2D _texture;
		private Color[][] _groundTiles;
	   	
		/// <summary>
		/// Used by RecalculateRangeMap to rebuild InRange from scratch after a removal.
		/// </summary>
		public List<Structure> _AllStructures = new List<Structure>();

		public Texture2D _GroundTilesAtlas;
		public GameObject PowerUpRuinsTemplate;
		public GameObject PowerUpCacheTemplate;
		public GameObject PowerUpXTemplate;

		public float[] rareDistribution = new float[8];
		public float[] commonDistribution = new float[8];

		public MapGenerator () {}


		public static event System.EventHandler OnBuild;
		public static event System.EventHandler OnBlocked;
		public static event System.EventHandler OnRemove;

		/// <summary>
		/// BuildTexture reads Game.Map._Data, so _Data has to be assigned before it runs.
		/// </summary>
		void Start () {
			transform.position = new Vector3(0, 0, 0);

			_groundTiles = ChopUpTiles(_GroundTilesAtlas);

			BuildMesh(Game.Config.Width, Game.Config.Height);
			_Data = BuildData(Game.Config.Width, Game.Config.Height);
			BuildTexture();

			SpawnPowerUps();
		}

		void Update() {

		}


		public MapData[,] BuildData(int width, int height) {
			MapData[,] data = new MapData[width, height];

			FastSample rareGen = new FastSample(rareDistribution);
			FastSample commonGen = new FastSample(commonDistribution);


			// Random x offset shifts the noise sample window, so each run draws a different map.
			int seed = Random.Range(0, 20000);

			for (int x = 0; x < Game.Config.Width; x++) {
				for(int y = 0 ; y < Game.Config.Height; y++) {
					data[x,y] = new MapData();

					float macro = SimplexNoise.Noise.Generate((x*0.010f)+seed, y*0.010f);
					float micro = SimplexNoise.Noise.Generate((x*0.07f)+seed, y*0.07f);
					float commo = SimplexNoise.Noise.Generate((x*0.0110f)+seed, y*0.0110f);

					// Worked case: with all three noise values 0, cube is 1.5, double_micro 6 and
					// double_commo 10, so result is 1.5 × 16 = 24, which is above 10 and picks a
					// rare soil offset by 8.
					float cube = (macro + 1) * 1.5f;
					float double_micro = (micro + 1) * 6.0f;
					float double_commo = (commo + 1) * 10.0f;

					float result = cube * (double_micro + double_commo);

					if(result > 10) {
						data[x,y].Soil = rareGen.Next() + 8;

					} else if (result < 5 && double_micro < 2) {
						data[x, y].Soil = (int)SoilType.Water;
					} else if (result < 6 && double_commo > 3 && double_commo < 5) {
						data[x, y].Soil = (int)SoilType.Dirt;
					} else if (result > 5 && double_micro < 3) {
						data[x, y].Soil = (int)SoilType.Grass;
					} else {
						data[x,y].Soil = commonGen.Next();
					}

					// Applied after the main choice, so in very low result areas with mid commo it
					// replaces whatever soil was chosen above.
					if (result < 3 && double_commo > 3 && double_commo < 5) {
						data[x, y].Soil = rareGen.Next() + 5;
					}

					if(data[x,y].Soil == (int)SoilType.Iron) {
						data[x,y].MineralValue = RandFuncs.RndRange(600, 2400);
					}

					if(data[x,y].Soil == (int)SoilType.Wood) {
						data[x,y].MineralValue = RandFuncs.RndRange(50, 200);
					}

					if(data[x,y].Soil == (int)SoilType.Stone) {
						data[x,y].MineralValue = RandFuncs.RndRange(200, 800);
					}

				}
			}

			return data;
		}


		Color[][] ChopUpTiles(Texture2D atlas)
		{
			// The atlas is cut into Resolution-sized squares, row-major from the bottom row, and
			// any remainder is dropped; for example, a 64×32 atlas at Resolution 16 gives 4×2
			// tiles, with tile (1,1) at index 5. That index is the soil id used in BuildTexture.
			int numTilesPerRow = atlas.width  / Game.Config.Resolution;
			int numRows = atlas.height / Game.Config.Resolution;
			
			Color[][] tiles = new Color[numTilesPerRow * numRows][];
			
			for (int y = 0; y < numRows; ++y)
			{
				for (int x = 0; x < numTilesPerRow; ++x)
				{
					tiles[y * numTilesPerRow + x] = 
						atlas.GetPixels(x * Game.Config.Resolution, 
						                y * Game.Config.Resolution, 
						                Game.Config.Resolution, 
						                Game.Config.Resolution);
				}
			}
			
			return tiles;
		}


		/// <summary>
		/// Cells off the map count as free, so callers must check IsOnMap separately before placing
		/// anything.
		/// </summary>
		public bool IsColliding(int x, int y) {
			if(IsOnMap(x,y)) {
				return _Data[x,y].Structure != null;		
			} 
			return false;
		}
		
		// BUILD TEXTURE
		
		public void BuildTexture() {
			int texWidth = Game.Config.Resolution * Game.Config.Width;
			int texHeight = Game.Config.Resolution * Game.Config.Height;
			
			_texture = new Texture2D(texWidth, texHeight);

			for (int y = 0; y < Game.Config.Height; y++)
			{
				for (int x = 0; x < Game.Config.Width; x++)
				{
					
					// Soil ids of zero or below fall back to the Water tile.
					Color[] p = _groundTiles[(int)SoilType.Water];
					int soilId = Game.Map._Data[x, y].Soil;
					if(soilId > 0) {
						p = _groundTiles[soilId];
					}
		            _texture.SetPixels(x * Game.Config.Resolution, y * Game.Config.Resolution, Game.Config.Resolution, Game.Config.Resolution, p);

				}
			}

			
			// Point filtering keeps hard tile edges at any zoom.
			_texture.filterMode = FilterMode.Point;


			_texture.Apply();
			
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			
			meshRenderer.sharedMaterials[0].mainTexture = _texture;
			
			Debug.Log("Done Texture");
		}
		
		// BUILD MESH
		
		void BuildMesh(int width, int height)
		{
			Vector3[] vertices = new Vector3[] {
				new Vector3(0, 0, 0),
				new Vector3(width, 0, 0),
				new Vector3(0, height, 0),
				new Vector3(width, height, 0)
			};
			
			Vector3[] normals = new Vector3[] {
				new Vector3(0, 0, 1),
				new Vector3(0, 0, 1),
				new Vector3(0, 0, 1),
				new Vector3(0, 0, 1)
			};
			
			Vector2[] uv = new Vector2[] {
				new Vector2(0, 0),
				new Vector2(1.0f, 0),
				new Vector2(0, 1.0f),
				new Vector2(1.0f, 1.0f)
			};
				
			int[] triangles = new int[] { 0, 1, 2, 2, 3, 1 };
			
			Mesh mesh = new Mesh();
			
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uv;
			
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			MeshCollider meshCollider = GetComponent<MeshCollider>();
			
			meshFilter.mesh = mesh;
			meshCollider.sharedMesh = mesh;
			
			Debug.Log("Done Mesh");
		}


		public bool IsOnMap(int x, int y) {
			if(x >= 0 && x < Game.Config.Width &&  y >= 0 && y < Game.Config.Height) {
				return true;
			} else {
				return false;
			}
		}


		public void RemoveStructure(int posX, int posY) {

			if(IsColliding(posX, posY)) {
				_AllStructures.Remove(_Data[posX, posY].Structure);
				// The structure is taken out of the list before recalculating, so its range
				// disappears. The event fires after that, so Fog repaints the updated flags, and
				// the cell still holds the structure while handlers run.
				RecalculateRangeMap();

				if(OnRemove != null) {
					OnRemove(_Data[posX, posY].Structure, System.EventArgs.Empty);
				}

				Instantiate(Game.Config.RemoveFX, _Data[posX, posY].Structure.gameObject.transform.position + new Vector3(0, 0, -2), Quaternion.identity);

				Destroy(_Data[posX, posY].Structure.gameObject);
				// Cleared only after the effect spawn and Destroy have read the structure from the
				// cell.
				_Data[posX, posY].Structure = null;

				Debug.Log("Remove " + posX + ", " + posY);
			}
		}

		void MarkInRange(int posX, int posY, int range) {
			// Marks a square of side 2×range+1 clamped to the map, where the clamped upper value
			// acts as an exclusive bound; for example, posX 1, range 2 and Width 10 cover x from 0
			// to 3.
			for(int y = Mathf.Clamp(posY - range, 0, Game.Config.Height); y < Mathf.Clamp(posY + range + 1, 0, Game.Config.Height); y++) {
				for(int x = Mathf.Clamp(posX - range, 0, Game.Config.Width); x < Mathf.Clamp(posX + range + 1, 0, Game.Config.Width); x++) {
					_Data[x,y].InRange = true;
				}
			}

		}

		/// <summary>
		/// Clears every flag, then re-marks around each structure that is not a power-up.
		/// </summary>
		void RecalculateRangeMap() {
			foreach(MapData data in _Data) {
				data.InRange = false;
			}
			foreach(Structure structure in _AllStructures) {
				if(structure.Type != StructureType.PowerUp) {
					MarkInRange(structure.x, structure.y, structure.Range);

				}
			}
		}

		
		/// <summary>
		/// Throws if the prefab has no Structure component, and returns null when the cell is off
		/// the map or occupied. A silent placement skips the first-building flag, range marking,
		/// build effect and OnBuild, but it is still recorded in _AllStructures and the cell.
		/// </summary>
		public	Structure AddStructure(int posX, int posY, GameObject prefab, bool silent = false) {
			Structure protoLoc = prefab.GetComponent<Structure>();
			if(protoLoc == null) {
				throw new System.Exception("AddLocation: Template/Prefab must have a 'Structure' Component." + prefab.name );
				
			}
			
			if(IsOnMap(posX, posY)) {
				if(IsColliding(posX, posY)) {
					Debug.Log("AddLocation: Cannot add "+ protoLoc.Name + " at " + posX + ", " + posY);
					return null;
				} else {
					
					GameObject newObject  = (GameObject)Instantiate(prefab);
					
					Structure newLoc = newObject.GetComponent<Structure>();
					
					if(newLoc == null) {
						Debug.Log("Null " + prefab);
					}
					
					// z of -1 places the structure in front of the map quad at z 0.
					newObject.transform.position = new Vector3(posX, posY, -1);
					
					if(! silent) {
						// FIRST BUILDING
						if(!Game.Ui.firstBuildingPlaced) {
							Game.Ui.firstBuildingPlaced = true;
						}

						// FOW
						MarkInRange(posX, posY, newLoc.Range);

						// FX
						Instantiate(Game.Config.BuildFX, newObject.transform.position + new Vector3(0, 0, -1), Quaternion.identity);


					}

					_AllStructures.Add(newLoc);

					_Data[posX, posY].Structure = newLoc;



					Debug.Log("Location " + newLoc.Name + " spawned at " + newLoc.x + ", " + newLoc.y + " / " + newLoc.GetInstanceID());
					
					// Raised after range marking and registration, so handlers see the new
					// structure and its updated InRange cells.
					if(!silent && OnBuild != null) {
						OnBuild(newLoc, System.EventArgs.Empty);
					}
					
					return newLoc;
				}
			} 
			
			Debug.Log("AddLocation: Out of bounds.");
			return null;
		}

		void SpawnPowerUps() {
			// Three passes of nine random tries each, one per power-up template; cells with any
			// listed soil type are skipped, and occupied cells make AddStructure return null, so
			// each kind gets at most nine.
			for(int i = 0; i < 9; i++) {

				int x = Random.Range(0, Game.Config.Width);
				int y = Random.Range(0, Game.Config.Height);

				if(new int[] { (int)SoilType.Grass, (int)SoilType.Water, (int)SoilType.Dirt, (int)SoilType.Iron, (int)SoilType.Stone, (int)SoilType.Wood }.Contains(_Data[x,y].Soil)) {
					// NO SPAWN WATER & MOUNTAIN & DESERT + RARER
				} else {
					AddStructure(x, y, PowerUpRuinsTemplate, true);
				}


			}


			for(int i = 0; i < 9; i++) {
				
				int x = Random.Range(0, Game.Config.Width);
				int y = Random.Range(0, Game.Config.Height);
				
				if(new int[] { (int)SoilType.Grass, (int)SoilType.Water, (int)SoilType.Dirt, (int)SoilType.Iron, (int)SoilType.Stone, (int)SoilType.Wood }.Contains(_Data[x,y].Soil)) {
					// NO SPAWN WATER & MOUNTAIN & DESERT + RARER
				} else {
					AddStructure(x, y, PowerUpCacheTemplate, true);
				}
				
				
			}

			for(int i = 0; i < 9; i++) {
				
				int x = Random.Range(0, Game.Config.Width);
				int y = Random.Range(0, Game.Config.Height);
				
				if(new int[] { (int)SoilType.Grass, (int)SoilType.Water, (int)SoilType.Dirt, (int)SoilType.Iron, (int)SoilType.Stone, (int)SoilType.Wood }.Contains(_Data[x,y].Soil)) {
					// NO SPAWN WATER & MOUNTAIN & DESERT + RARER
				} else {
					AddStructure(x, y, PowerUpXTemplate, true);
				}
				
				
			}
		}
	}
}
