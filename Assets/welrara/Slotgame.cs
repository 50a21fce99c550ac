namespace welrara
{
	/// <summary>
	/// The slot game: builds its model, credit meter, state machine and gamble games, keeps them in
	/// statics for the screens, and runs the commands the player gives.
	/// </summary>
	public abstract class Slotgame
	{
		public enum GameState {
			GS_INITIAL,
			GS_SLOTGAME,
			GS_FREEGAME,
			GS_COLLECTORBET,
			GS_BLACKREDRISK,
			GS_LADDERRISK
		}
		
		public enum Mode {
			NORMAL,
			WINTEST_WIN,
			WINTEST_LOSS,
			WINTEST_FEATURE,
			WINTEST_FREEGAMES
		}
		
		/// <summary>
		/// Prefix of the highscore key, and the game's name in the kiosk's games list.
		/// </summary>
		public static string gameName = "welrara";
		public static System.Random rng = new System.Random();
		public static StateMachine stateMachine;
		public static CreditMeter creditMeter;
		public static BlackRedRiskGame blackRedRiskGame;
		public static LadderRiskGame ladderRiskGame;
		private static CommandHandler commandHandler;
		
		public Mode mode = Mode.NORMAL;
		public bool unlimitedMoney;
		public int initialCredits;
		public SlotModel model;
		
		protected abstract SlotModel BuildModel();
		protected abstract int CalculatePayTableDependantStakeValue();
		protected abstract CreditMeter InstanciateCreditMeter();
		protected internal abstract bool HasTriggeredBonusgame(SlotResult result);
		protected internal abstract BonusGame GetBonusGame();
		
		public static GameState currentGameState {
			get {
				switch (stateMachine.currentState.type) {
				case State.Type.PLAYING_SLOTGAME:
					return GameState.GS_SLOTGAME;
				case State.Type.PLAYING_FREEGAME:
				case State.Type.PLAYING_BONUSGAME:
					return GameState.GS_FREEGAME;
				case State.Type.CHOOSING_RISKGAME:
					return GameState.GS_COLLECTORBET;
				case State.Type.PLAYING_BLACKREDRISK:
					return GameState.GS_BLACKREDRISK;
				case State.Type.PLAYING_LADDERRISK:
					return GameState.GS_LADDERRISK;
				default:
					return GameState.GS_INITIAL;
				}
			}
		}
		
		/// <summary>
		/// Fills the statics from this game (mode, unlimitedMoney and initialCredits set before) and
		/// moves into the base game; the result holds the matrix shown before the first spin.
		/// </summary>
		public InitResult Initialize() {
			model = BuildModel();
			stateMachine = StateMachineBuilder.build();
			creditMeter = InstanciateCreditMeter();
			blackRedRiskGame = new BlackRedRiskGame(this);
			ladderRiskGame = new LadderRiskGame(this);
			commandHandler = new CommandHandler(this);
			stateMachine.SetNewState(State.Type.PLAYING_SLOTGAME);
			return new InitResult(GenerateWintestMatrix());
		}
		
		/// <summary>
		/// A command the current state does not hold, or one its handler turns down, gives an
		/// InvalidCommandResult. An inactive command of the state still runs: the gamble screens
		/// take collect by its type, active or not, and only offer the buttons' active commands.
		/// </summary>
		public static Result DispatchCommand(Command command) {
			if (!stateMachine.currentState.commands.Contains(command)) {
				return new InvalidCommandResult();
			}
			Result result = null;
			switch (command.type) {
			case Command.Type.PLAY:
				result = commandHandler.HandlePlayCommand();
				break;
			case Command.Type.COLLECT:
				result = commandHandler.HandleCollectCommand();
				break;
			case Command.Type.CHOOSE_BLACKRED:
				result = commandHandler.HandleChooseBlackRedCommand();
				break;
			case Command.Type.CHOOSE_LADDER:
				result = commandHandler.HandleChooseLadderCommand();
				break;
			case Command.Type.RISK_BLACK:
				result = commandHandler.HandleRiskBlackCommand();
				break;
			case Command.Type.RISK_RED:
				result = commandHandler.HandleRiskRedCommand();
				break;
			case Command.Type.DIVIDE_RISK:
				result = commandHandler.HandleDivideRiskCommand();
				break;
			case Command.Type.CHANGE_STAKE:
				result = commandHandler.HandleChangeStakeCommand();
				break;
			case Command.Type.MAX_STAKE:
				result = commandHandler.HandleMaxStakeCommand();
				break;
			}
			return result ?? new InvalidCommandResult();
		}
		
		/// <summary>
		/// The normal spin: each reel's whole strip, read from a random stop.
		/// </summary>
		protected virtual Matrix GenerateWintestMatrix() {
			Matrix matrix = new Matrix(model.matrixWidth, model.matrixHeight);
			foreach (Reel reel in model.reels) {
				matrix.SetReelSymbolsAt(reel.id, reel.GetSymbolsAt(rng.Next(reel.Length()), reel.Length()));
			}
			return matrix;
		}
		
		internal SlotResult Play() {
			SlotResult result = new SlotResult(GenerateWintestMatrix());
			result.winnings = model.evaluator.generateWinnings(result.matrix, CalculatePayTableDependantStakeValue());
			return result;
		}
	}
}
