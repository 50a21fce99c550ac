/*
 * Records one line win: the line id, the winning symbol, the strategy, and the matched symbols
 * with their grid points.
 */
using System;
using System.Collections.Generic;

public class Winning
{
	public int lineId;
	public Symbol winningSubject;
	public StrategyType strategy;
	public List<Symbol> symbols = new List<Symbol>();
	public List<Point2D> points = new List<Point2D>();
	
	public int winAmount;
	
	
	public Winning (int lineId, Symbol winningSubject, StrategyType strategy)
	{
		this.lineId = lineId;
		this.strategy = strategy;
		this.winningSubject = winningSubject;
	}

	/// <summary>
	/// Keeps symbols and points as parallel lists, so index i of each describes the same cell.
	/// </summary>
	public void AddSymbolWithPoint(Symbol symbol, Point2D point) {
		this.symbols.Add (symbol);
		this.points.Add (point);
	}
	
	public int GetOccurrence() {
		return symbols.Count;
	}
	
	public override string ToString ()
	{
		return string.Format("[Winning: lineId={0}, winAmount={1}, symbol={2}, occurrence={3}]", lineId, winAmount, winningSubject, symbols.Count);
	}
	
	/// <summary>
	/// winAmount starts at 0 and is set by the caller; only a positive amount counts.
	/// </summary>
	public bool IsGainWin() {
		return winAmount > 0;
	}

}
