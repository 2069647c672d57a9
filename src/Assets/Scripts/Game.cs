/*
 * Central hub whose public fields point at the map, config, UI, controls, camera, economy, clock,
 * audio and title screen; Root subclasses reach every subsystem through it. Start sets the cursor
 * image.
 */
using UnityEngine;

namespace Ld31 {
	[RequireComponent(typeof(Config))]
	public class Game : Root {
		public MapGenerator Map;
		public Config Config;
		public Interface Ui;
		public Controls Controls;
		public Camera View;
		public Economy Economy;
		public Clock Clock;
		public AudioEngine Audio;
		public TitleScreen TitleScreen;

		public Game () {
		}

		void Start () {
			Cursor.SetCursor(Game.Config.CursorTexture, new Vector2(0,0), CursorMode.Auto);

		}

		void OnGui() {

		}

		/// <summary>
		/// Returns a width by height texture filled with one color; Apply uploads the pixels before
		/// it is returned.
		/// </summary>
		public static Texture2D ColorTex(Color color, int width, int height) {
			Texture2D texture = new Texture2D(width, height);
			Color[] fillColorArray = new Color[width * height];
			
			for(int i = 0; i < fillColorArray.Length; i++)
			{
				fillColorArray[i] = color;
			}
			
			texture.SetPixels(fillColorArray);
			texture.Apply();
			return texture;
		}
	}
}
