/*
 * Menu notifications are turned into showing the menu's screens and popups, playing sounds,
 * loading the race through Loading, quitting the app, and the SDK's leaderboard and rating. Global
 * and UIRoot are looked up once, at construction.
 */
using UnityEngine;
using IceEngine.Interfaces;

/** 菜单场景的消息处理
 * Finds the menu's screens under UIRoot when MainMenu registers it; once the scene is gone it does nothing.
 */
public class UIMediator : IMediator
{
	private Global global = Global.instance;
	private Transform root = GameObject.Find ("/UIRoot").transform;

	public void HandleNotification (int id, object body)
	{
		if (global == null) {
			return;
		}
		switch (id) {
		case Notifications.PLAY_SOUND:
			global.PlaySound ((string)body);
			break;
		case Notifications.SHOW_MAIN:
			root.Find ("MainMenu").GetComponent<MainMenu> ().Show ();
			break;
		case Notifications.SHOW_HELP:
			root.Find ("HelpDlg").GetComponent<HelpDlg> ().Show ();
			break;
		case Notifications.SHOW_SELECT_CAR:
			root.Find ("SelectCarDlg").GetComponent<SelectCarDlg> ().Show ();
			break;
		case Notifications.SHOW_NOT_ENOUGH_GOLD:
			// body must be the GameObject that the popup opens over; SelectCarDlg passes its own
			// gameObject.
			root.Find ("Popup/NotEnoughGoldDlg").GetComponent<NotEnoughGoldDlg> ().ShowOn ((GameObject)body);
			break;
		case Notifications.SHOW_AD_TOOL_DLG:
			root.Find ("Popup/AdToolDlg").GetComponent<AdToolDlg> ().Show ();
			break;
		case Notifications.START_RACING:
			// The Game scene is loaded through the Loading popup, not directly.
			root.Find ("Popup/Loading").GetComponent<Loading> ().Load ("Game");
			break;
		case Notifications.SHOW_EXIT:
			Application.Quit ();
			break;
		case Notifications.SHOW_RANK:
			RiseSdk.Instance.ShowLeaderBoard ();
			break;
		case Notifications.SHOW_RATE:
			RiseSdk.Instance.Rate ();
			break;
		}
	}
}
