/*
 * A placed building that pays its build cost when it starts and then works on Game.Clock ticks.
 * Each Interval, Consume checks the shared economy inventory and sets IsActive. Produce adds
 * output only while IsActive holds. Mines also drain the mineral value of their map cell until
 * they are exhausted. Power-ups skip the ticks and are active at once; Collect grants random loot
 * and removes them. OnDestroy cancels the scheduled calls and raises the static OnRemove event.
 */
using System;
using UnityEngine;

namespace Ld31
{
	public enum StructureType
	{
		Mine,
		Farm,
		Workshop,
		Market,
		House,
		PowerUp
	}

	public class Structure : Root 
	{
		public StructureType Type;
		public string Name;
		
		public Inventory BuildRessources;
		public Inventory ConsumedRessources;
		public Inventory ProducedRessources;

		public SoilType SoilType;
		public int Range = 2;
		public float Interval = 1;
		public bool IsActive;
		public bool IsExhausted;


		SpriteRenderer spriteRenderer;

		void Start () 
		{
			// Pays each build cost item out of the economy inventory once, when the object starts.
			foreach(var item in BuildRessources.Items)
				Game.Economy.Inventory[item.Key] -= item.Value;

			if(Type!=StructureType.PowerUp)
			{
				Game.Clock.XInvokeRepeating(this, "Produce", Interval, Interval);
				Game.Clock.XInvokeRepeating(this, "Consume", Interval, Interval);
				Game.Clock.XInvokeRepeating(this, "Inhabitants", Interval, Interval);
				// The ActiveFX effect first spawns after 1 time unit and then every 10, but only
				// while the structure is active.
				Game.Clock.XInvokeRepeating(this, "ActiveFX", 1, 10);
			}
			else
			{
				IsActive = true;
			}

			spriteRenderer = GetComponent<SpriteRenderer>();
		}

		void ActiveFX()
		{
			if(IsActive)
				Instantiate(Game.Config.ActiveFX, gameObject.transform.position + new Vector3(0,0,-2), Quaternion.identity);
		}


		/// <summary>
		/// Tints an inactive structure grey (125 of 255) each frame; an active one is drawn at full
		/// white.
		/// </summary>
		void Update()
		{
			if(IsActive)
				spriteRenderer.color = new Color32(255, 255, 255, 255);
			else
				spriteRenderer.color = new Color32(125, 125, 125, 255);

		}

		void Inhabitants()
		{
			if(Type==StructureType.House)
			{
			}
		}

		/// <summary>
		/// Reads IsActive as last set by Consume, or by Start for power-ups. An exhausted structure
		/// never produces.
		/// </summary>
		void Produce()
		{
			if(IsActive && !IsExhausted)
			{
				foreach(var item in ProducedRessources.Items)
					Game.Economy.Inventory[item.Key] += item.Value;
				
			}
		}

		/// <summary>
		/// Every input is checked before any is taken, so a shortfall in one leaves the inventory
		/// untouched. For example, needing 2 Wood with 1 in stock sets IsActive false and deducts
		/// nothing this tick.
		/// </summary>
		void Consume()
		{
			if(!IsExhausted)
			{
				IsActive = true;
				foreach(var item in ConsumedRessources.Items)
				{
					if(Game.Economy.Inventory[item.Key] < item.Value)
					{
						IsActive = false;
						return;
					}
				}
					
				foreach(var item in ConsumedRessources.Items)
					Game.Economy.Inventory[item.Key] -= item.Value;
					
				// Each successful consume takes one unit from the map cell under the mine. At 0 or
				// below, the mine is marked exhausted and inactive and gets the exhausted sprite.
				// Both Consume and Produce then skip it for good.
				if(Type==StructureType.Mine)
				{
					Game.Map._Data[x, y].MineralValue--;

					if(Game.Map._Data[x, y].MineralValue<=0)
					{
						IsExhausted = true;
						IsActive = false;
						spriteRenderer.sprite = Game.Config.ExhaustedStructure;
					}
				}
			}
		}

		/// <summary>
		/// Map cell coordinates, truncated from the world position; they index Game.Map._Data and
		/// RemoveStructure.
		/// </summary>
		public int x
		{
			get{ return (int)transform.position.x;	}
		}

		public int y
		{
			get{ return (int)transform.position.y;	}
		}

		void OnDestroy()
		{
			Debug.Log("Structure Destroyed");
			// Cancels this object's scheduled clock calls so none fire on a destroyed structure,
			// then notifies the static OnRemove listeners.
			Game.Clock.XCancelInvoke(this);

			if(OnRemove!=null)
				OnRemove(this, EventArgs.Empty);
		}


		public static event EventHandler OnRemove;
		public static event EventHandler OnCollect;

		/// <summary>
		/// For each produced resource, adds RandFuncs.RndRange(0, value) to the inventory and lists
		/// the amount in the report. It then removes the power-up from the map and shows the report
		/// as a message.
		/// </summary>
		public void Collect()
		{
			Instantiate(Game.Config.PowerUpFX, gameObject.transform.position + new Vector3(0,0,-5), Quaternion.identity);

			if(OnCollect!=null)
				OnCollect(this, EventArgs.Empty);

            var result = "Report:\nWe have explored the " + Name + " and found the following things we considered useful:\n";
			foreach(var item in ProducedRessources.Items)
			{
				int amount = RandFuncs.RndRange(0, item.Value);
				Game.Economy.Inventory[item.Key] += amount;
				result += amount + "x " + item.Key + "\n";
			}

			
			Game.Map.RemoveStructure(x, y);

			Game.TitleScreen.ShowMessage(result);
		}
	}
}
