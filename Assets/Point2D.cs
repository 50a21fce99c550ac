/*
 * Mutable integer grid coordinate; Matrix reads x as the reel index and y as the row within that
 * reel.
 */
using UnityEngine;

public class Point2D
{
	public int x;
	public int y;
	
	public Point2D (int x, int y)
	{
		this.x = x;
		this.y = y;
	}
	
	public Point2D GetShiftedPosition(int dX, int dY) {
		return new Point2D(x+dX, y+dY);
	}
	
	public override string ToString ()
	{
		return string.Format("[Point2D: x={0}, y={1}]", x, y);
	}
	
	public Vector2 toVector2() {
		return new Vector2(x, y);
	}
}
