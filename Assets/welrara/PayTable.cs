/*
 * Looks up odds by finding the first pay group that contains the symbol, compared by name, and
 * asking it about the occurrence count.
 */
using System.Collections.Generic;
using System;

namespace welrara
{
	public class PayTable
	{
		private List<PayGroup> payGroups;
		
		public PayTable (params PayGroup[] payGroups)
		{
			this.payGroups = new List<PayGroup>(payGroups);
		}

		public void AddPayGroup(PayGroup payGroup) {
			payGroups.Add(payGroup);
		}
		
		public int GetOdds(Symbol symbol, int occurrence) {
			return GetPayGroupFor(symbol).GetOdds(occurrence);
		}
		
		private PayGroup GetPayGroupFor(Symbol symbol) {
			foreach (PayGroup group in payGroups) {
				if (group.ContainsSymbol(symbol)) {
					return group;
				}
			}
			// A symbol found in no group is an error rather than a zero payout.
			throw new ArgumentException("There exists no PayGroup for " + symbol);
		}
	}
}
