/*
 * Race notifications become calls to Global's sounds, to Game, and to the dialogs under UIRoot.
 * Both fields are read once, when the mediator is constructed, so it has to be made after the
 * scene's Global and UIRoot exist.
 */
using UnityEngine;
using IceEngine.Interfaces;

/** 比赛场景的消息处理
 * Registered by GameUI; once the race scene is gone it does nothing.
 */
public class GameMediator : IMediator
{
	private Global global = Global.instance;
	private Transform root = GameObject.Find ("/UIRoot").transform;

	public void HandleNotification (int id, object body)
	{
		// global is a Unity object, so this test is also true after the Global it refers to has
		// been destroyed.
		if (global == null) {
			return;
		}
		switch (id) {
		case Notifications.SHOW_COUNTDOWN:
			root.Find ("Popup/CountDown").GetComponent<CountDownShow> ().Show ();
			break;
		case Notifications.PLAY_SOUND:
			global.PlaySound ((string)body);
			break;
		case Notifications.STOP_SOUND:
			global.StopSound ((string)body);
			break;
		case Notifications.PLAY_MUSIC:
			global.PlaySound ((string)body, true);
			break;
		case Notifications.PLAY_BGMUSIC:
			global.PlaySound (Global.AU_GAME.bg, true);
			break;
		case Notifications.START_GAME:
			Game.Instance.StartGame ();
			break;
		case Notifications.RESTART_GAME:
			Game.Instance.RestartGame ();
			break;
		case Notifications.PAUSE_GAME:
			// The pause flag is set first, and PauseDlg is then shown on top.
			Global.m_gamePause = true;
			root.Find ("PauseDlg").GetComponent<PauseDlg> ().Show ();
			break;
		case Notifications.RESUME_GAME:
			Global.m_gamePause = false;
			break;
		case Notifications.GAME_OVER:
			// The game over dialog opens over the HUD object, GameUI.
			root.Find ("Popup/GameOverDlg").GetComponent<GameOverDlg> ().ShowOn (root.Find ("GameUI").gameObject);
			break;
		case Notifications.WATCHAD_RESUME_GAME:
			Game.Instance.WatchAdResume ();
			break;
		case Notifications.SOUND_OFF:
			Game.Instance.SoundOff = true;
			global.SoundOff ();
			break;
		}
	}
}
