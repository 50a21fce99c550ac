// The slot game's rules through DTCSlotgame and Slotgame.DispatchCommand, as the screens drive them.
using System;
using System.Collections.Generic;
using welrara;
using Xunit;

[Collection("engine")]
public class SlotLogicTests
{
	static DTCSlotgame NewGame(Slotgame.Mode mode, int credits, bool unlimited = false)
	{
		var game = new DTCSlotgame { mode = mode, initialCredits = credits, unlimitedMoney = unlimited };
		game.Initialize();
		return game;
	}

	// The command as the current state holds it (active or not), else one the state does not know.
	static Result Press(Command.Type type)
	{
		Command cmd = Slotgame.stateMachine.GetCommandByType(type);
		return Slotgame.DispatchCommand(cmd ?? new Command(type, Command.Button.START));
	}

	static void AssertMeter(int credits, int winning, State.Type state)
	{
		Assert.Equal(credits, Slotgame.creditMeter.Credits);
		Assert.Equal(winning, Slotgame.creditMeter.Winning);
		Assert.Equal(state, Slotgame.stateMachine.currentState.type);
	}

	[Fact]
	public void SpinBooksStakeAndPaysTheLineWins()
	{
		var game = NewGame(Slotgame.Mode.WINTEST_WIN, 1000);
		Assert.Equal(Slotgame.GameState.GS_SLOTGAME, Slotgame.currentGameState);
		var win = (SlotResult)Press(Command.Type.PLAY);
		// Stake 5 on 5 lines is 1 a line: three plums on line 1 pay 50, three suns on line 2 pay 250.
		Assert.Equal(new[] { "1,PLUM,3,50", "2,MERKURSUN,3,250" },
			win.winnings.ConvertAll(w => w.lineId + "," + w.winningSubject + "," + w.symbols.Count + "," + w.winAmount));
		AssertMeter(995, 300, State.Type.CHOOSING_RISKGAME);
		Assert.Equal(Slotgame.GameState.GS_COLLECTORBET, Slotgame.currentGameState);
		Assert.IsType<InvalidCommandResult>(Press(Command.Type.PLAY));
		Assert.IsType<InvalidCommandResult>(Press(Command.Type.CHANGE_STAKE));
		Press(Command.Type.COLLECT);
		AssertMeter(1295, 0, State.Type.PLAYING_SLOTGAME);
		Assert.IsType<InvalidCommandResult>(Press(Command.Type.COLLECT));
		Assert.IsType<InvalidCommandResult>(Press(Command.Type.CHOOSE_LADDER));

		game.mode = Slotgame.Mode.WINTEST_LOSS;
		var loss = (SlotResult)Press(Command.Type.PLAY);
		Assert.Empty(loss.winnings);
		AssertMeter(1290, 0, State.Type.PLAYING_SLOTGAME);

		// Normal play: random stops from the game's rng; every win pays three of a kind on a line,
		// every symbol of the paytable lines up, and the credits add up.
		NewGame(Slotgame.Mode.NORMAL, 20000);
		Slotgame.rng = new Random(5);
		int expected = 20000;
		var subjects = new HashSet<string>();
		for (int i = 0; i < 2000; i++) {
			var result = (SlotResult)Press(Command.Type.PLAY);
			expected -= 5;
			foreach (Winning w in result.winnings) {
				Assert.Equal(3, w.symbols.Count);
				Assert.All(w.symbols, s => Assert.Equal(w.winningSubject, s));
				subjects.Add(w.winningSubject.ToString());
			}
			while (Slotgame.stateMachine.currentState.type == State.Type.PLAYING_BONUSGAME) {
				Press(Command.Type.PLAY);
			}
			expected += Slotgame.creditMeter.Winning;
			Press(Command.Type.COLLECT);
			Assert.Equal(expected, Slotgame.creditMeter.Credits);
		}
		Assert.Equal(8, subjects.Count);
	}

