/*
 * Maps each user command to work on the slot game, the two risk games and the credit meter, based
 * on the state machine's current state. Each handler returns a Result, or null when the command
 * does not apply in that state. Play spins the reels or advances the bonus game, and moves to
 * CHOOSING_RISKGAME when a win lies strictly between 0 and PEAK_VALUE. The choose commands start a
 * risk game with the meter's current winning. Red, black and divide are forwarded to the active
 * risk game, whose win is written back to the meter. Collecting, or a finished risk game, banks
 * the winning and returns to PLAYING_SLOTGAME.
 */
using System;

namespace welrara
{
    /// <summary>
    /// This class is responsible for handling the actions of the user within this slotgame.
    /// The results of the actions are divided amongst the different classes itself (SlotResult, RiskResult...)
    /// it then produce only one result, the overall result of this all together. 
    /// </summary>
    public class CommandHandler
    {
        /// <summary>
        /// These fields hold the instances that Slotgame's static fields refer to when this handler
        /// is constructed.
        /// </summary>
        private Slotgame slotInstance;
        private CreditMeter creditMeter;
        private StateMachine stateMachine;

        private BlackRedRiskGame blackRedRiskGame;
        private LadderRiskGame ladderRiskGame;

        public CommandHandler(Slotgame slotInstance)
        {
            this.slotInstance = slotInstance;
            this.stateMachine = Slotgame.stateMachine;
            this.creditMeter = Slotgame.creditMeter;
            this.blackRedRiskGame = Slotgame.blackRedRiskGame;
            this.ladderRiskGame = Slotgame.ladderRiskGame;
        }

        internal Result HandlePlayCommand() {
            switch (Slotgame.stateMachine.currentState.type) {
                case State.Type.PLAYING_SLOTGAME:
                    // The order matters here. The previous win is banked and the stake value is
                    // checked before the stake is deducted and the reels spin.
                    creditMeter.BookWinning();
                    creditMeter.CheckStakeValue();
                    creditMeter.BookStake();
                    SlotResult result = this.slotInstance.Play();
                    creditMeter.UpdateWinnig(result.GetTotalWin());
                    // The bonus check runs before the risk check, so a spin that triggers the
                    // bonus goes to PLAYING_BONUSGAME even when it also pays. A win of 0, or of
                    // PEAK_VALUE or more, keeps the slot state, and that win is banked by
                    // BookWinning at the start of the next play.
                    if(this.slotInstance.HasTriggeredBonusgame(result)) {
                        stateMachine.SetNewState(State.Type.PLAYING_BONUSGAME);
                    } else if(result.GetTotalWin() > 0 && result.GetTotalWin() < RiskGame.PEAK_VALUE) {
                        stateMachine.SetNewState(State.Type.CHOOSING_RISKGAME);
                    }
                    return result;
                case State.Type.PLAYING_BONUSGAME:
                    // For the DTC game this is the feature instance that HasTriggeredBonusgame
                    // initialized with the triggering result.
                    BonusGame bonusGame = this.slotInstance.GetBonusGame();
                    GameResult res = bonusGame.Play();
                    creditMeter.UpdateWinnig(res.GetTotalWin());
                    // The state only changes once the bonus reports itself finished, so repeated
                    // play commands keep going to the bonus game until then.
                    if(bonusGame.IsFinished()) {
                        // Gambling is offered only if the bonus leaves a win strictly between 0
                        // and PEAK_VALUE.
                        if(creditMeter.Winning > 0 && creditMeter.Winning < RiskGame.PEAK_VALUE) {
                            stateMachine.SetNewState(State.Type.CHOOSING_RISKGAME);
                        } else {
                            stateMachine.SetNewState(State.Type.PLAYING_SLOTGAME);
                        }
                    }
                    return res;
                case State.Type.PLAYING_FREEGAME:
                    throw new Exception("not implemented yet");
                default:
                    return null; //playing risk game must be done with "red, black or divide"
            }
        }

        internal Result HandleCollectCommand() {
            if(stateMachine.currentState.type != State.Type.CHOOSING_RISKGAME &&
               stateMachine.currentState.type != State.Type.PLAYING_BLACKREDRISK &&
               stateMachine.currentState.type != State.Type.PLAYING_LADDERRISK){
                // Outside the risk states, collect does nothing and returns null.
                return null;
            }
            creditMeter.BookWinning();
            stateMachine.SetNewState(State.Type.PLAYING_SLOTGAME);
            // An empty Result signals success, because the banked amount lives in the meter.
            return new Result();
        }

        internal Result HandleChooseBlackRedCommand() {
            if(stateMachine.currentState.type != State.Type.CHOOSING_RISKGAME) {
                return null;
            }
            stateMachine.SetNewState(State.Type.PLAYING_BLACKREDRISK);
            // The state is switched before Initialize runs. Reaching CHOOSING_RISKGAME needs a
            // winning below PEAK_VALUE, which keeps it within Initialize's limit of PEAK_SUM.
            var result = blackRedRiskGame.Initialize(creditMeter.Winning);
            if(!blackRedRiskGame.IsDividePossible()) {
                // For example, a winning of 10 leaves nothing to bank on a divide, so DIVIDE_RISK
                // is deactivated from the start.
                stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
            }
            return result;
        }
        
