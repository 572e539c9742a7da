/*
 * Startup target: nothing, the main menu, or a game level.
 */
namespace Assets.Scripts.Runtime
{
	public enum InitialState
	{
		None,
		MainMenu,
		GameLevel
	}
}
