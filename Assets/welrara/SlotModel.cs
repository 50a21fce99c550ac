/*
 * Abstract slot configuration whose constructor stores the size first, then calls the four Build
 * methods in order: reels, lines, evaluator, pay table. The overrides therefore run before a
 * subclass constructor body. They can read matrixWidth and matrixHeight, but not fields that body
 * assigns.
 */
using System.Collections.Generic;

namespace welrara
{
	public abstract class SlotModel
	{
		public int matrixWidth;
		public int matrixHeight;
		
		public List<Reel> reels;
		public List<Line> lines;
		public Evaluator evaluator;
		public PayTable payTable;
		
		protected abstract List<Reel> BuildReels ();
		protected abstract List<Line> BuildLines ();
		protected abstract Evaluator BuildEvaluator ();
		protected abstract PayTable BuildPayTable();
		
		public abstract int GetNumberOfBettableLines();
		
		public SlotModel (int matrixWidth, int matrixHeight)
		{
			this.matrixHeight = matrixHeight;
			this.matrixWidth = matrixWidth;
			this.reels = BuildReels();
			this.lines = BuildLines();
			this.evaluator = BuildEvaluator();
			this.payTable = BuildPayTable();
		}
	
	}
}
