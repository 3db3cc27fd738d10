/*
 * Singleton holding the cash economy and the started flag. While the game runs, it adds passive
 * income each frame at a rate set by farm slot levels, grows or drops a click multiplier, and
 * autosaves once per autoSaveTime. A click pays more as the income rate and multiplier rise.
 * StartGame and BackToMainMenu switch menus, music and the flag, and BackToMainMenu saves before
 * it switches.
 */
using UnityEngine;

    [SerializeAll]
	public class GameController : MonoBehaviour
	{
		public static GameController Instance;
		public float cashAllTheTime = 0f;
		public int cashPerClick = 2, cashPerSec = 1;
		public float currentCash = 0f;
		public int cashMultiplier = 1;
		public float cashMultiplierEndTime = 2f;
		public float x2MultiplierTime = 5f, x3MultiplierTime = 10f, x5MultiplierTime = 60f;
		public float cashMultiplierCurrentTime = 0f;
		public int cashFromSlots = 0;
		public float autoSaveTime = 60f;

		private GameObject scorePrefab;
		private GameUIController ui;
		private float currentMultiplierEndTime = 0f;
		private bool multiplierStarted = false;

		public bool gameStarted = false;

		void Awake ()
		{
			Instance = this;
		}
		
		void Start ()
		{
			ui = GameUIController.Instance;
			scorePrefab = ui.scorePrefab;
		}
		
		void Update ()
		{
			if (gameStarted) {
				UpdateCashPerSec ();
				UpdateCashMultiplier ();
				AutoSave ();
			} 
		}

		public void ButtonClick() {
			multiplierStarted = true;
			// Each click refills the grace window of cashMultiplierEndTime seconds and keeps the
			// multiplier timer running.
			currentMultiplierEndTime = cashMultiplierEndTime;
			// For example, cashPerSec 16 and multiplier 2 give 64 per click.
			cashPerClick = cashPerSec * cashMultiplier * 2;
			currentCash += cashPerClick;
			cashAllTheTime += cashPerClick;
			ui.ShowScore(cashPerClick);
		}

		private void UpdateCashPerSec() {
			int cashFromSlotsCurrent = 0;
			foreach (FarmSlot slot in GameUIController.Instance.FarmSlots) {
				cashFromSlotsCurrent += slot.level * 5;
			}

			// Income only rises. Each slot level adds 5, so levels 1 and 2 give 15 and a
			// cashPerSec of 16; a lower total never reduces it.
			if (cashFromSlots < cashFromSlotsCurrent) {
				cashFromSlots = cashFromSlotsCurrent;
				cashPerSec = 1 + cashFromSlots;
			}

			currentCash += cashPerSec * Time.deltaTime;
			cashAllTheTime += cashPerSec * Time.deltaTime;
			ui.UpdateCashLabel((int)currentCash);
		}
	
		private void UpdateCashMultiplier() {			
			currentMultiplierEndTime -= Time.deltaTime;
			// Without a click inside the window the multiplier drops to 1. The countdown keeps
			// going negative, so this reset repeats on every idle frame.
			if (currentMultiplierEndTime <= 0.0f) {
				cashMultiplier = 1;
				multiplierStarted = false;
				cashMultiplierCurrentTime = 0f;
				GameUIController.Instance.SetMultiplier(null);
			}

			if (multiplierStarted) {
				cashMultiplierCurrentTime += Time.deltaTime;
			}

			// These are separate ifs, not else-if, so the highest threshold reached is applied
			// last in the same frame. After 10 s of steady clicking, x3 overrides x2.
			if (cashMultiplierCurrentTime >= x2MultiplierTime) {
				cashMultiplier = 2;
				GameUIController.Instance.SetMultiplier("x2");
			} if (cashMultiplierCurrentTime >= x3MultiplierTime) {
				cashMultiplier = 3;
				GameUIController.Instance.SetMultiplier("x3");
			} if (cashMultiplierCurrentTime >= x5MultiplierTime) {
				cashMultiplier = 5;
				GameUIController.Instance.SetMultiplier("x5");
			}
		}

		public bool CanBuySomething(int value) {
			if (currentCash >= value) {
				return true;			
			}
			return false;
		}

		public void SaveToLeaderBoard() {
			if (GooglePlayServices.Instance.Authenticated) {
				GooglePlayServices.Instance.PostToLeaderboard((int)GameController.Instance.cashAllTheTime);	
			}			
		}

		private void AutoSave() {
			float savePhase = Time.timeSinceLevelLoad % autoSaveTime;
			// This is true only on the frame where the phase crosses 1 s, so saving happens once
			// per period: at 1 s, 61 s and 121 s with the default of 60.
			if (savePhase >= 1.0f && savePhase - Time.deltaTime < 1.0f) {
				PlayerPrefs.SetInt("TotalScore", (int)cashAllTheTime);
				PlayerPrefs.Save();

				SaveToLeaderBoard();
				SaveGameController.Instance.SaveGame();
			}
		}

		public void StartGame() {
			gameStarted = true;
			ui.ShowGameMenu();
			MusicPlayer.Instance.StartPlay();
		}
		
		public void BackToMainMenu() {	
			MusicPlayer.Instance.StopPlay();

			PlayerPrefs.SetInt("TotalScore", (int)cashAllTheTime);
			PlayerPrefs.Save();
			SaveToLeaderBoard();
			SaveGameController.Instance.SaveGame();
			
			gameStarted = false;
			ui.ShowMainMenu();
			ResetVars();
		}

		private void ResetVars() {
			cashMultiplier = 1;
			multiplierStarted = false;
			cashMultiplierCurrentTime = 0f;
		}
}
