using System;
using System.Collections.Generic;
using UnityEngine;

/** 全局配置与运行状态
 * Tuning is indexed by car where it is an array; the run state is reset by Game.InitGame.
 */
public class Global : MonoBehaviour
{
	[Serializable]
	public class MyCar
	{
		public GameObject prefabs;
	}

	public static Global instance;

	public MyCar[] myCars;
	public float comboTime = 2;
	public float highSpeed = 100;

	#region 配置
	public static Vector3 START_CAR_SPEED = new Vector3 (0, 0, 60);
	public static float[] MAX_CAR_SPEED = { 120, 140, 160 };
	public static Vector3[] CAR_ACCS = { new Vector3 (0, 0, 20), new Vector3 (0, 0, 25), new Vector3 (0, 0, 30) };
	// The life bar holds 4 points, so no car has more.
	public static int[] CAR_LIFE = { 3, 3, 4 };
	public static float[] MY_CAR_MASS = { 1, 1.2f, 1.5f };
	public static float[] MY_CAR_DRAG = { 1, 1, 1 };
	public static float[] SCORE_MULTI_STEP = { 10, 10, 10 };
	public static int[] CAR_PRICE = { 0, 2000, 5000 };
	public static int SPEED_UP_DELAY_TIME = 20;
	public static int SPEED_UP_NUM = 5;
	public static float SPEED_UP_ADD = 10;
	// Left, centre and right.
	public static Vector3[] ATTENTION_SPRITE_POSITION = { new Vector3 (-200, 100, 0), new Vector3 (0, 100, 0), new Vector3 (200, 100, 0) };

	public static class AU_GAME
	{
		public const string start = "start";
		public const string run = "run";
		public const string collision = "collision";
		public const string coins = "coins";
		public const string passcar = "passcar";
		public const string bg = "bg";
	}

	public static class AU_MAIN
	{
		public const string click = "click";
	}
	#endregion

	#region 运行状态
	public static bool m_gamePause;
	public static float m_score;
	public static float m_distance;
	public static int m_scoreMultiFactor = 1;
	public static int maxNpcCarNum = 7;
	public static bool isShowMagnet;
	public static bool isShowGod;
	public static bool adExtraLife;
	#endregion

	private Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource> ();
	private bool soundOff;

	void Awake ()
	{
		instance = this;
		m_scoreMultiFactor = 1;
	}

	/// <summary>
	/// The back key goes to the screen on top of the show list; in the race it is Game's, which pauses.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && Game.Instance == null) {
			BaseUI.OnBackCommand ();
		}
	}

	/// <summary>
	/// Free coins for watching the SDK's rewarded ad; the callback gets them only when it was watched.
	/// </summary>
	public static void getFreeCoin (Action<int> callback)
	{
		RiseSdk.Instance.ShowRewardAd ("freecoin", watched => {
			if (watched) {
				callback (1000);
			}
		});
	}

	/// <summary>
	/// Each sound has its own source, so it can be stopped by name.
	/// </summary>
	public void PlaySound (string name, bool loop = false)
	{
		AudioSource source;
		if (!sounds.TryGetValue (name, out source)) {
			source = gameObject.AddComponent<AudioSource> ();
			source.clip = Resources.Load<AudioClip> ("Sounds/" + name);
			sounds.Add (name, source);
		}
		source.loop = loop;
		source.mute = soundOff;
		source.Play ();
	}

	public void StopSound (string name)
	{
		AudioSource source;
		if (sounds.TryGetValue (name, out source)) {
			source.Stop ();
		}
	}

	public void SoundOff ()
	{
		soundOff = true;
		foreach (AudioSource source in sounds.Values) {
			source.mute = true;
		}
	}
}