        internal Result HandleChooseLadderCommand() {
            if(stateMachine.currentState.type != State.Type.CHOOSING_RISKGAME) {
                return null;
            }
            stateMachine.SetNewState(State.Type.PLAYING_LADDERRISK);
            Result result = this.ladderRiskGame.Initialize(creditMeter.Winning);
            // The cast is safe because ladderRiskGame.Initialize returns a LadderResult.
            var ladderResult = (LadderResult) result;
            // An INIT result sits between two levels, so there is no single level to divide from.
            if(ladderResult.ladderState == LadderResult.LadderState.INITIAL) {
                stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
            } else if(!this.ladderRiskGame.IsDividePossible()) {
                stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
            }
            return result;
        }
        
        internal Result HandleRiskBlackCommand() {
            switch (stateMachine.currentState.type) {
                case State.Type.PLAYING_BLACKREDRISK:
                    blackRedRiskGame.SetBetColor(Card.CColor.BLACK);
                    return HandlePlayBlackRedRisk();
                case State.Type.PLAYING_LADDERRISK:
                    // The ladder ignores the bet colour, so black simply plays one ladder round.
                    var ladderResult = (LadderResult) ladderRiskGame.Play();
                    var stakeValue =  ladderResult.currentValue;
                    if(ladderResult.ladderState == LadderResult.LadderState.PLAYOFF) {
                        // While in the playoff the credited winning is held at the value of the
                        // level below the playoff row, and collecting is blocked.
                        stakeValue =  LadderRiskGame.LEVELS[LadderRiskGame.PLAYOFF_LEVEL-1,0];
                        stateMachine.GetCommandByType(Command.Type.COLLECT).Deactivate();
                    }
                    creditMeter.SetWinning(stakeValue);
                    // The game finishes on LOSS or PEAK. The winning just set is then banked, and
                    // control returns to the slot game.
                    if(this.ladderRiskGame.IsFinished()) {
                        stateMachine.SetNewState(State.Type.PLAYING_SLOTGAME);
                        creditMeter.BookWinning();
                    } else if(!this.ladderRiskGame.IsDividePossible()) {
                        stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
                    }
                    return ladderResult;
                default:
                    return null;
            }
        }
        
        internal Result HandleRiskRedCommand() {
            switch (stateMachine.currentState.type) {
                case State.Type.PLAYING_BLACKREDRISK:
                    blackRedRiskGame.SetBetColor(Card.CColor.RED);
                    return HandlePlayBlackRedRisk();
                case State.Type.PLAYING_LADDERRISK:
                    // The ladder ignores colour, so red plays exactly like black.
                    return  HandleRiskBlackCommand();
                default:
                    return null;
            }
        }
        /// <summary>
        /// Play clears the bet colour after every round, so each round needs a fresh SetBetColor,
        /// which the red and black handlers supply. A win replaces the meter's winning with winSum,
        /// for example 100 becomes 200. A loss sets it to 0 before it is banked.
        /// </summary>
        internal Result HandlePlayBlackRedRisk() {
            var result = (BlackRedResult) blackRedRiskGame.Play();
            creditMeter.SetWinning(result.winSum);
            if(blackRedRiskGame.IsFinished()) {
                stateMachine.SetNewState(State.Type.PLAYING_SLOTGAME);
                creditMeter.BookWinning();
            } else if(!blackRedRiskGame.IsDividePossible()) {
                stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
            }
            return result;
        }
        internal Result HandleDivideRiskCommand() {
            switch (stateMachine.currentState.type) {
                case State.Type.PLAYING_BLACKREDRISK:
                    // The divided part is booked right away while the rest stays in play, so the
                    // state remains PLAYING_BLACKREDRISK. For example, a stake of 30 banks 20 and
                    // plays on with 10.
                    var blackRedResult = this.blackRedRiskGame.Divide();
                    creditMeter.BookWinning(blackRedResult.GetTotalWin());
                
                    if(!this.blackRedRiskGame.IsDividePossible()) {
                        stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
                    }
                    return blackRedResult;
                    
                case State.Type.PLAYING_LADDERRISK:
                    // The ladder steps down one level and books the difference. For example,
                    // dividing at 400 banks 160 and continues at 240.
                    var ladderResult = this.ladderRiskGame.Divide();
                    creditMeter.BookWinning(ladderResult.GetTotalWin());
                    if(!this.ladderRiskGame.IsDividePossible()) {
                        stateMachine.GetCommandByType(Command.Type.DIVIDE_RISK).Deactivate();
                    }
                    return ladderResult;
                default:
                    return null;
            }
        }

        internal Result HandleChangeStakeCommand() {
            if(stateMachine.currentState.type == State.Type.PLAYING_SLOTGAME) {
                // Stake values can only be changed during normal slot play. In any other state the
                // command returns null.
                CreditMeter.SwitchNextStakeValue();
                return new Result();
            }
            return null;
        }
        
        internal Result HandleMaxStakeCommand() {
            if(stateMachine.currentState.type == State.Type.PLAYING_SLOTGAME) {
                CreditMeter.SwitchMaxStakeValue();
                return new Result();
            }
            return null;
        }
        
        
    }
}
