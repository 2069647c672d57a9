/*
 * Answers the game's questions about the left mouse button and Shift, and raises the static
 * OnCancel on Escape or a right-button press. Update records where the left button went down, so
 * GetDrag is true only once the held mouse has moved.
 */
using System;
using UnityEngine;

namespace Ld31 {
	public class Controls : Root {

		public static event EventHandler OnCancel;

		Vector3 downPosition;

		void Update () {
			if(GetDown()) {
				downPosition = Input.mousePosition;
			}

			if((Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1)) && OnCancel != null) {
				OnCancel(this, EventArgs.Empty);
			}
		}

		public bool GetTrigger () {
			return Input.GetMouseButtonUp(0);
		}

		public bool GetDown () {
			return Input.GetMouseButtonDown(0);
		}

		public bool GetDrag () {
			return Input.GetMouseButton(0) && Input.mousePosition != downPosition;
		}

		public bool GetShift () {
			return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		}
	}
}
