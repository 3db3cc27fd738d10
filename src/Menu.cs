/*
 * Scene-level menu state machine. It restores audio mute from PlayerPrefs, unpauses time and picks
 * the starting state from the loaded scene name. On game menus it then opens the win or lose panel
 * for the matching state and dims audio outside play. Pause, lose and resume change
 * Time.timeScale, while GameOver and Win only set the state and leave Update to show the panel.
 */
using UnityEngine;

	public class Menu : MonoBehaviour
	{
		public static Menu Instance;

		public MenuType menuType;
		public MenuState state;

		public GameObject gameMenuButton;
		public GameObject gameMenu, winMenu, looseMenu;
		
		private bool audioMuted = false;
		private int audioVol = 1;
		
		void Awake ()
		{
			Instance = this;
			// The stored value is the volume itself: 1 (unmuted) by default, 0 when muted.
			audioVol = PlayerPrefs.GetInt("AudioMute", 1);
			AudioListener.volume = audioVol;
			if (audioVol == 0) {
				audioMuted = true;
			}else {
				audioMuted = false;
			}
			// Clears a timeScale of 0 left behind by a pause or lose panel in an earlier scene.
			Time.timeScale = 1.0f;
			if (Application.loadedLevelName == "sc_game") {
				state = MenuState.Game;
			}else if (Application.loadedLevelName == "sc_menu") {
				state = MenuState.MainMenu;
			}
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
		
		void Start ()
		{
		}
		
		void Update () {
			if (menuType == MenuType.GameMenu) {
				switch (state) {
					case MenuState.WinMenu:
						ShowWinMenu();
					break;
					case MenuState.LooseMenu:
						ShowLooseMenu();
					break;
					case MenuState.PauseGame:
					break;
					case MenuState.Game:
					break;
				}
				if (!audioMuted) {
					if (state == MenuState.Game) {
						AudioListener.volume = audioVol;
					} else {
						// Unmuted players hear volume 0.3 whenever a menu state other than Game is
						// active.
						AudioListener.volume = 0.3f;
					}
				}
			}
		}

		public void MuteSound() {
			audioMuted = !audioMuted;
			// Persists under the same key that Awake reads, so the choice survives restarts.
			audioVol = audioMuted ? 0 : 1;
			AudioListener.volume = audioVol;
			PlayerPrefs.SetInt("AudioMute", audioVol);
			PlayerPrefs.Save();
		}

		public void QuitGame() {
			Application.Quit();
		}

		public void ShowGameMenu() {
			state = MenuState.PauseGame;
			Time.timeScale = 0.0f;
			gameMenu.SetActive(true);
			gameMenuButton.SetActive(false);
		}

		private void ShowWinMenu() {
			winMenu.SetActive(true);
			gameMenuButton.SetActive(false);
		}

		private void ShowLooseMenu() {
			Time.timeScale = 0.0f;
			looseMenu.SetActive(true);
			SoundPlayer.Instance.MuteSounds(true);
			gameMenuButton.SetActive(false);
		}

		private void CloseAllMenu() {
			winMenu.SetActive(false);
			looseMenu.SetActive(false);
			gameMenu.SetActive(false);
			Time.timeScale = 1.0f;
		}

		public void CloseGameMenu() {
			state = MenuState.Game;
			Time.timeScale = 1.0f;
			gameMenu.SetActive(false);
			gameMenuButton.SetActive(true);
		}

		public void GameOver() {
			state = MenuState.LooseMenu;
		}

		public void Win() {
			state = MenuState.WinMenu;
		}
}
