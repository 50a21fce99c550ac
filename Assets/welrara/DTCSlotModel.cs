using System.Collections.Generic;

namespace welrara
{
	/// <summary>
	/// Three reels, five lines read left to right, three of a kind pays.
	/// </summary>
	public class DTCSlotModel : SlotModel
	{
		public DTCSlotModel () : base(3, 3)
		{
		}
		
		protected override List<Reel> BuildReels () {
			// Strips of 10, 10 and 13 symbols, each holding every symbol of the paytable; the three
			// cherries in a row on each reel make a screen full of cherries, the rewin feature,
			// possible.
			Symbol[][] strips = {
				new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.LEMON,
					DTCSymbols.PLUM,DTCSymbols.ORANGE,DTCSymbols.BELL,DTCSymbols.SEVEN,DTCSymbols.RHOMB,
					DTCSymbols.MERKURSUN},
				new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.LEMON,
					DTCSymbols.ORANGE,DTCSymbols.PLUM,DTCSymbols.BELL,DTCSymbols.SEVEN,DTCSymbols.MERKURSUN,
					DTCSymbols.RHOMB},
				new Symbol[] {DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.CHERRY,DTCSymbols.LEMON,
					DTCSymbols.LEMON,DTCSymbols.ORANGE,DTCSymbols.ORANGE,DTCSymbols.PLUM,DTCSymbols.PLUM,
					DTCSymbols.BELL,DTCSymbols.SEVEN,DTCSymbols.MERKURSUN,DTCSymbols.RHOMB}
			};
			List<Reel> reels = new List<Reel>();
			for (int i = 0; i < strips.Length; i++) {
				Reel reel = new Reel(i);
				reel.SetSymbols(strips[i]);
				reels.Add(reel);
			}
			return reels;
		}
		
		protected override List<Line> BuildLines () {
			return LinesFactory.createLineSet(LinesFactory.LineSetType.Common3Reels5LinesWithoutScatter);
		}
		
		protected override Evaluator BuildEvaluator () {
			Evaluator evaluator = new Evaluator(this);
			foreach (Line line in lines) {
				evaluator.BindStrategiesToLineId(line.id, new LeftStrategy());
			}
			return evaluator;
		}
		
		/// <summary>
		/// Odds per line stake for three of a kind; fewer pay nothing.
		/// </summary>
		protected override PayTable BuildPayTable () {
			PayTable payTable = new PayTable();
			payTable.AddPayGroup(CreatePayGroup(10, DTCSymbols.CHERRY));
			payTable.AddPayGroup(CreatePayGroup(50, DTCSymbols.LEMON, DTCSymbols.ORANGE, DTCSymbols.PLUM));
			payTable.AddPayGroup(CreatePayGroup(100, DTCSymbols.BELL, DTCSymbols.RHOMB));
			payTable.AddPayGroup(CreatePayGroup(150, DTCSymbols.SEVEN));
			payTable.AddPayGroup(CreatePayGroup(250, DTCSymbols.MERKURSUN));
			return payTable;
		}
		
		private PayGroup CreatePayGroup(int odds, params Symbol[] symbols) {
			PayGroup payGroup = new PayGroup(symbols);
			payGroup.AddOdds(3, odds);
			return payGroup;
		}
		
		public override int GetNumberOfBettableLines () {
			return 5;
		}
	}
}
