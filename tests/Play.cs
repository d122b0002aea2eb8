using System.Reflection;
using UnityEngine;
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

	/// <summary>
	/// An object under UIRoot by its path, such as "Popup/Loading".
	/// </summary>
	public static GameObject UI(string path)
	{
		return GameObject.Find("/UIRoot").transform.Find(path).gameObject;
	}

	public static bool Shown(string path)
	{
		return UI(path).activeInHierarchy;
	}

	public static void Clicks(params string[] names)
	{
		foreach (string name in names) {
			Assert.True(Player.Click(name), "no button " + name);
		}
	}
}
