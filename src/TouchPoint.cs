using UnityEngine;

/// <summary>
/// A tap rectangle in the 600 x 1024 reference space, from its lower left to its upper right
/// corner.
/// </summary>
public class TouchPoint
{
	public Vector2 startPoint;
	public Vector2 endPoint;

	public TouchPoint(float startX, float startY, float endX, float endY)
	{
		startPoint = new Vector2(startX, startY);
		endPoint = new Vector2(endX, endY);
	}
}
