/*
 * Abstract base for round results that report a total win and a short history text.
 */
namespace welrara
{
	public abstract class GameResult : Result
	{
		public GameResult (string type) : base(type)
		{
		}
	
		public abstract int GetTotalWin();
		
		public abstract string GetHistoryString();
	}
}
