/// <summary>
/// Which of the two kinds of menu a Menu component runs.
/// </summary>
public enum MenuType {
	MainMenu,
	GameMenu
}
