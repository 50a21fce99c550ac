/*
 * Scores a symbol matrix by running the strategies bound to each model line. It keeps the winnings
 * that gain, with each amount set to the pay table odds times the stake.
 */
using System.Collections.Generic;
namespace welrara
{
	public class Evaluator {

	    private SlotModel model;

	    private Dictionary<int, Strategy[]> lineIdStrategiesRelations = new Dictionary<int, Strategy[]>();

		public Evaluator(SlotModel model) {
			this.model = model;
		}
		
		public void BindStrategiesToLineId(int lineId, params Strategy [] strategies) {
			// Each line id may be bound only once, since a second binding throws; generateWinnings
			// also throws for any model line left unbound.
			lineIdStrategiesRelations.Add(lineId, strategies);
		}

		public List<Winning> generateWinnings(Matrix matrix, int stakeValue) {
			var winningList = new List<Winning>();
			foreach(Line line in model.lines) {
				Strategy[] appliedStrategies = lineIdStrategiesRelations[line.id];
				foreach(Strategy strategy in appliedStrategies) {
					Winning winning = strategy.Run(line, matrix);
					winning.winAmount = GetWinningAmount(winning) * stakeValue;
					if(winning.IsGainWin()) {
                        winningList.Add(winning);
					}
				}
			}
			
			return winningList;
		}

		public int GetWinningAmount(Winning winning) {
			return this.model.payTable.GetOdds(winning.symbols[0], winning.symbols.Count);
		}
	}
}
