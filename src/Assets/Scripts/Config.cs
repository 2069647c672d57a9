/*
 * Holds the scene settings that other scripts read through Game.Config: map size, GUI skins,
 * effect prefabs, the exhausted-structure sprite and the data text assets. SoilType names the
 * terrain kinds that a map cell's integer Soil value is compared against.
 */
using UnityEngine;

namespace Ld31 {
	public enum SoilType
	{
		/// <summary>
		/// A structure needing Any soil may go on any cell except the six resource soils: Dirt,
		/// Iron, Wood, Grass, Water and Stone.
		/// </summary>
		Any,
		Grass,
		Water,
		Dirt,
		Rubble,
		Pepples,
		Shrubbery,
		Stubble,
		Iron,
		Stone,
		Wood,
		Rocks,
		Ferns,
		Lichen,
		Moss,
		Dust
	}

	
	public class Config : MonoBehaviour 
	{
		public int Beware;

		public int BoundaryThreadThreshold = 200;
		public int TargetFrameRate = 60;

		public TextAsset Structuretypes;
		public TextAsset Structures;
		public TextAsset Tools;

		
		/// <summary>
		/// The cursor clamps cell x to 0..Width inclusive, and cell y to 0..Height in the same way.
		/// </summary>
		public int Width = 255;
		public int Height = 255;

		public GUISkin Skin;
		public GUISkin SkinSmall;

		public GameObject ActiveFX;
		public GameObject PowerUpFX;

		public int PowerUpCount = 8;

		public Sprite ExhaustedStructure;

		public Texture2D CursorTexture;
		public int Resolution = 4;

		public GameObject BuildFX;
		public GameObject RemoveFX;
	}
}
