/*
 * Drives the player by text commands: show lists MainMenu, then HelpDlg after a help click.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheMenuAndAClickOpensItsScreen()
	{
		Play.NewStart();
		Assert.Contains("screens: MainMenu\n", Player.Run("show"));
		Player.Run("click help");
		Player.Run("frames 10");
		Assert.Contains("screens: HelpDlg\n", Player.Run("show"));
	}
}
