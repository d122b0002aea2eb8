using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Utils;

/** 游戏结束弹出层
 * Over the HUD once the last life is lost: one more life for a rewarded ad, or back to the menu.
 */
public class GameOverDlg : ConfirmDlg
{

	/// <summary>
	/// Only a watched ad gives the life back; the race goes on from the countdown.
	/// </summary>
	protected override void OnConfirm ()
	{
		RiseSdk.Instance.ShowRewardAd ("resume", watched => {
			if (watched) {
				Facade.Instance.SendNotification (Notifications.WATCHAD_RESUME_GAME);
				Hide ();
			}
		});
	}

	/// <summary>
	/// The gold is saved; back in the menu scene, MainMenu opens car selection.
	/// </summary>
	protected override void OnCancel ()
	{
		LocalDB.save ();
		AsyncUtil.AsyncLoadLevel ("Menu");
	}
}
