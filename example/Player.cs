using System;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's input and frames, 30 a second, as the start command and the tests give them.
/// </summary>
public static class Player
{
	public const float FRAME = 1f / 30;
	static int adsShown;

	public static void Start()
	{
		Host.Reset();
		RiseSdk.Instance.asked.Clear();
		adsShown = 0;
		Scenes.Register();
		Host.LoadScene("Menu");
		Frames(1);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.quit; i++) {
			Host.Frame(FRAME);
		}
	}

	/// <summary>
	/// A touch on the named button, as NGUI hands it on, in the next frame; false when no enabled button has that name.
	/// </summary>
	public static bool Touch(string name, string message, object value)
	{
		GameObject go = GameObject.Find(name);
		Collider collider = go == null ? null : go.GetComponent<Collider>();
		if (collider == null || !collider.enabled) {
			return false;
		}
		UICamera.Notify(go, message, value);
		Frames(1);
		return true;
	}

	public static bool Click(string name) { return Touch(name, "OnClick", null); }

	public static void Tap()
	{
		Host.Tap();
		Frames(1);
	}

	public static void Escape()
	{
		Host.Press(KeyCode.Escape);
		Frames(1);
	}

	/// <summary>
	/// Runs one input line and gives what it prints.
	/// </summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		bool done = true;
		switch (words[0]) {
		case "":
			break;
		case "click":
			done = Click(arg);
			break;
		case "press":
		case "release":
			done = Touch(arg, "OnPress", words[0] == "press");
			break;
		case "tap":
			Tap();
			break;
		case "tilt":
			Host.tilt = new Vector3(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture), 0, 0);
			break;
		case "key":
			done = arg == "escape";
			if (done) {
				Escape();
			}
			break;
		case "frames":
			Frames(int.Parse(arg));
			break;
		case "show":
			return Show();
		default:
			done = false;
			break;
		}
		return done ? "" : "cannot: " + line + "\n";
	}

	/// <summary>
	/// The scene, its active screens and labels, the race, the sounds playing and the ads asked for since the last show.
	/// </summary>
	public static string Show()
	{
		StringBuilder text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		GameObject root = GameObject.Find("/UIRoot");
		MonoBehaviour[] screens = root.GetComponentsInChildren<MonoBehaviour>().Where(b => b is BaseUI || b is GameUI).ToArray();
		text.Append("screens: " + string.Join(" ", screens.Select(b => b.name)) + "\n");
		text.Append("labels: " + string.Join(", ", root.GetComponentsInChildren<UILabel>().Select(l => l.name + "=" + l.text)) + "\n");
		foreach (UISlider slider in root.GetComponentsInChildren<UISlider>()) {
			text.Append("bar " + slider.name + ": " + slider.value.ToString("F2") + "\n");
		}
		Game game = Game.Instance;
		if (game != null && game.mycarTrans != null) {
			text.Append(string.Format("race: state {0}, lives {1}, car at {2}, distance {3:F0}, paused {4}\n", game.state, game.carLife, game.mycarTrans.position, Global.m_distance, Global.m_gamePause));
		}
		var sounds = new[] { "Global", "Police" }.Select(GameObject.Find).Where(go => go != null).SelectMany(go => go.GetComponentsInChildren<AudioSource>());
		text.Append("sounds: " + string.Join(" ", sounds.Where(s => s.isPlaying && !s.mute).Select(s => s.clip.name)) + "\n");
		var asked = RiseSdk.Instance.asked;
		text.Append("ads: " + string.Join(", ", asked.Skip(adsShown)) + "\n");
		adsShown = asked.Count;
		return text.ToString();
	}
}
