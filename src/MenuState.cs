/// <summary>
/// Screens the game can be in, from main menu to loss.
/// </summary>
public enum MenuState {
	MainMenu,
	Game,
	PauseGame,
	WinMenu,
	LooseMenu
}
