/*
 * Per-cell map record: soil id, resource values, occupying structure, and InRange flag set by
 * range marking.
 */
using UnityEngine;

namespace Ld31 {
	public class MapData {
		public Structure Structure;
		public int Soil;
		public int MineralValue;
		public int AgriculturalValue;

		public bool InRange;

		public MapData () {
		}

	}
}
