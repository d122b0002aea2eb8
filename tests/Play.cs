using System;
using System.IO;
using System.Linq;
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
	/// <summary>
	/// The scripts' statics that a new run of the program starts without, and that no scene sets again.
	/// The prefs are the tests' own file, apart from the start command's, and none are left unless asked for.
	/// </summary>
	public static void NewStart(bool savedPrefs = false)
	{
		Host.prefsFile = Path.Combine(AppContext.BaseDirectory, "TestPlayerPrefs.txt");
		if (!savedPrefs) {
			File.Delete(Host.prefsFile);
		}
		typeof(MainMenu).GetField("firstEnter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		GameUI.speedUpPressBtn = Global.adExtraLife = Global.m_gamePause = false;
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

	public static void Until(Func<bool> done, int frames = 900)
	{
		for (int i = 0; i < frames && !done(); i++) {
			Player.Frames(1);
		}
		Assert.True(done());
	}

	/// <summary>
	/// From a new start through car selection, the ad tool and the countdown, into the running race.
	/// </summary>
	public static Game Race()
	{
		NewStart();
		Clicks("play", "start", "startBtn");
		Until(() => Game.Instance != null && Game.Instance.state == Game.ST_DEMO);
		Player.Tap();
		Until(() => Game.Instance.state == Game.ST_RUN);
		return Game.Instance;
	}

	/// <summary>
	/// An item from Game's pool, laid on the road just ahead of the car.
	/// </summary>
	public static Item Place(string path, float x = 0, float ahead = 1)
	{
		Transform item = Game.Instance.getObj(path);
		item.position = new Vector3(x, 0, Game.Instance.mycarTrans.position.z + ahead);
		item.gameObject.SetActive(true);
		GameScene.Instance.list_items.Add(item.GetComponent<Item>());
		return item.GetComponent<Item>();
	}

	public static AudioSource Sound(string name)
	{
		return GameObject.Find("Global").GetComponentsInChildren<AudioSource>().FirstOrDefault(s => s.clip.name == name);
	}
}
