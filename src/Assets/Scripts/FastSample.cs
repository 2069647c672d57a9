using UnityEngine;

namespace Ld31 {
	// Draws indices with the given weights.
	public class FastSample {

		float[] cumulative;

		public FastSample (float[] weights) {
			cumulative = new float[weights.Length];
			float sum = 0;
			for(int i = 0; i < weights.Length; i++) {
				sum += weights[i];
				cumulative[i] = sum;
			}
		}

		public int Next () {
			float r = Random.value * cumulative[cumulative.Length - 1];
			for(int i = 0; i < cumulative.Length; i++) {
				if(r < cumulative[i]) {
					return i;
				}
			}
			// Random.value may be 1: the last index with a weight.
			return System.Array.IndexOf(cumulative, cumulative[cumulative.Length - 1]);
		}
	}
}
