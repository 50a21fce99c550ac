/*
 * Returns a Winning built only from the line id and BELL, ignoring the matrix.
 */
namespace welrara
{
	public class ScatterStrategy : Strategy {
		public const StrategyType strategyType = StrategyType.Left;
		
		public ScatterStrategy () 
		{
		}
		
		public Winning Run(Line line, Matrix matrix) {
			return new Winning(line.id, DTCSymbols.BELL, StrategyType.Left);
		}
	}
}
