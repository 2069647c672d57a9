/*
 * Keeps a list of selected game objects and changes it from a click or a drag rectangle, raising a
 * static event after each set, add, remove or clear. A click casts a ray against the "Structures"
 * layer: without shift it replaces or clears the selection, and with shift it toggles the hit
 * object. A drag turns both screen corners into world map cells and adds each cell's structure,
 * clearing first unless shift is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ld31 {
	public class EntitySelection : Root, IEnumerable {
		private List<GameObject> _selection = new List<GameObject> ();
		/// <summary>
		/// These events are static, so handlers hear changes from every instance, with that
		/// instance as sender.
		/// </summary>
		public static event EventHandler OnSet;
		public static event EventHandler OnClear;
		public static event EventHandler OnAdd;
		public static event EventHandler OnRemove;
		private void Set(GameObject go) {
			_selection.Clear ();
			_selection.Add (go);
			if (OnSet != null) { OnSet(this, EventArgs.Empty); }
			Debug.Log(Count ());
		}
		private void Add(GameObject go) {
			// The Contains check keeps the list free of duplicates, so OnAdd fires only for new
			// objects.
			if (!Contains (go)) {
				_selection.Add (go); 
				if (OnAdd != null) { OnAdd(this, EventArgs.Empty); }
			}
		}
		private void Remove(GameObject go) {
			_selection.Remove (go);
			if (OnRemove != null) { OnRemove(this, EventArgs.Empty); }
		}

		public bool Contains(GameObject go){
			if (go != null && _selection.Count > 0) {
				return _selection.Contains (go);
			}
			return false;
		}
		public int Count() {
			return _selection.Count;
		}

		public void Clear() {
			_selection.Clear ();
			if (OnClear != null) { OnClear(this, EventArgs.Empty); }
		}

		#region IEnumerable implementation
		public IEnumerator GetEnumerator () {
			return _selection.GetEnumerator ();
		}
		#endregion

		public void Try(Camera camera, Vector3 pointA, Vector3 pointB) {
			Vector3 pointAWorld = camera.ScreenToWorldPoint (pointA);
			Vector3 pointBWorld = camera.ScreenToWorldPoint (pointB);
			
			
			// Casting to int truncates toward zero, so a corner at 3.7 falls in cell 3; both
			// bounds are inclusive in the loops below.
			var xMin = (int)Mathf.Min (pointAWorld.x, pointBWorld.x);
			var yMin = (int)Mathf.Min (pointAWorld.y, pointBWorld.y);
			var xMax = (int)Mathf.Max (pointAWorld.x, pointBWorld.x);
			var yMax = (int)Mathf.Max (pointAWorld.y, pointBWorld.y);


			if (Game.Controls.GetShift () == false) {
				Clear ();
			}

			for (var y = yMin; y <= yMax; y++) {
				for (var x = xMin; x <= xMax; x++) {
					// IsOnMap guards the array index when the rectangle reaches past the map edge.
					var s = Game.Map.IsOnMap (x, y) ? Game.Map._Data [x, y].Structure : null;
					if (s != null) {
						Add (s.gameObject);
					}
				}
			}
		}
		public void Try(Camera camera, Vector3 screenPoint) {
			var ray = camera.ScreenPointToRay (screenPoint);

			Debug.DrawRay (ray.origin, ray.direction * 108, Color.white, 5, false);

			var mask = 1 << LayerMask.NameToLayer ("Structures");
			var hit = Physics2D.GetRayIntersection (ray, 100, mask);
			
			if (Game.Controls.GetShift ()) {
				if (hit.collider != null) {
					if (Contains (hit.collider.gameObject)) {
						Remove (hit.collider.gameObject);
					} else {
						Add (hit.collider.gameObject);
					}
				} 
			} else {
				if (hit.collider != null) {
					Set (hit.collider.gameObject);
				} else {
					Clear ();
				}
			}
		}
	}
}
