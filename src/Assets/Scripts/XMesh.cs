/*
 * Defines a component whose Start and Update do nothing.
 */
using UnityEngine;

public class XMesh : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
}
