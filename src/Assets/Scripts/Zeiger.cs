/*
 * Moves a cursor marker to the integer map cell under the mouse each frame. The marker hides while
 * the pointer is over the toolbar and shows the Blocked sprite when IsBlocked refuses the selected
 * structure. It also draws the toolbar's tooltip beside itself. Toolbar reads x and y for all of
 * its cursor checks.
 */
using UnityEngine;

namespace Ld31
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class Zeiger : Root 
	{
		public Sprite Normal;
		public Sprite Blocked;

		SpriteRenderer spriteRenderer;
			
		public int x
		{
			// Truncates the world point under the mouse to a cell, clamped to 0..Width inclusive.
			get {	return Mathf.Clamp((int)(Camera.main.ScreenToWorldPoint(Input.mousePosition).x), 0, Game.Config.Width);		}
		}
		
		public int y
		{
			get {	return Mathf.Clamp((int)(Camera.main.ScreenToWorldPoint(Input.mousePosition).y), 0, Game.Config.Height);		}
		}

		void Start()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		void Update()
		{
			transform.position = new Vector3(x, y, -2);
		
			if(Game.Ui.Toolbar.IsMouseOnGUI())
				spriteRenderer.enabled = false;
			else
				spriteRenderer.enabled = true;


			// The Structure null check comes before IsBlocked, which needs a structure to read
			// soil and cost from.
			if(Game.Ui.Toolbar.Selected!=null && Game.Ui.Toolbar.Selected.Structure!=null && Game.Ui.Toolbar.IsBlocked())
			{
				spriteRenderer.sprite = Blocked;
			}
			else
			{
				spriteRenderer.sprite = Normal;
			}
		}


		void OnGUI()
		{
			if(!Game.Ui.Toolbar.IsMouseOnGUI())
			{
				GUI.skin = Game.Config.Skin;
				// GUI y runs top-down, so the screen y is flipped and the label is lifted 36
				// pixels above the cursor.
				var xy = Camera.main.WorldToScreenPoint(new Vector3(x, y, -3));
				
				GUI.Label(new Rect(xy.x, Screen.height - xy.y - 36, 500, 24), Game.Ui.Toolbar.GetTooltip());
			}
		}
	}
}
