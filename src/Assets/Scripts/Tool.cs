/*
 * Holds the inspector data for one toolbar entry. Toolbar reads its Structure for cost and soil
 * checks and toggles IsSelected.
 */
using System;
using UnityEngine;

namespace Ld31
{
	public enum ToolType
	{
		NONE,
		BUILDING,
		REMOVAL
	}

	public class Tool : Root
	{
		public bool IsFirst;
		public Texture2D toolbarIconTexture;

		public string Name = "Unnamed";
		public string Tooltip = "n/a";
		public string Note = "-";
		public ToolType Type;

		public GameObject Prefab;

		public Structure Structure;

		public bool IsSelected;
	}
}
