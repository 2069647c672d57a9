/*
 * Base behaviour whose Awake caches the Game component of the object named "Game"; subclasses that
 * override Awake must call it.
 */
using UnityEngine;

namespace Ld31
{
	public class Root : MonoBehaviour {
		public Root () {}

		protected Game Game;

		protected virtual void Awake () {
			Game = GameObject.Find("Game").GetComponent<Game>();
			if(Game == null) {
				Debug.LogError("Game not found");
			}
		}
	}
}
