/*
 * Keeps the resource stock: Awake takes the start inventory's item dictionary as the live
 * Inventory, and Update raises PopulationMax to the highest population seen. Population adds three
 * worker kinds, and GetDemand sums produced minus consumed of one item over the working structures
 * that are not power-ups.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Ld31 {
	public class Economy : Root {

		public Inventory StartInventory;

		public Dictionary<string, int> Inventory;
		public int PopulationMax;

		protected override void Awake () {
			base.Awake();
			Inventory = StartInventory.Items;
			PopulationMax = Population;
		}

		void Update () {
			PopulationMax = Mathf.Max(PopulationMax, Population);
		}

		public int Population {
			get { return Inventory["Manual"] + Inventory["Skilled"] + Inventory["Specialized"]; }
		}

		// The change per interval that the standing structures make: produced less consumed.
		public int GetDemand(string item) {
			int demand = 0;
			foreach(Structure structure in Game.Map._AllStructures) {
				if(structure.Type != StructureType.PowerUp && !structure.IsExhausted) {
					demand += structure.ProducedRessources.Items[item] - structure.ConsumedRessources.Items[item];
				}
			}
			return demand;
		}
	}
}