	[Fact]
	public void FeatureMatrixStartsTheRewinFeature()
	{
		NewGame(Slotgame.Mode.WINTEST_FEATURE, 1000);
		var spin = (SlotResult)Press(Command.Type.PLAY);
		Assert.Equal(5, spin.winnings.Count);
		Assert.All(spin.winnings, w => Assert.Equal(DTCSymbols.CHERRY, w.winningSubject));
		AssertMeter(995, 50, State.Type.PLAYING_BONUSGAME);
		Assert.Equal(Slotgame.GameState.GS_FREEGAME, Slotgame.currentGameState);

		var rounds = new List<int>();
		while (Slotgame.stateMachine.currentState.type == State.Type.PLAYING_BONUSGAME) {
			rounds.Add(((RewinFeatureResult)Press(Command.Type.PLAY)).winAmount);
		}
		// Two to six rounds repay the spin's win; a round paying nothing ends it early.
		int paid = rounds.FindAll(w => w == 50).Count;
		Assert.InRange(paid, 2, 6);
		Assert.Equal(paid + (paid < 6 ? 1 : 0), rounds.Count);
		AssertMeter(995, 50 + 50 * paid, State.Type.CHOOSING_RISKGAME);
		Press(Command.Type.COLLECT);
		AssertMeter(1045 + 50 * paid, 0, State.Type.PLAYING_SLOTGAME);
	}

	[Fact]
	public void BlackRedWinsDividesLosesAndPeaks()
	{
		var game = NewGame(Slotgame.Mode.WINTEST_WIN, 1000);
		Press(Command.Type.PLAY);
		var init = (BlackRedResult)Press(Command.Type.CHOOSE_BLACKRED);
		Assert.Equal(BlackRedResult.BlackRedState.INITIAL, init.blackRedState);
		Assert.Equal(600, init.nextWinSum);
		Assert.Equal(6, init.cards.Count);
		Assert.Equal(Slotgame.GameState.GS_BLACKREDRISK, Slotgame.currentGameState);

		var red = (BlackRedResult)Press(Command.Type.RISK_RED);
		Assert.Equal(BlackRedResult.BlackRedState.NORMAL, red.blackRedState);
		Assert.Equal(Card.CColor.RED, red.cards[5].Color);
		Assert.Equal(init.cards[1], red.cards[0]);
		AssertMeter(995, 600, State.Type.PLAYING_BLACKREDRISK);

		// Divide banks half of 600 and plays on with the rest.
		Assert.NotNull(Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY));
		Assert.Equal(300, ((BlackRedResult)Press(Command.Type.DIVIDE_RISK)).GetTotalWin());
		AssertMeter(1295, 300, State.Type.PLAYING_BLACKREDRISK);

		game.mode = Slotgame.Mode.WINTEST_LOSS;
		var lost = (BlackRedResult)Press(Command.Type.RISK_BLACK);
		Assert.Equal(BlackRedResult.BlackRedState.LOSS, lost.blackRedState);
		Assert.Equal(Card.CColor.RED, lost.cards[5].Color);
		AssertMeter(1295, 0, State.Type.PLAYING_SLOTGAME);

