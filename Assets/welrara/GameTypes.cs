/// <summary>
/// Shared game enums for strategies and TTSQueueMode, plus BonusGame and Strategy interfaces.
/// </summary>
public enum StrategyType
{
	Left,
	Middle,
	Right,
	Scatter,
	Special
}

public enum TTSQueueMode
{
	Flush,
	Add
}

namespace welrara
{
	public interface BonusGame
	{
		GameResult Play();

		bool IsFinished();
	}

	public interface Strategy
	{
		Winning Run(Line line, Matrix matrix);
	}
}
