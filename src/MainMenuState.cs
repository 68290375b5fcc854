/// <summary>
/// Names the main menu's states: the main screen and options.
/// </summary>
public enum MainMenuState
{
	MAIN,
	OPTIONS,
}
