/*
 * Sets up attack and defence direction sets that mirror each other: attack forward is right and
 * defence forward is left. Initialize must run before either is read.
 */
using UnityEngine;

public static class Vector 
{
	public static VectorData attack;
	public static VectorData defence;
	
	public static void Initialize()
	{
		attack = new VectorData();
		attack.forward = Vector2.right;
		attack.back = Vector2.left;
		attack.left = Vector2.up;
		attack.right = Vector2.down;
		
		defence = new VectorData();
		defence.forward = Vector2.left;
		defence.back = Vector2.right;
		defence.left = Vector2.down;
		defence.right = Vector2.up;
	}
}
