using System.Reflection;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player as a new run of the program would, up to the screen a test needs.
/// </summary>
static class Play
{
	public static void NewStart()
	{
		typeof(MainMenu).GetField("firstEnter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		Player.Start();
	}
}
