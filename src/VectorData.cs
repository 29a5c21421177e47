using UnityEngine;

/** The four directions of one side of play, as Vector.Initialize fills them. */
public class VectorData
{
	public Vector2 forward;
	public Vector2 back;
	public Vector2 left;
	public Vector2 right;
}
