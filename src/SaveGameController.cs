/*
 * Persistent singleton that loads the saved scene through LevelSerializer at start, and saves it
 * on autosave, on pause and on quit while the game menu is shown. Update waits for the load
 * progress to finish, then redraws the farm slots once. When deserializing ends, it shows the main
 * menu once.
 */
using System;
using UnityEngine;

	public class SaveGameController : MonoBehaviour
	{
		public static SaveGameController Instance = null;

		/// <summary>
		/// This is static so that a finished load survives scene reloads and Resume is not run
		/// twice.
		/// </summary>
		private static bool isSaveLoaded = false;

		private bool isFSlotsRedrawn;

		public bool saveGame = true;

		private bool menuLoaded = false;

		void Awake()
		{
			if (Instance != null)
				Destroy(gameObject);
			else
			{
				Instance = this;
				DontDestroyOnLoad(this);
			}
			
			LevelSerializer.Deserialized += OnDeserialized;
			LevelSerializer.Progress += HandleLevelSerializerProgress;
		}
		
		void Start ()
		{
			LoadGame();
		}
		
		void Update () {
			if (isSaveLoaded && !isFSlotsRedrawn) {
				StartCoroutine(GameUIController.Instance.RedrawFarmSlots());
				isFSlotsRedrawn = true;
			}
			if (!LevelSerializer.IsDeserializing && isSaveLoaded && !menuLoaded) {
				GameUIController.Instance.ShowMainMenu();
				menuLoaded = true;
			}
		}
		
		static void HandleLevelSerializerProgress(string section, float complete)
		{
			// Marks the load done when the Loading section reports full progress.
			if (section == "Loading" && complete == 1)
			{
				isSaveLoaded = true;
			}
		}
		
		static void OnDeserialized()
		{
		}

		private void OnApplicationPause(bool pauseStatus) {
			if (pauseStatus) {
				if (saveGame && GameUIController.Instance.menuType == MenuType.GameMenu) {
					SaveGame();
					GameController.Instance.SaveToLeaderBoard();
				}
			} else {
				// On returning to the foreground, it signs in again if needed.
				if (!GooglePlayServices.Instance.Authenticated) {
					GooglePlayServices.Instance.Authenticate();	
				}
			}
		}

		private void OnApplicationQuit() {
			if (saveGame && GameUIController.Instance.menuType == MenuType.GameMenu) {
				SaveGame();
			}
			GameController.Instance.SaveToLeaderBoard();
		}
		
		public void SaveGame()
		{
			LevelSerializer.SaveGame("GrannyFarmSave");
		}
		
		public void LoadGame()
		{
			LevelSerializer.MaxGames = 1;
			// With saving off, all PlayerPrefs are wiped, including the mute and score keys.
			if (!saveGame)
				PlayerPrefs.DeleteAll();
			if (LevelSerializer.CanResume)
			{
				if (!isSaveLoaded) {
					LevelSerializer.Resume();
				}
			}else{ 
				GameUIController.Instance.ShowMainMenu();
			}
		}
}
