/*
 * Draws a fog overlay over the map: a quad the size of the map whose texture has one texel per
 * cell, reddish and opaque where no structure's range reaches and transparent where a cell is in
 * range. Start builds the quad and an all-black texture. UpdateTextureWorker repaints the texture
 * from each cell's InRange flag whenever MapGenerator raises OnBuild or OnRemove. OnEnable and
 * OnDisable subscribe and unsubscribe that handler. Update shows the overlay only while a building
 * tool is selected.
 */
using UnityEngine;

namespace Ld31 {
	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	public class Fog : Root {
		public Fog () {
		}

		/// <summary>
		/// Width by Height texels, one per map cell, attached to the first shared material of this
		/// object's renderer.
		/// </summary>
		private Texture2D _texture;
		MeshRenderer renderer;

		/// <summary>
		/// Runs after Root.Awake, so the Game field is already set when Config is read here.
		/// </summary>
		void Start () {
			BuildMesh(Game.Config.Width, Game.Config.Height);
			BuildTexture ();
			renderer = GetComponent<MeshRenderer>();
		}

		void OnEnable() {
			MapGenerator.OnBuild += UpdateTextureWorker;
			MapGenerator.OnRemove += UpdateTextureWorker;
		}
		
		void OnDisable() {
			MapGenerator.OnBuild -= UpdateTextureWorker;		
			MapGenerator.OnRemove -= UpdateTextureWorker;		
		}

		void Update() {
			if (Game.Ui.Toolbar.Selected != null && Game.Ui.Toolbar.Selected.Type == ToolType.BUILDING) {
				renderer.enabled = true;
			} else {
				renderer.enabled = false;
			}

		}

		/// <summary>
		/// Ignores both arguments and repaints every texel from the current InRange flags, so it
		/// must run after MapGenerator has updated them; MapGenerator marks or recalculates range
		/// before raising either event.
		/// </summary>
		public void UpdateTextureWorker(object caller, System.EventArgs e) {

			int yMin = 0;
			int yMax = Game.Config.Height;
			int xMin = 0;
			int xMax = Game.Config.Width;

			byte a = 255;

			Color32[] grid = new Color32[Game.Config.Height * Game.Config.Width];


			for (int y = yMin; y < yMax; y++) {
				for (int x = xMin; x < xMax; x++) {
					a = 255;
					if(Game.Map._Data[x,y].InRange) {
						a = 0;
					}

					// Row-major, with row 0 at the bottom to match the quad's uv origin; for
					// example, with Width 4 the cell (1,2) lands at index 9.
					grid[y * Game.Config.Width + x] = new Color32(220, 40, 0, a);
				}
			}
			
			_texture.SetPixels32(grid);
			_texture.Apply();


		}

		public void BuildTexture() {
			int texWidth = Game.Config.Width;
			int texHeight = Game.Config.Height;
			
			_texture = new Texture2D(texWidth, texHeight);
			_texture.filterMode = FilterMode.Point;
	
			Color32[] grid = new Color32[Game.Config.Height * Game.Config.Width];
			
			for (int i = 0; i < grid.Length; i++)
			{
				// Starts fully opaque until the first build or removal event repaints it.
				grid[i] = new Color32(0, 0, 0, 255);
			}

			
			_texture.SetPixels32(grid);
			_texture.Apply();
			
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			
			// This writes to the shared material, so every renderer that uses that material shows
			// this texture.
			meshRenderer.sharedMaterials[0].mainTexture = _texture;
			
			Debug.Log("FogOfWar Done");
		}
		
		/// <summary>
		/// Quad from (0,0) to (width,height), one world unit per map cell, with normals along +z;
		/// the same mesh is also handed to the MeshCollider.
		/// </summary>
		void BuildMesh(int width, int height)
		{
			Vector3[] fogCoords = new Vector3[] {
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
			
			mesh.vertices = fogCoords;
			mesh.triangles = triangles;
			mesh.normals = normals;
			mesh.uv = uv;
			
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			MeshCollider meshCollider = GetComponent<MeshCollider>();
			
			meshFilter.mesh = mesh;
			meshCollider.sharedMesh = mesh;
			
			Debug.Log("Done Mesh");
		}
	}
}
