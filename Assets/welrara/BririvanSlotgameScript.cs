using UnityEngine;
using System.Collections;

namespace welrara
{
	/// <summary>
	/// Start of the slot game scene: creates the game, shows its reels and meters, turns the D&B
	/// buttons into commands (it is D&B's ButtonMsgRecvObj), keeps autostart and the rewin rounds
	/// going and opens a gamble screen when the state machine enters one.
	/// </summary>
	public class BririvanSlotgameScript : MonoBehaviour
	{
		public Slotgame.Mode Mode = Slotgame.Mode.NORMAL;
		public int InitialCredits = 10000;
		// One sprite a cell, reel by reel, top to bottom; the frame is the symbol's index below. The
		// window shows the rows LeftStrategy reads: one below each line position.
		public BririvanSpriteScript[] ReelCells;
		public GameObject BlackRedRiskPrefab;
		public GameObject LadderRiskPrefab;
		public float AutostartTime = 0.5f;

		private static readonly Symbol[] msSymbols = {
			DTCSymbols.RHOMB, DTCSymbols.LEMON, DTCSymbols.CHERRY, DTCSymbols.ORANGE,
			DTCSymbols.PLUM, DTCSymbols.BELL, DTCSymbols.SEVEN, DTCSymbols.MERKURSUN
		};

		private GameObject mRiskObj;
		private bool mDropDownMenuOpenFlag;
		private float mDispatchTime;

		void Start()
		{
			DTCSlotgame slotgame = new DTCSlotgame();
			slotgame.mode = Mode;
			slotgame.initialCredits = InitialCredits;
			ShowMatrix(slotgame.Initialize().matrix);
			ShowMeters();
			StartCoroutine("AutostartCoR");
		}

		void OnButton(BririvanOnButtonScript button)
		{
			// The held message only switches autostart until winning on; AutostartCoR spins then.
			if (!button.ButtonPressedFlag || button.ButtonHeldFlag) {
				return;
			}
			switch (button.ButtonName) {
			case "Start":
				Dispatch(Command.Button.START);
				break;
			case "Left":
				Dispatch(Command.Button.LEFT);
				break;
			case "Right":
				Dispatch(Command.Button.RIGHT);
				break;
			}
		}

		void OnDropDownMenuOpen(bool openFlag)
		{
			mDropDownMenuOpenFlag = openFlag;
		}

		void OnNewScoreAdded(int score)
		{
			BririvanDandBScript.ShowHighscoreHint(false);
		}

		private void Dispatch(Command.Button button)
		{
			Command cmd = Slotgame.stateMachine.GetCommandByButton(button);
			if (cmd == null) {
				return;
			}
			mDispatchTime = Time.time;
			Result result = Slotgame.DispatchCommand(cmd);
			if (result is SlotResult) {
				ShowMatrix(((SlotResult)result).matrix);
			}
			ShowMeters();

			if (Slotgame.stateMachine.currentState.type == State.Type.PLAYING_BLACKREDRISK) {
				StartCoroutine("RiskCoR", BlackRedRiskPrefab);
			} else if (Slotgame.stateMachine.currentState.type == State.Type.PLAYING_LADDERRISK) {
				StartCoroutine("RiskCoR", LadderRiskPrefab);
			}
		}

		private void ShowMatrix(Matrix matrix)
		{
			for (int reel = 0; reel < matrix.width; reel++) {
				for (int row = 0; row < matrix.visibleHeight; row++) {
					ReelCells[reel * matrix.visibleHeight + row].FrameNr = System.Array.IndexOf(msSymbols, matrix.GetReelsSymbolsAt(reel)[row + 1]);
				}
			}
		}

		private void ShowMeters()
		{
			BririvanDandBScript.CreditsDigits.Value = Slotgame.creditMeter.Credits;
			BririvanDandBScript.StakeDigits.Value = Slotgame.creditMeter.Stake;
			BririvanDandBScript.WinningDigits.Value = Slotgame.creditMeter.Winning;
			BririvanDandBScript.ToggleCreditsWinningDisp(Slotgame.creditMeter.Winning == 0);
			BririvanDandBScript.LightActiveButtons();
			BririvanDandBScript.ShowHighscoreHint(true, Slotgame.creditMeter.Credits);
		}

		/// <summary>
		/// A gamble screen runs once from its Awake and Start, takes the buttons and hands them back
		/// when it deactivates itself; a new copy is made for each gamble.
		/// </summary>
		private IEnumerator RiskCoR(GameObject prefab)
		{
			mRiskObj = (GameObject)Instantiate(prefab);
			while (mRiskObj.active) {
				yield return null;
			}
			Destroy(mRiskObj);
			mRiskObj = null;
			// The black/red screen ends faded out.
			if (prefab == BlackRedRiskPrefab) {
				BririvanCrossFadeScript.FadeIn();
			}
			ShowMeters();
		}

		private IEnumerator AutostartCoR()
		{
			while (true) {
				yield return null;
				// The next automatic press comes AutostartTime after the last one.
				if (Time.time < mDispatchTime + AutostartTime || mRiskObj != null || mDropDownMenuOpenFlag) {
					continue;
				}
				switch (Slotgame.stateMachine.currentState.type) {
				case State.Type.PLAYING_BONUSGAME:
					Dispatch(Command.Button.START);
					break;
				case State.Type.PLAYING_SLOTGAME:
					if (BririvanDandBScript.IsAutostartActive || BririvanDandBScript.IsAutostartUntilWinningActive && Slotgame.creditMeter.Winning == 0) {
						Dispatch(Command.Button.START);
					}
					break;
				case State.Type.CHOOSING_RISKGAME:
					// Full autostart collects a win and plays on.
					if (BririvanDandBScript.IsAutostartActive) {
						Dispatch(Command.Button.START);
					}
					break;
				}
			}
		}
	}
}