		// 300 doubles to 4800, then jumps to the peak of 14000, which ends the gamble and is booked.
		game.mode = Slotgame.Mode.WINTEST_WIN;
		Press(Command.Type.PLAY);
		Press(Command.Type.CHOOSE_BLACKRED);
		var sums = new List<int>();
		for (int i = 0; i < 5; i++) {
			sums.Add(((BlackRedResult)Press(Command.Type.RISK_BLACK)).winSum);
		}
		Assert.Equal(new[] { 600, 1200, 2400, 4800, 14000 }, sums);
		Assert.Equal(BlackRedResult.BlackRedState.PEAK, Slotgame.blackRedRiskGame.currentResult.blackRedState);
		AssertMeter(1290 + 14000, 0, State.Type.PLAYING_SLOTGAME);
	}

	[Fact]
	public void LadderStepsDividesPlaysOffAndPeaks()
	{
		var game = NewGame(Slotgame.Mode.WINTEST_WIN, 1000);
		Press(Command.Type.PLAY);
		// 300 lies between 240 (level 5) and 400 (level 7): no single level to divide from.
		var init = (LadderResult)Press(Command.Type.CHOOSE_LADDER);
		Assert.Equal(LadderResult.LadderState.INITIAL, init.ladderState);
		Assert.Equal(new[] { 5, 7 }, new[] { init.alternatingLowerLevel, init.alternatingHigherLevel });
		Assert.Null(Slotgame.stateMachine.GetCommandByButton(Command.Button.SOFTKEY));
		var step = (LadderResult)Press(Command.Type.RISK_BLACK);
		Assert.Equal(LadderResult.ProgressType.INIT_RAISED, step.progress);
		AssertMeter(995, 400, State.Type.PLAYING_LADDERRISK);
		var values = new List<int>();
		for (int i = 0; i < 7; i++) {
			values.Add(((LadderResult)Press(Command.Type.RISK_RED)).currentValue);
		}
		Assert.Equal(new[] { 800, 1200, 2000, 3200, 5200, 8400, 14000 }, values);
		AssertMeter(995 + 14000, 0, State.Type.PLAYING_SLOTGAME);

		// From 240 a rise reaches the playoff: the win is held at 240 and collect is off its button;
		// the playoff draw (game rng, seed 1 draws 2486 of 10000) lands on level 7, and collect (as
		// the screen takes it, by its type) banks that win.
		Press(Command.Type.PLAY);
		Press(Command.Type.CHOOSE_LADDER);
		game.mode = Slotgame.Mode.WINTEST_LOSS;
		Assert.Equal(240, ((LadderResult)Press(Command.Type.RISK_BLACK)).currentValue);
		game.mode = Slotgame.Mode.WINTEST_WIN;
		Assert.Equal(LadderResult.LadderState.PLAYOFF, ((LadderResult)Press(Command.Type.RISK_BLACK)).ladderState);
		AssertMeter(14990, 240, State.Type.PLAYING_LADDERRISK);
		Assert.Null(Slotgame.stateMachine.GetCommandByButton(Command.Button.START));
		Slotgame.rng = new Random(1);
		var raised = (LadderResult)Press(Command.Type.RISK_RED);
		Assert.Equal(LadderResult.ProgressType.RAISED_BY_PLAYOFF, raised.progress);
		AssertMeter(14990, 400, State.Type.PLAYING_LADDERRISK);
		Press(Command.Type.COLLECT);
		AssertMeter(15390, 0, State.Type.PLAYING_SLOTGAME);

		// Stake 20 (4 a line) wins 1200, a level of its own: divide steps down to 800, banking 400.
		Press(Command.Type.CHANGE_STAKE);
		Press(Command.Type.CHANGE_STAKE);
		Assert.Equal(20, Slotgame.creditMeter.Stake);
		game.mode = Slotgame.Mode.WINTEST_WIN;
		Press(Command.Type.PLAY);
		Assert.Equal(LadderResult.LadderState.NORMAL, ((LadderResult)Press(Command.Type.CHOOSE_LADDER)).ladderState);
		var divided = (LadderResult)Press(Command.Type.DIVIDE_RISK);
		Assert.Equal(new[] { 8, 400 }, new[] { divided.currentLevel, divided.GetTotalWin() });
		AssertMeter(15370 + 400, 800, State.Type.PLAYING_LADDERRISK);
		Press(Command.Type.COLLECT);
		AssertMeter(16570, 0, State.Type.PLAYING_SLOTGAME);
	}

	[Fact]
	public void StakeStepsAndMaxStakeRespectTheCredits()
	{
		NewGame(Slotgame.Mode.WINTEST_LOSS, 30);
		var stakes = new List<int>();
		for (int i = 0; i < 3; i++) {
			Press(Command.Type.CHANGE_STAKE);
			stakes.Add(Slotgame.creditMeter.Stake);
		}
		// 50 is more than the 30 credits, so the step wraps round to 5.
		Assert.Equal(new[] { 10, 20, 5 }, stakes);
		Press(Command.Type.MAX_STAKE);
		Assert.Equal(20, Slotgame.creditMeter.Stake);
		Press(Command.Type.PLAY);
		// 10 credits left: the next spin lowers the stake to 10 before booking it.
		Press(Command.Type.PLAY);
		Assert.Equal(10, Slotgame.creditMeter.Stake);
		AssertMeter(0, 0, State.Type.PLAYING_SLOTGAME);

		NewGame(Slotgame.Mode.WINTEST_LOSS, 0, true);
		Press(Command.Type.MAX_STAKE);
		Assert.Equal(200, Slotgame.creditMeter.Stake);
		Press(Command.Type.PLAY);
		AssertMeter(0, 0, State.Type.PLAYING_SLOTGAME);
	}
}
