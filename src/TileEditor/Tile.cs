/*
 * Tags a tile object with a collision shape kind, hidden in the inspector.
 */
using UnityEngine;

namespace TileEditor {
	public enum CollisionType
	{
		None,
		Box,		
		Polygon,		
		Circle
	}
	
	
	public class Tile : MonoBehaviour 
	{	
		[HideInInspector]
		public CollisionType Collision;		
		
	}
}
