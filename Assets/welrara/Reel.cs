/*
 * Circular strip of symbols; SetSymbols must be called before reading, and the array is kept by
 * reference.
 */
using System.Xml.Serialization;
using welrara;

namespace welrara {
	public class Reel
	{
		public int id;
		Symbol[] symbols;
		
		public Reel (int id)
		{
			this.id = id;
		}
	
		public void SetSymbols(Symbol[] symbols) {
			this.symbols = symbols;
		}
		
		public Symbol[] GetSymbolsAt(int index,int amount) {
			Symbol[] currentSymbols = new Symbol[amount];
			for(int i = 0; i < amount; i++) {
				// Reading wraps past the end: with 5 symbols, index 3 and amount 4 read positions
				// 3, 4, 0, 1.
				int absIndex = (index + i) % symbols.Length;
				currentSymbols[i] = symbols[absIndex];
			}
			return currentSymbols;
		}
		
		public int Length(){
			return symbols.GetLength(0);
		}
		
		public override string ToString ()
		{
			return string.Format("[Reel: id={0}, symbols={1}]", id, string.Join(", ", (object[])symbols));
		}

	}
}
