/*
 * Collects a run of matching symbols along a line, reading each position shifted by (0,1) from the
 * matrix. It starts with the first position, stops at the first symbol that does not match it, and
 * records the unshifted positions.
 */
using System.Collections.Generic;
namespace welrara
{
	public class LeftStrategy : Strategy {
		public const StrategyType strategyType = StrategyType.Scatter;
		
		public LeftStrategy () 
		{
		}
		
		public Winning Run(Line line, Matrix matrix) {
			List<Point2D> positions = line.linePositions;
			Symbol symbol = matrix.GetSymbolAt(positions [0].GetShiftedPosition (0,1));
			
			Winning winning = new Winning(line.id, symbol, StrategyType.Scatter);
			winning.AddSymbolWithPoint(symbol, positions[0]);
			for(int i=1; i<line.linePositions.Count; i++) {
				Symbol valSymbol = matrix.GetSymbolAt (positions [i].GetShiftedPosition(0, 1));
				if(valSymbol.Matches(symbol)) {
					winning.AddSymbolWithPoint(valSymbol, positions[i]);
				} else {
					break;
				}
				
			}
			return winning;
		}
	}
}
