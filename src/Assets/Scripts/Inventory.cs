/*
 * Serializable counts of nine goods and three labour tiers. Items copies them into a new
 * dictionary on every read, keyed by the field names.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Ld31 {
	[System.Serializable]
	public class Inventory {

		public int Wood;
		public int Stone;
		public int Steel;
		public int Grain;
		public int Meat;
		public int Fish;
		public int Tools;
		public int Toys;
		public int Jewels;

		public int Manual;
		public int Skilled;
		public int Specialized;

		public Inventory () {
		}

		/// <summary>
		/// InventoryList looks up build, consumption and production costs in this dictionary by
		/// resource name, so any key it is asked for must appear here.
		/// </summary>
		public Dictionary<string, int> Items { 
			get {
				Dictionary<string, int> d = new Dictionary<string, int>();
				d.Add("Wood", Wood);
				d.Add("Stone", Stone);
				d.Add("Steel", Steel);
				d.Add("Grain", Grain);
				d.Add("Meat", Meat);
				d.Add("Fish", Fish);
				d.Add("Tools", Tools);
				d.Add("Toys", Toys);
				d.Add("Jewels", Jewels);

				d.Add("Manual", Manual);
				d.Add("Skilled", Skilled);
				d.Add("Specialized", Specialized);

				return d;
			}
		}

	}
}
