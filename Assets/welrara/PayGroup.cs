/*
 * Groups symbols that share one payout table mapping occurrence counts to odds; counts with no
 * entry pay 0.
 */
using System;
using System.Collections.Generic;

namespace welrara
{
	public class PayGroup
	{
		private List<Symbol> associatedSymbols;
		private Dictionary<int,int> oddsTable = new Dictionary<int, int>();
		
		public PayGroup (params Symbol[] symbols)
		{
			associatedSymbols = new List<Symbol>(symbols);
		}
		
		/// <summary>
		/// Dictionary.Add throws ArgumentException if that occurrence already has odds.
		/// </summary>
		public void AddOdds(int occurrence, int odds) {
			oddsTable.Add(occurrence, odds);
		}
		
		public int GetOdds(int occurrence) {
			if (oddsTable.ContainsKey(occurrence)) {
				return oddsTable[occurrence];
			} else {
				return 0;
			}
		}
		
		public bool ContainsSymbol(Symbol symbol) {
			return associatedSymbols.Contains(symbol);
		}
	}
}
