/*
 * Behaviour holding a MapData target, with empty Start and Update.
 */
using UnityEngine;

namespace Ld31 {
	public class Inspector : Root {

		public MapData target;

		public Inspector () {
		}

		void Start () {
		
		}
		
		void Update () {
		
		}
	}
}
