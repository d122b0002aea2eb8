using UnityEngine;
using IceEngine.Interfaces;
using IceEngine.Utils;

/** 比赛场景的消息处理
 * Registered by GameUI; once the race scene is gone it does nothing.
 */
public class GameMediator : IMediator
{
	private Global global = Global.instance;
	private CountDownShow countDown = GameObject.Find ("/UIRoot").transform.Find ("Popup/CountDown").GetComponent<CountDownShow> ();

	public void HandleNotification (int id, object body)
	{
		if (global == null) {
			return;
		}
		switch (id) {
		case Notifications.SHOW_COUNTDOWN:
			countDown.Show ();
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
			Global.m_gamePause = true;
			break;
		case Notifications.RESUME_GAME:
			Global.m_gamePause = false;
			break;
		case Notifications.GAME_OVER:
			// Back in the menu scene, MainMenu opens car selection.
			LocalDB.save ();
			AsyncUtil.AsyncLoadLevel ("Menu");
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
