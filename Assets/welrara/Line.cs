/*
 * Pay line with an id and its grid points; the constructor copies the array into its own list.
 */
using System.Collections.Generic;

namespace welrara
{
	public class Line
	{
		public int id;
		public List<Point2D> linePositions;
		
		public Line (int id, Point2D[] positions)
		{
			this.id = id;
			linePositions = new List<Point2D>(positions);
		}
	
	}
	
}
