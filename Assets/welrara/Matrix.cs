/*
 * Grid of symbols stored as one list per reel, addressed as [reel][row]. It can be built empty and
 * filled reel by reel, or parsed from the bracketed text Serialize produces. For example, "[A B][C
 * D]" splits on "][" into "[A B" and "C D]", loses its brackets, and gives width 2 and
 * visibleHeight 2.
 */
using System;
using System.Collections.Generic;
using welrara;

namespace welrara
{
	public class Matrix
	{
		public int width;
		public int visibleHeight;
		private List<List<Symbol>> symbolMatrix;

		public Matrix (int width, int visibleHeight)
		{
			this.visibleHeight = visibleHeight;
			this.width = width;
			this.symbolMatrix = new List<List<Symbol>>();
			for (int i = 0; i < width; i++) {
				symbolMatrix.Add(new List<Symbol>());
			}
		}
		
		public Matrix (string serializedString)
		{
			string[] stringMatrix = serializedString.Split(new String[]{"]["}, StringSplitOptions.None);
			this.width = stringMatrix.Length;
			this.symbolMatrix = new List<List<Symbol>>();
			for (int i = 0; i < stringMatrix.Length; i++) {
				stringMatrix[i] = stringMatrix[i].Replace("]",string.Empty);
				stringMatrix[i] = stringMatrix[i].Replace("[",string.Empty);
				string[] splittedReelSymbols = stringMatrix[i].Split(' ');
				List<Symbol> symbols = new List<Symbol>();
				for (int j = 0; j < splittedReelSymbols.Length; j++) {
					symbols.Add(new Symbol(splittedReelSymbols[j]));
				}
				symbolMatrix.Add(symbols);
			}
			if (symbolMatrix.Count > 0) {
				// Height is taken from the first reel only.
				visibleHeight = symbolMatrix[0].Count;
			} else {
				visibleHeight = 0;
			}
		}
		
		public Symbol GetSymbolAt (Point2D p)
		{
			// Only the upper bounds are checked here.
			if (p.x >= symbolMatrix.Count ||  p.y >= symbolMatrix[p.x].Count) {
				throw new ArgumentException("Illegal XY-Index in Matrix",p.x + "," + p.y);
			}
			return symbolMatrix [p.x] [p.y];
		}
		
		public void SetReelSymbolsAt (int reelIndex, params Symbol[] symbols)
		{
			if (reelIndex >= symbolMatrix.Count) {
				throw new ArgumentException("Illegal Reel Index in Matrix",reelIndex + string.Empty);
			}
			// Replaces the whole reel with a copy of the given symbols; its length is not checked
			// against visibleHeight.
			symbolMatrix[reelIndex] = new List<Symbol>(symbols);
		}
		
		public List<Symbol> GetReelsSymbolsAt (int reelIndex)
		{
			if (reelIndex >= symbolMatrix.Count) {
				throw new ArgumentException("Illegal Reel Index in Matrix",reelIndex + string.Empty);
			}
			// Returns the stored list itself, so changes made by the caller alter the matrix.
			return symbolMatrix[reelIndex];
		}
		
		public override string ToString ()
		{
			return string.Format("[Matrix: width={0}, visibleHeight={1}, symbolMatrix={2}]", width, visibleHeight, Serialize());
		}
		
		public string Serialize() {
			String serializedString = string.Empty;
			foreach (List<Symbol> reel in symbolMatrix) {
				serializedString += "[";
				// Writes the first visibleHeight symbols of each reel, so every reel must hold at
				// least that many.
				for (int i = 0; i < visibleHeight; i++) {
					serializedString += reel[i].ToString() + " ";
				}
				// Drops the space after the last symbol.
				serializedString = serializedString.Remove(serializedString.Length - 1);
				serializedString += "]";
			}
			return serializedString;
		}
	}
}
