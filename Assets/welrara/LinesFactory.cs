/*
 * Builds the fixed pay line sets by type, and each call returns fresh Line objects. Points are
 * (column, row) pairs as Matrix reads them.
 */
using System.Collections.Generic;
using welrara;


namespace welrara
{
	
	public class LinesFactory
	{
	
		public enum LineSetType {
			Common5Reels5Lines = 0,
			Common3Reels5Lines = 1,
			Common3Reels5LinesWithoutScatter = 2
		}
		
		public LinesFactory ()
		{
		}
		
		public static List<Line> createLineSet(LinesFactory.LineSetType type)
		{
			
			switch (type) {
			case LineSetType.Common5Reels5Lines:
				return createCommon5Reels5LineSet();
			case LineSetType.Common3Reels5Lines:
				return createCommon3Reels5LineSet();
			case LineSetType.Common3Reels5LinesWithoutScatter:
				return createCommon3Reels5LineSetWithoutScatter();
			// Reached only for values outside the three named members, e.g. a cast int, and yields
			// an empty list.
			default:
				return new List<Line>();
			}
			
		}
	
		/// <summary>
		/// Holds a single line, id 0, with one point at (0,0).
		/// </summary>
		private static List<Line> createCommon5Reels5LineSet() {
			List<Line> lines = new List<Line>();
			lines.Add(new Line(0,new Point2D[]{new Point2D(0,0)}));
			return lines;
		}
		
		
		
		/// <summary>
		/// Five three-point lines on rows 0 to 2, ids 1 to 5: the middle, top and bottom rows, then
		/// the diagonals (0,0)-(2,2) and (0,2)-(2,0).
		/// </summary>
		private static List<Line> createCommon3Reels5LineSetWithoutScatter() {
			List<Line> lines = new List<Line> ();
			// horizontal
			lines.Add (new Line (1, new Point2D[] {
					new Point2D (0, 1),
					new Point2D (1, 1),
					new Point2D (2, 1)
			}));
			
			lines.Add (new Line (2, new Point2D[] {
					new Point2D (0, 0),
					new Point2D (1, 0),
					new Point2D (2, 0)
			}));
			
			lines.Add (new Line (3, new Point2D[] {
					new Point2D (0, 2),
					new Point2D (1, 2),
					new Point2D (2, 2)
			}));
			
			// Vs
			lines.Add (new Line (4, new Point2D[] {
					new Point2D (0, 0),
					new Point2D (1, 1),
					new Point2D (2, 2)
			}));
			
			lines.Add (new Line (5, new Point2D[] {
					new Point2D (0, 2),
					new Point2D (1, 1),
					new Point2D (2, 0)
			}));
			return lines;
		}
		
		
		/// <summary>
		/// Six lines on rows 1 to 3: id 0 covers all nine cells of that 3×3 block. Ids 1 to 5
		/// follow the same pattern as the other three-reel set, shifted down one row.
		/// </summary>
		private static List<Line> createCommon3Reels5LineSet() {
			List<Line> lines = new List<Line> ();
			// horizontal
			lines.Add (new Line (0, new Point2D[] {
					new Point2D (0, 1),
					new Point2D (1, 1),
					new Point2D (2, 1),
			new Point2D (0,2),
			new Point2D(1,2),
			new Point2D(2,2),
			new Point2D(0,3),
			new Point2D(1,3),
			new Point2D(2,3)
			}));
			
			lines.Add (new Line (1, new Point2D[] {
					new Point2D (0, 2),
					new Point2D (1, 2),
					new Point2D (2, 2)
			}));
			
			lines.Add (new Line (2, new Point2D[] {
					new Point2D (0, 1),
					new Point2D (1, 1),
					new Point2D (2, 1)
			}));
			
			lines.Add (new Line (3, new Point2D[] {
					new Point2D (0, 3),
					new Point2D (1, 3),
					new Point2D (2, 3)
			}));
			
			// Vs
			lines.Add (new Line (4, new Point2D[] {
					new Point2D (0, 1),
					new Point2D (1, 2),
					new Point2D (2, 3)
			}));
			
			lines.Add (new Line (5, new Point2D[] {
					new Point2D (0, 3),
					new Point2D (1, 2),
					new Point2D (2, 1)
			}));
			return lines;
		}
		
	}
	
}
